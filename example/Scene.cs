/*
 * Builds two wizard objects in code that share one mesh prefab and one pair of message prefabs,
 * and that aim at each other through their Target components. BuildWizard gives each the same
 * components, child nodes and UI, and Child attaches a new named object under a parent. Nothing
 * runs here: the behaviours only register with the player loop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load from its scene file, built in code: two wizards aiming at each
/// other, with their UI. The DuelManager is not part of it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Returns PlayerWizard and ComputerWizard; their Awake runs on the first frame.
    /// </summary>
    public static Wizard[] Build()
    {
        GameObject mesh = new GameObject("WizardMesh");
        GameObject successText = new GameObject("SuccessText");
        successText.AddComponent<Text>();
        GameObject failText = new GameObject("FailText");
        failText.AddComponent<Text>();

        Wizard player = BuildWizard("PlayerWizard", mesh, successText, failText);
        Wizard computer = BuildWizard("ComputerWizard", mesh, successText, failText);
        // Targets are set only once both wizards exist, since each needs the other's Target
        // component.
        player.MyTarget = computer.GetComponent<Target>();
        computer.MyTarget = player.GetComponent<Target>();
        return new[] { player, computer };
    }

    static Wizard BuildWizard(string name, GameObject mesh, GameObject successText, GameObject failText)
    {
        GameObject go = new GameObject(name);
        Child(go, "Mesh");
        // The player loop updates behaviours in the order they were added. So in every frame
        // Wizard's Update comes before WizardController's, and SpellCaster's comes after both.
        Wizard wizard = go.AddComponent<Wizard>();
        WizardUIUpdater ui = go.AddComponent<WizardUIUpdater>();
        go.AddComponent<WizardController>();
        go.AddComponent<SpellCaster>();
        go.AddComponent<Target>();

        wizard.PrefabMeshToUse = mesh;
        wizard.MessageAttachPoint = Child(go, "Messages").AddComponent<RectTransform>();
        wizard.PrefabSuccessText = successText;
        wizard.PrefabFailText = failText;

        ui.InputObject = Child(go, "InputObject");
        foreach (string hand in new[] { "LeftHand", "RightHand" })
        {
            GameObject handNode = Child(ui.InputObject, hand);
            // Eight slots per hand, named "1" to "8"; Program and the tests read them by position,
            // with GetChild(0) for slot 1, not by name.
            for (int i = 1; i <= 8; i++)
                Child(handNode, i.ToString()).AddComponent<Image>();
        }
        ui.HealthText = Child(go, "HealthText").AddComponent<Text>();
        ui.LeftSuggestion = Child(go, "LeftSuggestion").AddComponent<Text>();
        ui.RightSuggestion = Child(go, "RightSuggestion").AddComponent<Text>();
        ui.LeftSuggestedCommand = Child(go, "LeftSuggestedCommand").AddComponent<Image>();
        ui.RightSuggestedCommand = Child(go, "RightSuggestedCommand").AddComponent<Image>();
        ui.LeftArmParaSymbol = Child(go, "LeftArmParaSymbol").AddComponent<Image>();
        ui.RightArmParaSymbol = Child(go, "RightArmParaSymbol").AddComponent<Image>();
        // Both lock symbols start hidden; LockSymbolsShowAndHide depends on the side that was
        // never locked staying inactive.
        ui.LeftArmParaSymbol.gameObject.SetActive(false);
        ui.RightArmParaSymbol.gameObject.SetActive(false);
        return wizard;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
