using UnityEngine;

/// <summary>
/// Marks what a wizard can aim at: spells and creatures act on the Wizard on this object.
/// </summary>
public class Target : MonoBehaviour
{
}
