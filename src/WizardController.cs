using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads one gesture for each hand of its wizard: the keyboard for "PlayerWizard", the spell book
/// for any other wizard.
/// </summary>
[RequireComponent(typeof(Wizard))]
public class WizardController : MonoBehaviour
{
    public enum Hand { LEFT, RIGHT }

    // Are we reading a gesture, and what each hand has so far
    bool isReading;
    Spell.Command left;
    Spell.Command right;

    /// <summary>
    /// Only arms the read: Wizard starts listening after this returns, so the gesture is handed on
    /// from Update.
    /// </summary>
    public void StartGestureRead()
    {
        isReading = true;
        left = Spell.Command.INVALID;
        right = Spell.Command.INVALID;
    }

    /// <summary>
    /// Finds the spell that the hand's newest gestures start, the longest run first, and its next
    /// gesture; leaves spell and command as they are when there is none.
    /// </summary>
    public bool GetSuggestedSpellAndCommand(Hand hand, ref Spell spell, ref Spell.Command command)
    {
        Wizard wizard = GetComponent<Wizard>();
        List<Spell.Command> gestures = hand == Hand.LEFT ? wizard.GetLeftGestures() : wizard.GetRightGestures();
        for (int count = gestures.Count; count > 0; count--)
        {
            foreach (Spell s in Spell.Book)
            {
                if (s.Commands.Count > count && s.StartsWithNewest(gestures, count))
                {
                    spell = s;
                    command = s.Commands[count];
                    return true;
                }
            }
        }
        return false;
    }

    void Update()
    {
        if (!isReading)
            return;

        if (gameObject.name == "PlayerWizard")
        {
            left = ReadKeys(KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, left);
            right = ReadKeys(KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow, right);
            if (left == Spell.Command.INVALID || right == Spell.Command.INVALID)
                return;
        }
        else
        {
            left = ChooseCommand(Hand.LEFT);
            right = ChooseCommand(Hand.RIGHT);
        }
        isReading = false;
        GetComponent<Wizard>().AddGesture(left, right);
    }

    // A later key replaces an earlier one
    Spell.Command ReadKeys(KeyCode up, KeyCode leftKey, KeyCode down, KeyCode rightKey, Spell.Command command)
    {
        if (Input.GetKeyDown(up))
            command = Spell.Command.UP;
        if (Input.GetKeyDown(leftKey))
            command = Spell.Command.LEFT;
        if (Input.GetKeyDown(down))
            command = Spell.Command.DOWN;
        if (Input.GetKeyDown(rightKey))
            command = Spell.Command.RIGHT;
        return command;
    }

    // The computer plays the suggested command, or the first gesture of the first spell
    Spell.Command ChooseCommand(Hand hand)
    {
        Spell spell = null;
        Spell.Command command = Spell.Book[0].Commands[0];
        GetSuggestedSpellAndCommand(hand, ref spell, ref command);
        return command;
    }
}
