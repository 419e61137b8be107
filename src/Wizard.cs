/*
 * Holds one wizard's gesture history, health and controlled creatures, and links input, spell
 * casting and the UI. ListenForGestures shows spell suggestions, starts a gesture read on
 * WizardController and opens a window in which one AddGesture call is accepted; after that
 * HasGestures reports true. The left and right command lists and their colour lists grow together,
 * are read by WizardUIUpdater, and are handed to SpellCaster in DoCasting. Announcements are text
 * prefabs spawned under MessageAttachPoint after a delay, and spell announcements are staggered by
 * a counter that DoCasting resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Wizard : MonoBehaviour 
{
    public GameObject PrefabMeshToUse;

    public int StartingHealth = 20;

    public GameObject CastPointNode;

    public GameObject CreatureStagingArea;

    // This is where the spawned text messages should attachto in the UI hierarchy
    public RectTransform MessageAttachPoint;

    public GameObject PrefabSuccessText;
    public GameObject PrefabFailText;

    public Target MyTarget;

    WizardUIUpdater uiUpdater;

    /// <summary>
    /// These two lists and the two colour lists stay index-aligned, because AddGesture and
    /// ClearAllGestures change all four together, so entry i of each describes the same gesture
    /// pair.
    /// </summary>
    List<Spell.Command> leftHand = new List<Spell.Command>();
    List<Spell.Command> rightHand = new List<Spell.Command>();

    // Colours of each gesture, as they appear in the UI
    List<Color> leftHandColours = new List<Color>();
    List<Color> rightHandColours = new List<Color>();

    // The node in the transform upon with the mesh is added after enabling this script
    GameObject meshAttachNode;

    // Are we acquiring arrow commands through input
    bool isListeningForGestures;
    int currentHealth;

    List<CreatureController> controlledCreatures;

    /// <summary>
    /// Counts spell announcements since the last DoCasting; each one waits 1.5 seconds per earlier
    /// one, so the third is shown after 3 seconds.
    /// </summary>
    float numAnnouncements;

    private void Awake()
    {
        controlledCreatures = new List<CreatureController>();
        currentHealth = StartingHealth;
        isListeningForGestures = false;

        // Attach the wizard mesh
        meshAttachNode = transform.FindChild("Mesh").gameObject;
        if (meshAttachNode)
        {
            GameObject go = Instantiate(PrefabMeshToUse);
            // The mesh is scaled by 4 on each axis and parented with worldPositionStays false, so
            // it keeps its local placement relative to the Mesh child.
            go.transform.localScale = new Vector3(4, 4, 4);
            go.transform.SetParent(meshAttachNode.transform, false);
        }


        // uiUpdater is used by ClearAllGestures, UpdateInputs, DisplaySuggestedGestures and the
        // lock methods, so it must be on the same object.
        uiUpdater = GetComponent<WizardUIUpdater>();
    }

    ///////////////////////////// Interface Methods ///////////////////////////// 

    public Target GetCurrentTarget()
    {
        return MyTarget;
    }

    public void AddGesture(Spell.Command left, Spell.Command right)
    {
        // Gestures that arrive outside a ListenForGestures window are dropped. Accepting one
        // closes the window, so further input is ignored until the next ListenForGestures call.
        if (!isListeningForGestures)
            return;

        leftHand.Add(left);
        rightHand.Add(right);
        // New gestures start white; UpdateLeftHandColours and UpdateRightHandColours later tint
        // the most recent entries.
        leftHandColours.Add(new Color(1, 1, 1));
        rightHandColours.Add(new Color(1, 1, 1));
        isListeningForGestures = false;
    }

    public void DoCasting()
    {
        // Resetting the counter lets the first announcement made after this point appear at once,
        // with later ones 1.5 seconds apart.
        numAnnouncements = 0;
        GetComponent<SpellCaster>().DoSpellCast(leftHand, rightHand);
    }

    public void ListenForGestures()
    {
        DisplaySuggestedGestures();
        GetComponent<WizardController>().StartGestureRead();
        isListeningForGestures = true;
    }

    public bool HasGestures()
    {
        // Also true before any listening has started, because the flag begins false in Awake.
        return !isListeningForGestures;
    }

    public List<Spell.Command> GetRightGestures()
    {
        return rightHand;
    }

    public List<Spell.Command> GetLeftGestures()
    {
        return leftHand;
    }

    public List<Color> GetLeftGestureColours()
    {
        return leftHandColours;
    }

    public List<Color> GetRightGestureColours()
    {
        return rightHandColours;
    }

    public void UpdateLeftHandColours(Color c, int number)
    {
        // Recolours the last number entries, walking back from the end. It stops when the list
        // runs out, so number 3 on a list of 2 recolours both entries, and zero or a negative
        // number changes nothing.
        for(int i = leftHandColours.Count - 1; i >= 0 && number > 0; number--, i--)
        {
            leftHandColours[i] = c;
        }
    }


    public void UpdateRightHandColours(Color c, int number)
    {
        for (int i = rightHandColours.Count - 1; i >= 0 && number > 0; number--, i--)
        {
            rightHandColours[i] = c;
        }
    }

    public int GetHealth()
    {
        return currentHealth;
    }

    public void ApplyDamage(int DamageValue)
    {
        // Nothing clamps the result, so health can drop below zero.
        currentHealth -= DamageValue;
    }

    public void HealToFull()
    {
        currentHealth = StartingHealth;
        StartCoroutine(LaunchAnnouncementAfter(PrefabSuccessText, "Healed to full!", 0.0f));
    }

    public void HealBy(int amount)
    {
        currentHealth += amount;
        // Capped at StartingHealth: with StartingHealth 20, health 15 and HealBy(10), health
        // becomes 20, but the message still reads "Healed by 10!".
        currentHealth = Mathf.Min(StartingHealth, currentHealth);
        StartCoroutine(LaunchAnnouncementAfter(PrefabSuccessText, "Healed by " + amount + "!", 0.5f));
    }

    public void ClearAllGestures()
    {
        leftHand.Clear();
        rightHand.Clear();
        leftHandColours.Clear();
        rightHandColours.Clear();
        // Refreshes the hand sprites so every slot shows the empty arrow again.
        UpdateInputs();
    }

    public void UpdateInputs()
    {
        uiUpdater.UpdateInputs();
    }

    public void AnnounceFailedSpell(string newSpell, string reason)
    {
        // The delay uses the counter before it is incremented, so the first announcement after
        // DoCasting has zero delay.
        StartCoroutine(LaunchAnnouncementAfter(PrefabFailText, "Failed to cast '" + newSpell + "' (" + reason + ")", numAnnouncements * 1.5f));
        numAnnouncements++;
    }

    public void AnnounceSuccessfulSpell(string newSpell)
    {
        StartCoroutine(LaunchAnnouncementAfter(PrefabSuccessText, "Spell cast '" + newSpell  + "'", numAnnouncements * 1.5f));
        numAnnouncements++;
    }

    /// <summary>
    /// Waits the given seconds, then spawns the prefab, sets its Text and parents it under
    /// MessageAttachPoint with its local layout kept; the prefab needs a Text component.
    /// </summary>
    IEnumerator LaunchAnnouncementAfter(GameObject prefab,string text, float time)
    {
        yield return new WaitForSeconds(time);
        GameObject txt = Instantiate(prefab);
        txt.GetComponent<Text>().text = text;
        txt.transform.SetParent(MessageAttachPoint, false);
    }

    public WizardController GetWizardController()
    {
        return GetComponent<WizardController>();
    }

    /// <summary>
    /// Asks the controller for a suggested spell and command for each hand. When none is found,
    /// that hand shows the empty arrow and "Not sure!". Only an object named "PlayerWizard" gets
    /// the "Suggested" wording; any other gets "Possible".
    /// </summary>
    private void DisplaySuggestedGestures()
    {
        // Clear them so we don't use some old ones!
        Spell s = null;
        // Both values are passed by ref, and the right-hand query reuses whatever the left-hand
        // query left in them.
        Spell.Command command = Spell.Command.INVALID;

        // Grab the left suggestion
        if (GetWizardController().GetSuggestedSpellAndCommand(WizardController.Hand.LEFT, ref s, ref command))
        {
            uiUpdater.UpdateLeftSpellSuggestion(command, s.SpellName, gameObject.name == "PlayerWizard");
        }
        else
        {
            uiUpdater.UpdateLeftSpellSuggestion(Spell.Command.INVALID, "Not sure!", gameObject.name == "PlayerWizard");

        }

        if (GetWizardController().GetSuggestedSpellAndCommand(WizardController.Hand.RIGHT, ref s, ref command))
        {
            uiUpdater.UpdateRightSpellSuggestion(command, s.SpellName, gameObject.name == "PlayerWizard");
        }
        else
        {
            uiUpdater.UpdateRightSpellSuggestion(Spell.Command.INVALID, "Not sure!", gameObject.name == "PlayerWizard");
        }
    }

    public void SetLocked(WizardController.Hand hand)
    {
        if(hand == WizardController.Hand.LEFT)
            uiUpdater.SetLeftArmLocked(true);
        else
            uiUpdater.SetRightArmLocked(true);
    }

    public void SetUnlocked(WizardController.Hand hand)
    {
        if (hand == WizardController.Hand.LEFT)
            uiUpdater.SetLeftArmLocked(false);
        else
            uiUpdater.SetRightArmLocked(false);

    }

    public void AddCreature(CreatureController c )
    {
        controlledCreatures.Add(c);
        c.owningWizard = this;
    }

    /// <summary>
    /// Removes and returns the earliest-added creature, or null when there are none.
    /// </summary>
    public CreatureController RemoveCreature()
    {
        if(controlledCreatures.Count == 0)
        {
            return null;
        }
        CreatureController c = controlledCreatures[0];
        controlledCreatures.RemoveAt(0);
        return c;
    }

    public void RemoveCreature(CreatureController c)
    {
        controlledCreatures.Remove(c);
    }

    public void OrderCreaturesAttack()
    {
        // Calls Kill on every controlled creature in the order they were added.
        foreach(CreatureController c in controlledCreatures)
        {
            c.Kill();
        }
    }

    public void DestroyCreature(int numberOfCreatures)
    {
        // Destroys up to numberOfCreatures creatures, earliest first, and stops when the list is
        // empty, so asking for 5 with 2 held destroys 2.
        for(int i = numberOfCreatures; i > 0 && controlledCreatures.Count > 0; i--)
        {
            CreatureController c = controlledCreatures[0];
            RemoveCreature(c);
            Destroy(c.gameObject);
        }
    }
}
