using UnityEngine;

/// <summary>
/// A creature that a wizard controls; it attacks its owning wizard's current target.
/// </summary>
public class CreatureController : MonoBehaviour
{
    public Wizard owningWizard;
    public int Damage = 1;

    /// <summary>
    /// The creature attacks; it leaves the owner's creature list alone, as OrderCreaturesAttack walks
    /// over it.
    /// </summary>
    public void Kill()
    {
        Target target = owningWizard.GetCurrentTarget();
        if (target)
            target.GetComponent<Wizard>().ApplyDamage(Damage);
    }
}
