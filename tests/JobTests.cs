// The jobs, each run through the example's scene as the host would drive it.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit creates a new instance for each test, so each test starts with its own Scene and frame
/// count.
/// </summary>
public class JobTests
{
    readonly Scene scene = new Scene();

    Vector2 Position => scene.player.GetComponent<Rigidbody2D>().position;
    bool IsWalking => scene.player.GetComponent<Animator>().GetBool("IsWalking");
    int ActionCode => scene.player.GetComponent<PlayerMovement>().ActionCode();
    float Alpha => scene.mainPanel.GetComponent<CanvasGroup>().alpha;
    string Text => scene.textBox.GetComponent<Text>().text;

    /// <summary>
    /// Lines run in order. Any exception, including the FormatException for an unknown line, fails
    /// the test.
    /// </summary>
    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            scene.Command(line);
        }
    }

    [Fact]
    public void WalkMovesBySpeedTimesTimeAndStops()
    {
        Run("Movements 1 0", "wait 1");
        // One second is 60 frames and 50 fixed steps, so x at 4 (to three decimals) means 4 units
        // per second.
        Assert.Equal(4, Position.x, 3);
        Assert.True(IsWalking);

        Run("Movements 0 0", "wait 1");
        Assert.False(IsWalking);
        Assert.Equal(4, Position.x, 3);
    }

    [Fact]
    public void MenusTogglesInventoryAndPlayerStandsStill()
    {
        // The player is walking when Menus is sent. The test expects the inventory to open and the
        // action code to be 1.
        Run("Movements 1 0", "wait 0.5", "Menus");
        Assert.True(scene.inventoryPanel.activeSelf);
        Assert.Equal(1, ActionCode);
        float x = Position.x;
        // Movement input while the inventory is open must not move the body.
        Run("wait 0.5", "Movements 1 0", "wait 0.5");
        Assert.Equal(x, Position.x);

        Run("Menus");
        Assert.False(scene.inventoryPanel.activeSelf);
        Assert.Equal(0, ActionCode);
    }

    [Fact]
    public void SelectorStepsAndWrapsBothWays()
    {
        Run("Menus", "Movements 0 -1");
        // One step down puts the selector 118.2 lower.
        Assert.Equal(-118.2f, scene.selectorCanva.transform.position.y, 3);

        Run("Movements 0 -1", "Movements 0 -1", "Movements 0 -1");
        // The slots are 0, -118.2, -236.4 and -354.6, so a fourth step down wraps back to 0.
        Assert.Equal(0, scene.selectorCanva.transform.position.y, 3);

        Run("Movements 0 1");
        // Going up from 0 wraps to the last slot.
        Assert.Equal(-354.6f, scene.selectorCanva.transform.position.y, 3);
    }

    [Fact]
    public void ShopEntryStopsWalkingAndFadesIn()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // The stub's Debug.Log writes to Console.Out, so the log is captured here and the console
        // is restored before the asserts.
        Console.SetOut(log);
        Run("Movements 1 0", "wait 0.5", "enter Entry ItemsEntry");
        Console.SetOut(console);
        Assert.Contains("ha yes, item shop", log.ToString());
        Assert.Equal(2, ActionCode);
        Assert.False(IsWalking);

        float x = Position.x;
        Run("wait 0.35");
        // 0.35 s is 21 frames, roughly halfway through the fade that the later 0.7 s total
        // completes.
        Assert.InRange(Alpha, 0.4f, 0.6f);
        // Neither the movement input nor Menus may do anything while the shop is showing.
        Run("wait 0.35", "Movements 1 0", "Menus", "wait 0.5");
        Assert.Equal(1, Alpha, 3);
        Assert.Equal(x, Position.x);
        Assert.False(IsWalking);
        Assert.False(scene.inventoryPanel.activeSelf);
    }

    [Fact]
    public void FadeOutBringsAlphaBackToZero()
    {
        // The fade-in finishes within 0.7 s, and FadeOut then runs from alpha 1 back toward 0.
        Run("enter Entry ItemsEntry", "wait 0.7", "FadeOut", "wait 0.35");
        Assert.InRange(Alpha, 0.4f, 0.6f);
        Run("wait 0.35");
        Assert.Equal(0, Alpha, 3);
    }

    [Fact]
    public void InspectShowsDescriptionOopsAndNothingAfterExit()
    {
        Run("Movements 1 0", "wait 0.5", "enter Interaction Barrel", "Inspect");
        Assert.True(scene.textBox.activeSelf);
        Assert.Equal("An old barrel. It smells of apples.", Text);
        // After the inspect, the action code is expected to be 4, and neither walking nor Menus
        // may act.
        Assert.Equal(4, ActionCode);
        float x = Position.x;
        Run("Movements 1 0", "wait 0.5", "Menus");
        Assert.False(IsWalking);
        Assert.Equal(x, Position.x);
        Assert.False(scene.inventoryPanel.activeSelf);

        Run("exit Interaction Barrel", "Inspect");
        Assert.False(scene.textBox.activeSelf);
        // After the trigger exits, Inspect hides the box, and the text holds this placeholder
        // rather than the description.
        Assert.Equal("U cant see this haha", Text);

        Run("enter Interaction Rock", "Inspect");
        // Rock is not in the list, so its text is expected to be the default sentence.
        Assert.Equal("Nothing much to say about this.", Text);

        // The second Inspect closes Rock's box. After the exit, a further Inspect must leave the
        // box closed and the action code at 0.
        Run("Inspect", "exit Interaction Rock", "Inspect");
        Assert.False(scene.textBox.activeSelf);
        Assert.Equal(0, ActionCode);
    }

    [Fact]
    public void ListKeepsLinesWithOneSeparatorTrimmedAndLastValue()
    {
        // The stub's Resources.Load reads BaseDirectory/Resources/<name>.txt. Only lines with
        // exactly one "<>" are expected to survive, trimmed, with a repeated key keeping its last
        // value. That leaves a = last and b = two, while the "c" line, the line with no separator
        // and the blank line are dropped.
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Test_list.txt"),
            "a<>first\n  b <>  two  \nc<>three<>more\nno separator\n\na<>last\n");
        InspectManager inspectManager = new GameObject("Loader").AddComponent<InspectManager>();
        // SendMessage reaches private methods too and passes "Test_list" as the one argument.
        inspectManager.gameObject.SendMessage("LoadInteractables", "Test_list");

        Assert.Equal(2, inspectManager.InteractablesDict.Count);
        Assert.Equal("last", inspectManager.InteractablesDict["a"]);
        Assert.Equal("two", inspectManager.InteractablesDict["b"]);
    }

    [Fact]
    public void MissingListLogsAndEndsTheProgram()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory))
        {
            // Only top-level files are copied, so the Resources subfolder is left behind and the
            // list cannot be found from this folder.
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        }
        // This needs bash and dotnet on the PATH. Menus is the single input line.
        ProcessStartInfo start = new ProcessStartInfo("bash", "-c \"echo Menus | dotnet Example.dll\"")
        {
            WorkingDirectory = folder,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using Process example = Process.Start(start);
        string error = example.StandardError.ReadToEnd();
        // Empty standard output means the program ended before it printed any state. The stub's
        // LogError writes to standard error, and Application.Quit exits the process.
        Assert.Equal("", example.StandardOutput.ReadToEnd());
        Assert.Contains("Impossible to find the Interactable list in the files", error);
        Directory.Delete(folder, true);
    }
}
