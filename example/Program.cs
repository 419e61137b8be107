/*
 * Stands in for the Unity host on the console. It builds the scene and adds the DuelManager last,
 * so that manager's Update follows the wizards' in every frame. It then runs one frame so the
 * first turn is opened before any input. After that, each input line becomes key presses, 5 s of
 * frames and a printout of every wizard's health, gesture slots, suggestions, lock symbols and
 * newest messages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Plays Unity's part: the scene and its DuelManager; each line of input presses keys, runs 5 s and prints.
public static class Program
{
    const float FrameSeconds = 0.25f;

    public static void Main()
    {
        Wizard[] wizards = Scene.Build();
        new GameObject("DuelManager").AddComponent<DuelManager>().Wizards = wizards;
        PlayerLoop.RunFrame(FrameSeconds);

        int[] messagesShown = new int[wizards.Length];
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Words are matched to KeyCode names case-sensitively, so "w" is skipped but "W"
                // is pressed.
                if (Enum.IsDefined(typeof(KeyCode), word))
                    Input.PressKey(Enum.Parse<KeyCode>(word));
                else
                    Console.WriteLine("'" + word + "' is no key: skipped");
            }
            // 0.25 is exact in binary, so t reaches 5 exactly and 20 frames run; keys pressed
            // above are down only in the first of them.
            for (float t = 0; t < 5; t += FrameSeconds)
                PlayerLoop.RunFrame(FrameSeconds);
            for (int i = 0; i < wizards.Length; i++)
                Print(wizards[i], ref messagesShown[i]);
        }
    }

    static void Print(Wizard wizard, ref int messagesShown)
    {
        WizardUIUpdater ui = wizard.GetComponent<WizardUIUpdater>();
        Console.WriteLine(wizard.gameObject.name + ": health " + ui.HealthText.text);
        foreach (string hand in new[] { "LeftHand", "RightHand" })
        {
            Transform slots = ui.InputObject.transform.FindChild(hand);
            string arrows = "";
            for (int i = 0; i < slots.childCount; i++)
                arrows += " " + Describe(slots.GetChild(i).GetComponent<Image>());
            Console.WriteLine("  " + hand + ":" + arrows);
        }
        Console.WriteLine("  " + ui.LeftSuggestion.text + " " + Describe(ui.LeftSuggestedCommand)
            + " | " + ui.RightSuggestion.text + " " + Describe(ui.RightSuggestedCommand));
        Console.WriteLine("  locks shown: left " + ui.LeftArmParaSymbol.gameObject.activeSelf
            + ", right " + ui.RightArmParaSymbol.gameObject.activeSelf);
        Transform messages = wizard.MessageAttachPoint;
        // messagesShown persists per wizard through ref, so each printout lists only the messages
        // added since the previous one.
        for (; messagesShown < messages.childCount; messagesShown++)
            Console.WriteLine("  message: " + messages.GetChild(messagesShown).GetComponent<Text>().text);
    }

    static string Describe(Image image)
    {
        Color c = image.color;
        // A missing or destroyed sprite prints as "-", and alpha is left out, so a white image
        // with no sprite prints as "-(1,1,1)".
        return (image.sprite ? image.sprite.name : "-") + "(" + c.r + "," + c.g + "," + c.b + ")";
    }
}
