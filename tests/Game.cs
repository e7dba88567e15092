using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in keeps global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scenes through the example's builders and runs frames, as the host does.</summary>
static class Game
{
    static Game() => Scenes.Register();

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(0.1f);
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    // The house, entered from the menu by Play, as the game starts it.
    public static Master House()
    {
        Load("MainMenu");
        Find<MainMenuManager>().OnPlay();
        Frames(1);
        return Find<Master>();
    }

    public static bool Open(DoorsUp door) => Quaternion.Angle(door.transform.GetChild(0).localRotation, Quaternion.identity) > 1;

    public static GhostAI Ghost(GameObject holder) => holder.transform.GetChild(0).GetComponent<GhostAI>();

    public static TextMeshPro[] Words(GhostAI ghost) => new[] { 1, 2, 3 }.Select(i => ghost.transform.Find("Word " + i).GetComponent<TextMeshPro>()).ToArray();

    public static Material Look(GhostAI ghost, string part) => ghost.transform.Find(part).GetComponent<Renderer>().materials[0];

    public static PickupObject Wanted(GhostAI ghost)
    {
        var entry = Find<SpecialItemsManager>().items.Single(i => new[] { i.Word1, i.Word2, i.Word3 }.SequenceEqual(Words(ghost).Select(t => t.text)));
        return Object.FindObjectsOfType<PickupObject>().Single(p => p.refPrefabName == entry.refPrefabName);
    }

    // Brings a held item into the ghost for a frame, then takes it away.
    public static void Touch(PickupObject item, GhostAI ghost)
    {
        item.pickedUp = true;
        item.gameObject.layer = LayerMask.NameToLayer("Picked-up");
        item.transform.position = ghost.transform.position;
        Frames(1);
        item.transform.position = new Vector3(0, 50, 0);
        Frames(1);
    }
}
