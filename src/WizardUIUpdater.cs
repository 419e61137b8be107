/*
 * Mirrors one wizard's state onto UI elements: health text every frame, the last eight gestures
 * per hand as arrow sprites, spell suggestions, and a per-arm symbol shown while that arm is
 * locked. Start resolves the Wizard on the same object and collects eight Image slots named "1" to
 * "8" under InputObject's LeftHand and RightHand children. UpdateInputs depends on those lists, so
 * it must not run before Start. Arrow sprites are loaded by name from Resources under Arrows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Takes given data and presents it as UI sprites
[RequireComponent(typeof(Wizard))]
public class WizardUIUpdater : MonoBehaviour 
{
    public GameObject InputObject;
    public Text HealthText;

    Wizard owningWizard;

    List<Image> leftHandSprites;
    List<Image> rightHandSprites;

    public Text LeftSuggestion;
    public Text RightSuggestion;

    public Image LeftSuggestedCommand;
    public Image RightSuggestedCommand;

    public Image LeftArmParaSymbol;
    public Image RightArmParaSymbol;
     
    void Start()
    {
        owningWizard = GetComponent<Wizard>();
        GenerateSpriteLists();
    }

    void Update()
    {
        UpdateHealth();
    }

    public void UpdateInputs()
    {
        List< Spell.Command > leftHand = owningWizard.GetLeftGestures();
        List<Spell.Command> rightHand = owningWizard.GetRightGestures();
        List<Color> leftHandColours = owningWizard.GetLeftGestureColours();
        List<Color> rightHandColours = owningWizard.GetRightGestureColours();

        // Starting point - used when we only want the last 8
        int leftStart = leftHand.Count >= 8 ? leftHand.Count - 8 : 0;
        int rightStart = rightHand.Count >= 8 ? rightHand.Count - 8 : 0;

        PopulateSprites(leftHandSprites, leftHand, leftHandColours, leftStart);
        PopulateSprites(rightHandSprites, rightHand, rightHandColours, rightStart);
    }

    public void UpdateHealth()
    {
        HealthText.text = owningWizard.GetHealth().ToString();
    }

    void GenerateSpriteLists()
    {
        GameObject left = InputObject.transform.FindChild("LeftHand").gameObject;
        // Slot order follows the child names 1 to 8, so slot 0 shows the oldest displayed gesture.
        leftHandSprites = new List<Image>
        {
            GetSprite(left, 1),
            GetSprite(left, 2),
            GetSprite(left, 3),
            GetSprite(left, 4),
            GetSprite(left, 5),
            GetSprite(left, 6),
            GetSprite(left, 7),
            GetSprite(left, 8),
        };

        GameObject right = InputObject.transform.FindChild("RightHand").gameObject;
        rightHandSprites = new List<Image>
        {
            GetSprite(right, 1),
            GetSprite(right, 2),
            GetSprite(right, 3),
            GetSprite(right, 4),
            GetSprite(right, 5),
            GetSprite(right, 6),
            GetSprite(right, 7),
            GetSprite(right, 8),
        };
    }

    Image GetSprite(GameObject hand, int spriteNum)
    {
        // The hand object needs a child named by the slot number, holding an Image.
        GameObject numNode = hand.transform.FindChild(spriteNum.ToString()).gameObject;
        return numNode.GetComponent<Image>();
    }

    void PopulateSprites(List<Image> handSprites, List<Spell.Command> gestures, List<Color> colours, int startPoint)
    {

        for (int i = 0; i < handSprites.Count; i++)
        {
            // Slots past the last gesture get the empty arrow, but their colour is not reset and
            // keeps whatever was set before.
            if (startPoint + i >= gestures.Count)
            {
                handSprites[i].sprite = Resources.Load<Sprite>("Arrows/None");
            }
            else
            {
                handSprites[i].sprite = GetSpriteFromCommand(gestures[i + startPoint]);
                handSprites[i].color = colours[i + startPoint];
            }
        }
    }

    /// <summary>
    /// Any command other than the four directions, INVALID included, maps to the None sprite.
    /// </summary>
    public Sprite GetSpriteFromCommand(Spell.Command command)
    {
        switch (command)
        {
            case Spell.Command.UP:
                return Resources.Load<Sprite>("Arrows/Up");
            case Spell.Command.DOWN:
                return Resources.Load<Sprite>("Arrows/Down");
            case Spell.Command.LEFT:
                return Resources.Load<Sprite>("Arrows/Left");
            case Spell.Command.RIGHT:
                return Resources.Load<Sprite>("Arrows/Right");
            default:
                return Resources.Load<Sprite>("Arrows/None");
        }
    }

    public void UpdateLeftSpellSuggestion(Spell.Command command, string spellName, bool bGood)
    {
        LeftSuggestedCommand.sprite = GetSpriteFromCommand(command);
        string s;
        // bGood picks the wording, "Suggested" or "Possible", placed before the spell name.
        if (bGood)
            s = "Suggested Spell: ";
        else
            s = "Possible Spell: ";

        s += spellName;
        LeftSuggestion.text = s;
    }

    public void UpdateRightSpellSuggestion(Spell.Command command, string spellName, bool bGood)
    {
        RightSuggestedCommand.sprite = GetSpriteFromCommand(command);

        string s;
        if (bGood)
            s = "Suggested Spell: ";
        else
            s = "Possible Spell: ";

        s += spellName;
        RightSuggestion.text = s;
    }

    public void SetLeftArmLocked(bool bLocked)
    {
        // The symbol is shown or hidden by activating or deactivating its GameObject.
        LeftArmParaSymbol.gameObject.SetActive(bLocked);
    }

    public void SetRightArmLocked( bool bLocked)
    {
        RightArmParaSymbol.gameObject.SetActive(bLocked);
    }
}
