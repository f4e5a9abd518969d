// The example's start: one command a line on standard input, and after each the state that the
// player would see.
using System;

Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        scene.Command(line);
        Console.WriteLine(scene.State());
    }
    catch (FormatException error)
    {
        Console.WriteLine("error: " + error.Message);
    }
}
