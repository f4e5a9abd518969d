using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Shows the description of the object the player stands next to, read from a "key&lt;&gt;value"
/// text resource.
/// </summary>
public class InspectManager : MonoBehaviour
{
    public InventoryOpen inventoryOpen;
    public AnimationsManagement animationsManagement;
    public PlayerMovement playerMovement;

    public GameObject textBox;
    public Text textInTextBox;
    public bool isInspecting = false;
    public Dictionary<string,string> InteractablesDict = new Dictionary<string, string>();
    public string interactObject;

    void Awake()
    {
        isInspecting = false;
        interactObject = "Nothing";
        CloseDialogueBox();
        LoadInteractables("Interactables_list");
    }

    void OnInspect()
    {
        // Action code 0 means no menu, shop or inspection is active; code 4 means only an
        // inspection is open, so the same input closes it, even once the player has left the object.
        if (interactObject != "Nothing" && playerMovement.ActionCode() == 0)
        {
            if (InteractablesDict.ContainsKey(interactObject))
            {
                DoInteraction(interactObject);
            }
            else
            {
                // Unknown objects fall back to the "oops" entry, which must exist in the resource
                // or the dictionary lookup throws.
                DoInteraction("oops");
            }
        }
        else if (playerMovement.ActionCode() == 4)
        {
            UndoInteraction();
        }
    }

    void DoInteraction(string subjectObject)
    {
        isInspecting = true;
        // Movement input is ignored while inspecting, so the last direction must not carry on.
        playerMovement.StopWalking();
        OpenDialogueBox(InteractablesDict[subjectObject]);
    }

    void UndoInteraction()
    {
        CloseDialogueBox();
        isInspecting = false;
    }


    //DIALOGUE BOX MANAGER

    public void OpenDialogueBox(string textToDisplay = "default")
    {
        textBox.SetActive(true);
        textInTextBox.text = textToDisplay;
    }


    public void CloseDialogueBox()
    {
        textBox.SetActive(false);
        // Text is reset while hidden so a stale description never flashes when the box opens.
        textInTextBox.text = "U cant see this haha";
    }

    //LOADING THE INTERACTABLES LIST

    void LoadInteractables(string fileName)
    {
        TextAsset interactablesList = Resources.Load<TextAsset>(fileName);

        if (interactablesList == null)
        {
            Debug.LogError("Impossible to find the Interactable list in the files");
            // Quit has no effect in the editor, so the return keeps parsing from running on a null
            // asset.
            Application.Quit();
            return;
        }

        StringReader reader = new StringReader(interactablesList.text);
        string line;

        while((line = reader.ReadLine()) != null)
        {
            // Only lines with exactly one "<>" are kept; extra separators or none drop the line
            // silently, and a repeated key keeps the last value.
            string[] parts = line.Split("<>", System.StringSplitOptions.None);
            if (parts.Length == 2)
            {
                string key = parts[0].Trim();
                string value = parts[1].Trim();
                InteractablesDict[key] = value;
            }
        }
        reader .Close();
        return;
    }
}
