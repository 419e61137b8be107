/*
 * Casts at most one spell per hand, left hand first: the first book spell whose whole gesture list
 * ends that hand's gestures. DoSpellCast then calls UpdateInputs once, after both hands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Casts the spell that each hand's newest gestures make at the wizard's current target.
/// </summary>
[RequireComponent(typeof(Wizard))]
public class SpellCaster : MonoBehaviour
{
    public void DoSpellCast(List<Spell.Command> leftHand, List<Spell.Command> rightHand)
    {
        Wizard wizard = GetComponent<Wizard>();
        CastFrom(wizard, leftHand, wizard.UpdateLeftHandColours);
        CastFrom(wizard, rightHand, wizard.UpdateRightHandColours);
        wizard.UpdateInputs();
    }

    void CastFrom(Wizard wizard, List<Spell.Command> gestures, Action<Color, int> colourHand)
    {
        // The whole spell must end the list: LEFT, DOWN, DOWN misses Fireball and Lightning and
        // matches Missile.
        Spell spell = Spell.Book.Find(s => s.StartsWithNewest(gestures, s.Commands.Count));
        if (spell == null)
            return;

        Target target = wizard.GetCurrentTarget();
        // A null or destroyed target makes the cast fail.
        if (!target)
        {
            colourHand(new Color(1, 0, 0), spell.Commands.Count);
            wizard.AnnounceFailedSpell(spell.SpellName, "No target");
            return;
        }
        colourHand(new Color(0, 1, 0), spell.Commands.Count);
        target.GetComponent<Wizard>().ApplyDamage(spell.Damage);
        wizard.AnnounceSuccessfulSpell(spell.SpellName);
    }
}
