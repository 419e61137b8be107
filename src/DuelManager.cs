using UnityEngine;

/// <summary>
/// Drives the duel's turns: every wizard listens; once all have their gestures, each casts and
/// orders its creatures to attack, and all listen for the next turn.
/// </summary>
public class DuelManager : MonoBehaviour
{
    public Wizard[] Wizards;

    bool isDuelStarted;

    void Update()
    {
        if (isDuelStarted)
        {
            foreach (Wizard w in Wizards)
            {
                if (!w.HasGestures())
                    return;
            }
            foreach (Wizard w in Wizards)
            {
                w.DoCasting();
                w.OrderCreaturesAttack();
            }
        }
        isDuelStarted = true;
        foreach (Wizard w in Wizards)
            w.ListenForGestures();
    }
}
