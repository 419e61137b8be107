/*
 * Tests the game's jobs by calling Wizard methods directly and advancing time with
 * PlayerLoop.RunFrame. StartScene runs the first frame, and Record opens a turn and adds a gesture
 * pair without WizardController. Press queues keys that are down during its one frame, while Slot
 * and Messages read the UI that Scene built. The player loop and input are static, so behaviours
 * from earlier tests keep running; each test builds its own scene and checks only its own wizards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Spell.Command;

// One test a job, through the example's scene; frames of 0.25 s keep the clock exact.
public class JobTests
{
    /// <summary>
    /// Color is a record struct with alpha 1 by default, so these equal Image's default white by
    /// value.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1), Red = new Color(1, 0, 0), Green = new Color(0, 1, 0);

    static Wizard[] StartScene()
    {
        Wizard[] wizards = Scene.Build();
        PlayerLoop.RunFrame(0.25f);
        return wizards;
    }

    static void Record(Wizard wizard, Spell.Command left, Spell.Command right)
    {
        wizard.ListenForGestures();
        wizard.AddGesture(left, right);
    }

    static Image Slot(Wizard wizard, string hand, int number)
    {
        // Slot numbers count from 1, and slot 1 holds the oldest of the shown gestures.
        return wizard.GetComponent<WizardUIUpdater>().InputObject.transform.FindChild(hand).GetChild(number - 1).GetComponent<Image>();
    }

    static List<string> Messages(Wizard wizard)
    {
        Transform messages = wizard.MessageAttachPoint;
        return Enumerable.Range(0, messages.childCount).Select(i => messages.GetChild(i).GetComponent<Text>().text).ToList();
    }

    static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
            Input.PressKey(key);
        PlayerLoop.RunFrame(0.25f);
    }

    [Fact]
    public void DuelPlaysTurnByTurn()
    {
        Wizard[] wizards = Scene.Build();
        new GameObject("DuelManager").AddComponent<DuelManager>().Wizards = wizards;
        // The DuelManager's Update runs after the wizards' in each frame, and this first frame
        // opens the first turn.
        PlayerLoop.RunFrame(0.25f);
        Assert.False(wizards[0].HasGestures());

        // One frame plays a whole turn. The player reads UP for both hands, and the computer has
        // no gestures yet, so it plays the book's first gesture, UP. The DuelManager, updating
        // last, then ends the turn.
        Press(KeyCode.W, KeyCode.UpArrow);
        Assert.Equal(new[] { UP }, wizards[0].GetRightGestures());
        Assert.Single(wizards[1].GetLeftGestures());
        Assert.False(wizards[0].HasGestures() || wizards[1].HasGestures());

        Press(KeyCode.W, KeyCode.UpArrow);
        // The left hand now holds UP, UP, RIGHT, a Fireball, so 20 − 5 = 15; the right hand's
        // three UP gestures match no spell.
        Press(KeyCode.D, KeyCode.UpArrow);
        // The extra frame lets the cast message appear, since messages show up only after a frame
        // has run.
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal(15, wizards[1].GetHealth());
        Assert.Contains("Spell cast 'Fireball'", Messages(wizards[0]));
    }

    [Fact]
    public void GesturesAreReadOncePerTurnAndSuggestSpells()
    {
        Wizard[] wizards = StartScene();
        Record(wizards[0], UP, RIGHT);
        Record(wizards[1], UP, RIGHT);
        // After listening again, [UP] suggests Fireball's second gesture, UP, and [RIGHT] starts
        // no spell; the computer's text says "Possible" instead of "Suggested".
        wizards[0].ListenForGestures();
        wizards[1].ListenForGestures();
        WizardUIUpdater ui = wizards[0].GetComponent<WizardUIUpdater>();
        Assert.Equal("Suggested Spell: Fireball", ui.LeftSuggestion.text);
        Assert.Equal("Up", ui.LeftSuggestedCommand.sprite.name);
        Assert.Equal("Suggested Spell: Not sure!", ui.RightSuggestion.text);
        Assert.Equal("None", ui.RightSuggestedCommand.sprite.name);
        Assert.Equal("Possible Spell: Fireball", wizards[1].GetComponent<WizardUIUpdater>().LeftSuggestion.text);

        // The player waits for both hands; the computer plays its suggestion, or the book's first gesture
        Press(KeyCode.W);
        Assert.False(wizards[0].HasGestures());
        // The computer's left hand follows its suggestion, UP. Its right hand has no suggestion,
        // so it falls back to Fireball's first gesture, UP.
        Assert.Equal(new[] { UP, UP }, wizards[1].GetLeftGestures());
        Assert.Equal(new[] { RIGHT, UP }, wizards[1].GetRightGestures());

        // The left hand still holds the W from the earlier frame, so RightArrow completes the
        // pair; reading then stops, so D and DownArrow add nothing.
        Press(KeyCode.RightArrow);
        Press(KeyCode.D, KeyCode.DownArrow);
        Assert.Equal(new[] { RIGHT, RIGHT }, wizards[0].GetRightGestures());
        Assert.Equal(new[] { White, White }, wizards[0].GetLeftGestureColours());

        // The longest run of newest gestures is matched first: after UP, UP comes RIGHT
        wizards[0].ListenForGestures();
        Assert.Equal("Right", ui.LeftSuggestedCommand.sprite.name);
    }

    [Fact]
    public void SpellsCastAtTheTargetWithTimedMessages()
    {
        Wizard[] wizards = StartScene();
        Record(wizards[0], UP, LEFT);
        Record(wizards[0], UP, DOWN);
        Record(wizards[0], RIGHT, DOWN);
        // Left UP, UP, RIGHT casts Fireball and right LEFT, DOWN, DOWN casts Missile, so 20 − 5 −
        // 1 = 14; only each spell's own gestures turn green.
        wizards[0].DoCasting();
        Assert.Equal(Green, Slot(wizards[0], "LeftHand", 1).color);
        Assert.Equal(new[] { White, Green }, new[] { 1, 2 }.Select(i => Slot(wizards[0], "RightHand", i).color));
        Assert.Equal(14, wizards[1].GetHealth());
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal(new[] { "Spell cast 'Fireball'" }, Messages(wizards[0]));
        // The Missile message is not there 1.25 s after the cast but is there by 1.5 s.
        PlayerLoop.RunFrame(1f);
        Assert.Single(Messages(wizards[0]));
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal("Spell cast 'Missile'", Messages(wizards[0])[1]);

        wizards[0].MyTarget = null;
        // The same gestures are cast again with no target, so Fireball fails, turns red and deals
        // no damage.
        wizards[0].DoCasting();
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal(Red, Slot(wizards[0], "LeftHand", 1).color);
        Assert.Equal("Failed to cast 'Fireball' (No target)", Messages(wizards[0])[2]);
        Assert.Equal(14, wizards[1].GetHealth());
    }

    [Fact]
    public void ShowsTheNewestEightGestures()
    {
        Wizard wizard = StartScene()[0];
        Record(wizard, UP, UP);
        Record(wizard, DOWN, DOWN);
        // Nine gestures per hand; only the newest eight are shown, so the first UP drops out and
        // slot 1 shows DOWN.
        for (int i = 0; i < 7; i++)
            Record(wizard, RIGHT, RIGHT);
        wizard.UpdateLeftHandColours(Red, 1);
        wizard.UpdateInputs();
        Assert.Equal("Down", Slot(wizard, "LeftHand", 1).sprite.name);
        Assert.Equal("Right", Slot(wizard, "LeftHand", 8).sprite.name);

        wizard.ClearAllGestures();
        Assert.All(Enumerable.Range(1, 8), i => Assert.Equal("None", Slot(wizard, "LeftHand", i).sprite.name));
        // Clearing sets every sprite to None, but slot 8 is expected to keep its red colour.
        Assert.Equal(Red, Slot(wizard, "LeftHand", 8).color);
    }

    [Fact]
    public void RecoloursTheNewestGestures()
    {
        Wizard wizard = StartScene()[0];
        Record(wizard, UP, UP);
        Record(wizard, DOWN, DOWN);
        // A count above the number of gestures recolours all of them; a count of 0 recolours none.
        wizard.UpdateLeftHandColours(Red, 5);
        Assert.Equal(new[] { Red, Red }, wizard.GetLeftGestureColours());
        wizard.UpdateRightHandColours(Red, 0);
        Assert.Equal(new[] { White, White }, wizard.GetRightGestureColours());
    }

    [Fact]
    public void HealthHasNoFloorAndHealingIsCapped()
    {
        Wizard wizard = StartScene()[0];
        // 20 − 25 gives −5; health is not clamped at zero.
        wizard.ApplyDamage(25);
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal("-5", wizard.GetComponent<WizardUIUpdater>().HealthText.text);

        // Healing is capped at 20, and its message appears only after the second frame.
        wizard.HealBy(30);
        Assert.Equal(20, wizard.GetHealth());
        PlayerLoop.RunFrame(0.25f);
        Assert.Empty(Messages(wizard));
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal(new[] { "Healed by 30!" }, Messages(wizard));

        wizard.ApplyDamage(3);
        wizard.HealToFull();
        PlayerLoop.RunFrame(0.25f);
        Assert.Equal(20, wizard.GetHealth());
        Assert.Equal("Healed to full!", Messages(wizard)[1]);
    }

    [Fact]
    public void LockSymbolsShowAndHide()
    {
        Wizard wizard = StartScene()[0];
        GameObject left = wizard.GetComponent<WizardUIUpdater>().LeftArmParaSymbol.gameObject;
        GameObject right = wizard.GetComponent<WizardUIUpdater>().RightArmParaSymbol.gameObject;
        wizard.SetLocked(WizardController.Hand.RIGHT);
        Assert.True(right.activeSelf && !left.activeSelf);
        wizard.SetLocked(WizardController.Hand.LEFT);
        wizard.SetUnlocked(WizardController.Hand.RIGHT);
        Assert.True(left.activeSelf && !right.activeSelf);
        wizard.SetUnlocked(WizardController.Hand.LEFT);
        Assert.False(left.activeSelf);
    }

    [Fact]
    public void CreaturesAttackTheTargetAndLeaveOldestFirst()
    {
        Wizard wizard = StartScene()[0];
        CreatureController first = new GameObject("First").AddComponent<CreatureController>();
        CreatureController second = new GameObject("Second").AddComponent<CreatureController>();
        wizard.AddCreature(first);
        wizard.AddCreature(second);
        Assert.Same(wizard, second.owningWizard);
        wizard.OrderCreaturesAttack();
        // Two creatures deal 1 damage each, so the target has 20 − 2 = 18.
        Assert.Equal(18, wizard.MyTarget.GetComponent<Wizard>().GetHealth());

        Assert.Same(first, wizard.RemoveCreature());
        Assert.Same(second, wizard.RemoveCreature());
        Assert.Null(wizard.RemoveCreature());

        wizard.AddCreature(first);
        wizard.AddCreature(second);
        // Without a target the attack does nothing; DestroyCreature(5), with only two creatures,
        // destroys both and empties the list.
        wizard.MyTarget = null;
        wizard.OrderCreaturesAttack();
        wizard.DestroyCreature(5);
        Assert.False(first.gameObject || second.gameObject);
        Assert.Null(wizard.RemoveCreature());
    }

    [Fact]
    public void MeshIsACopyScaledUnderMesh()
    {
        Transform mesh = StartScene()[0].transform.FindChild("Mesh").GetChild(0);
        Assert.Equal("WizardMesh(Clone)", mesh.gameObject.name);
        Assert.Equal(new Vector3(4, 4, 4), mesh.localScale);
    }
}
