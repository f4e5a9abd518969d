// The host's part that Unity would play: builds the scene that the scripts expect, delivers the
// input and trigger messages, and runs the frames.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds one fixed scene and plays Unity's host role for it. Command turns a typed line into a
/// message, a trigger or a number of frames, and State prints what the tests and Program read back.
/// </summary>
public class Scene
{
    public readonly GameObject player = new GameObject("Player");
    public readonly GameObject mainPanel = new GameObject("MainPanel");
    public readonly GameObject inventoryPanel = new GameObject("InventoryPanel");
    public readonly GameObject selectorCanva = new GameObject("SelectorCanva");
    public readonly GameObject textBox = new GameObject("TextBox");
    /// <summary>
    /// These count frames and fixed steps since the scene was built. Because both totals are
    /// cumulative, Frame can work out how many fixed steps are due without carrying a fractional
    /// remainder.
    /// </summary>
    int frames;
    int fixedSteps;

    /// <summary>
    /// The constructor assigns the references by hand, as they would be set in the Inspector. All
    /// wiring finishes before Awake and Start are sent, so whatever those methods read is already
    /// set.
    /// </summary>
    public Scene()
    {
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        PlayerMovement playerMovement = player.AddComponent<PlayerMovement>();
        InventoryOpen inventoryOpen = player.AddComponent<InventoryOpen>();
        InspectManager inspectManager = player.AddComponent<InspectManager>();
        // Unlike the other three scripts, AnimationsManagement sits on mainPanel rather than on
        // the player, next to the CanvasGroup whose alpha it is given.
        AnimationsManagement animationsManagement = mainPanel.AddComponent<AnimationsManagement>();

        playerMovement.playerSpriteState = player.AddComponent<SpriteRenderer>();
        playerMovement.inventoryOpen = inventoryOpen;
        playerMovement.animationsManagement = animationsManagement;
        playerMovement.inspectManager = inspectManager;
        playerMovement.selectorCanva = selectorCanva;
        inventoryOpen.Panel = inventoryPanel;
        inventoryOpen.playerMovement = playerMovement;
        inventoryOpen.animationsManagement = animationsManagement;
        inventoryOpen.inspectManager = inspectManager;
        inspectManager.inventoryOpen = inventoryOpen;
        inspectManager.animationsManagement = animationsManagement;
        inspectManager.playerMovement = playerMovement;
        inspectManager.textBox = textBox;
        inspectManager.textInTextBox = textBox.AddComponent<Text>();
        animationsManagement.mainPanel = mainPanel.AddComponent<CanvasGroup>();

        // Awake reaches every object before any Start runs. Within a pass, the order is the one
        // fixed in SendToAll.
        SendToAll("Awake");
        SendToAll("Start");
    }

    /// <summary>Runs one typed line; a line it does not know throws a FormatException.</summary>
    public void Command(string line)
    {
        // Runs of spaces count as one separator, so "  wait   1 " gives ["wait", "1"]. An empty
        // line gives no words, maps to "" and ends in the default case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            // The word count is part of the match. "Movements 1" has two words, so it falls
            // through to default and throws.
            case "Movements" when words.Length == 3:
                player.SendMessage("OnMovements", new InputValue(new Vector2(Number(words[1]), Number(words[2]))));
                break;
            // The guard covers both words, so "Menus x" is rejected. The message goes out as
            // "OnMenus" or "OnInspect" with no value.
            case "Menus" or "Inspect" when words.Length == 1:
                player.SendMessage("On" + words[0]);
                break;
            // Each line makes a fresh GameObject with the tag first and the name second. For
            // example, "enter Interaction Barrel" passes a Collider2D tagged Interaction on an
            // object named Barrel.
            case "enter" or "exit" when words.Length == 3:
                GameObject other = new GameObject(words[2]) { tag = words[1] };
                player.SendMessage(words[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", other.AddComponent<Collider2D>());
                break;
            case "wait" when words.Length == 2:
                // Seconds are turned into whole 60 Hz frames, so "wait 0.5" runs 30 frames. A
                // value of zero or below runs none.
                for (int frame = (int)Math.Round(Number(words[1]) * 60); frame > 0; frame--)
                {
                    Frame();
                }
                break;
            // FadeOut is called directly on the component instead of being sent as a message.
            case "FadeOut" when words.Length == 1:
                mainPanel.GetComponent<AnimationsManagement>().FadeOut();
                break;
            default:
                // Program catches this exception and prints it, as it does the FormatException
                // that float.Parse throws from Number for a bad number.
                throw new FormatException("unknown command: " + line);
        }
    }

    /// <summary>One frame of 1/60 s: the fixed steps of Time.fixedDeltaTime that fall in it, then the coroutines.</summary>
    void Frame()
    {
        frames++;
        Time.deltaTime = 1f / 60;
        // Worked example with fixedDeltaTime 0.02: frame 1 ends at 0.0167 s, so no step runs;
        // frame 2 ends at 0.0333 s, so step 1 (0.02) runs. After 60 frames the total is exactly 50
        // steps.
        while ((fixedSteps + 1) * (double)Time.fixedDeltaTime <= frames / 60.0)
        {
            fixedSteps++;
            SendToAll("FixedUpdate");
        }
        // Coroutines advance once per frame, after that frame's fixed steps.
        MonoBehaviour.StepCoroutines();
    }

    void SendToAll(string message)
    {
        // Messages go out in this fixed object order, and to each object's components in the order
        // they were added.
        foreach (GameObject gameObject in new[] { player, mainPanel, inventoryPanel, selectorCanva, textBox })
        {
            gameObject.SendMessage(message);
        }
    }

    /// <summary>What the player would see.</summary>
    public string State()
    {
        // InvariantCulture keeps decimal points regardless of locale, and alpha is shown to two
        // places.
        return string.Format(CultureInfo.InvariantCulture,
            "position {0} IsWalking {1} action {2} inventory {3} selector {4} alpha {5:F2} textBox {6} \"{7}\"",
            player.GetComponent<Rigidbody2D>().position, player.GetComponent<Animator>().GetBool("IsWalking"),
            player.GetComponent<PlayerMovement>().ActionCode(), inventoryPanel.activeSelf, selectorCanva.transform.position,
            mainPanel.GetComponent<CanvasGroup>().alpha, textBox.activeSelf, textBox.GetComponent<Text>().text);
    }

    /// <summary>
    /// Parsing with InvariantCulture means "0.5" reads the same in every locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
