// The host's part: each scene that the game loads by name, built in code as loading it would make
// it, with its objects wired as the scripts expect. Art (textures, clips, the skull) is blank.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine.Step calls the builder for a queued scene name after destroying every object that is
    /// not kept.
    /// </summary>
    public static void Register()
    {
        // Keys must match the names given to Application.LoadLevel; a name with no builder makes
        // the Dictionary indexer throw KeyNotFoundException in Step.
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["House_Selrelia3"] = House_Selrelia3;
        Engine.Scenes["End"] = End;
    }

    public static void MainMenu()
    {
        var camera = Make("Main Camera", null, new Vector3(0, 1, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var orbit = Make("Orbiting Ghost", null, new Vector3(3, 1, 0)).AddComponent<Orbit>();
        orbit.target = Make("Orbit Target");
        orbit.speed = 30;
        // AudioOptions keeps its object through loads from its Awake, but each new load of
        // MainMenu builds another one.
        Make("AudioOptions").AddComponent<AudioOptions>();

        var menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
        var canvas = Ui("Canvas", null);
        // Main starts active; Options, Credits, HowTo and Back start inactive.
        menu.Main = Ui("Main", canvas);
        menu.Options = Ui("Options", canvas, false);
        menu.Credits = Ui("Credits", canvas, false);
        menu.HowTo = Ui("HowTo", canvas, false);
        menu.back = Ui("Back", canvas, false);
        // Buttons sit under Main at local x of -300, -100, 100 and 300.
        menu.playbutton = Ui("Play", menu.Main, true, -300);
        menu.creditsbutton = Ui("Credits Button", menu.Main, true, -100);
        menu.howtobutton = Ui("How To Button", menu.Main, true, 100);
        menu.optionsbutton = Ui("Options Button", menu.Main, true, 300);
        // The sliders are children of Options, so they are inactive in the hierarchy and cannot be
        // found until Options is shown.
        menu.MusicValue = Ui("Music", menu.Options);
        menu.ScreamValue = Ui("Scream", menu.Options);
        menu.FootstepValue = Ui("Footstep", menu.Options);
        menu.FXValue = Ui("FX", menu.Options);
        foreach (var slider in new[] { menu.MusicValue, menu.ScreamValue, menu.FootstepValue, menu.FXValue })
        {
            slider.AddComponent<Slider>();
        }
    }

    public static void House_Selrelia3()
    {
        // Master, DoorManager_v2 and the crossfader share one object; Program.Music relies on the
        // music sources being on it.
        var master = Make("Master");
        var game = master.AddComponent<Master>();
        var doors = master.AddComponent<DoorManager_v2>();
        game.musicManager = master.AddComponent<CrossFadeAudioSource>();
        // Clip 0, Haunting, is what CrossFadeAudioSource.Start plays first; Play(name) finds the
        // others by name, so the names must match.
        game.musicManager.clips = new[] { Clip("Haunting"), Clip("Middle"), Clip("Smooth") };

        game.NonVRAvatar = Avatar("Player");
        game.NonVRAvatar.AddComponent<PlayerInteractions>();
        game.VRAvatar = Avatar("OVRPlayerController");
        // The VR avatar starts inactive, so the engine never awakens or updates its scripts.
        game.VRAvatar.SetActive(false);

        Make("Bed", null, new Vector3(0, 0, -2)).AddComponent<WakeUp>();
        doors.SpawnPart = Make("SpawnPart", null, new Vector3(0, 0, -60));
        for (int i = 0; i < 8; i++)
        {
            // x runs from -14 (i = 0) to 14 (i = 7) in steps of 4; up doors sit at z 20, and down
            // doors at z -20 turned 180 degrees.
            doors.l_DoorsUp.Add(Door("Up " + i, new Vector3(i * 4 - 14, 0, 20), 0));
            doors.l_DoorsDown.Add(Door("Down " + i, new Vector3(i * 4 - 14, 0, -20), 180));
        }
        // Widths and offsets are paired by index, so room 5 gets width 3 and offset -1.
        int[] widths = { 1, 2, 1, 2, 1, 3 }, offsets = { 0, -1, 0, -1, 0, -1 };
        for (int i = 0; i < widths.Length; i++)
        {
            doors.l_Rooms.Add(new DoorManager_v2.s_Rooms { Room = Make("Room " + i), Width = widths[i], Depth = 1, OffsetStart = offsets[i] });
        }

        var baker = Make("NavigationBaker").AddComponent<NavigationBaker>();
        baker.surfaces = new[] { Make("Floor").AddComponent<NavMeshSurface>() };
        baker.objectsToRotate = new[] { Make("Table", null, new Vector3(6, 0, 0)).transform, Make("Wardrobe", null, new Vector3(-6, 0, 0)).transform };

        var clock = Make("DayNight").AddComponent<DayNight>();
        // DayNight adds speed (1) hours a second, so at 0.1 s a frame the clock goes from 8 to 9
        // in 10 frames.
        clock.hourClock = 8;
        var ghosts = Make("GhostManager").AddComponent<GhostManager>();
        ghosts.Time = clock;
        // The start and end hours are paired by index with the four spawn points and ghosts; ghost
        // 0 gets 6 to 22.
        ghosts.startAt = new float[] { 6, 0, 8, 12 };
        ghosts.endAt = new float[] { 22, 24, 20, 24 };
        Vector3[] spawns = { new Vector3(-10, 0, 10), new Vector3(10, 0, 10), new Vector3(-10, 0, -10), new Vector3(10, 0, -10) };
        ghosts.spawnPosition = spawns.Select((p, i) => Make("Ghost Spawn " + i, null, p).transform).ToArray();
        // One skull, placed 100 units below the floor, is shared by every ghost as its
        // skullPrefab.
        var skull = Make("Skull", null, new Vector3(0, -100, 0)).transform;
        for (int i = 0; i < spawns.Length; i++)
        {
            ghosts.ghost.Add(Ghost("Ghost " + i, skull));
        }

        var wanted = Make("SpecialItemsManager").AddComponent<SpecialItemsManager>();
        // Each row is the prefab name, then the three clue words in the order Program.Wanted
        // compares them.
        string[][] items =
        {
            new[] { "Teddy", "soft", "child", "bed" }, new[] { "Candle", "wax", "flame", "night" },
            new[] { "Ring", "gold", "finger", "wedding" }, new[] { "Book", "pages", "story", "shelf" }, new[] { "Key", "lock", "door", "metal" },
        };
        for (int i = 0; i < items.Length; i++)
        {
            wanted.items.Add(new GhostAI.s_SpecialItem { refPrefabName = items[i][0], Word1 = items[i][1], Word2 = items[i][2], Word3 = items[i][3] });
            // x runs from -4 to 4; z alternates between 6 and 8, from i % 2 * 2.
            Item(items[i][0], new Vector3(i * 2 - 4, 0, 6 + i % 2 * 2));
        }

        Make("PoltergeistManager").AddComponent<PoltergeistManager>();
        for (int i = 0; i < 8; i++)
        {
            // Eight points on a circle of radius 16, one every 45 degrees; i = 2 is at 90 degrees,
            // giving (16, 0, 0).
            var point = Make("SpawnPoint " + i, null, Quaternion.Euler(0, i * 45, 0) * Vector3.forward * 16);
            point.AddComponent<SpawnPoint>();
            // SpawnPoint's collider is a half-unit cube.
            point.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }

    public static void End()
    {
        var text = Ui("Text", null);
        // Program reads the end text from the TMP_Text on the same object as EndSc.
        text.AddComponent<TMP_Text>();
        text.AddComponent<EndSc>();
        Ui("Main Menu Button", null);
    }

    static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default)
    {
        var made = new GameObject(name);
        // The parent is set first, so the localPosition written next is relative to that parent.
        made.transform.parent = parent;
        made.transform.localPosition = localPosition;
        return made;
    }

    static GameObject Ui(string name, GameObject panel, bool active = true, float x = 0)
    {
        // Passing RectTransform makes the engine use it as the object's transform.
        var element = new GameObject(name, typeof(RectTransform));
        element.transform.parent = panel?.transform;
        element.transform.localPosition = new Vector3(x, 0, 0);
        // Deactivating a panel also hides its children through activeInHierarchy, without changing
        // their own activeSelf.
        element.SetActive(active);
        return element;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Avatar(string name)
    {
        var avatar = Make(name);
        avatar.tag = "Player";
        // The Player layer is the one PlayerInteractions leaves out of its raycast, so the ray
        // passes through the avatar.
        avatar.layer = LayerMask.NameToLayer("Player");
        avatar.AddComponent<Collider>().size = new Vector3(0.6f, 2, 0.6f);
        var eye = Make("Camera", avatar.transform);
        // The avatar's child camera is tagged MainCamera.
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        avatar.AddComponent<Blink>();
        return avatar;
    }

    // Child 0 is the panel that swings, child 1 the anchor a room snaps to.
    static DoorsUp Door(string name, Vector3 position, float turn)
    {
        var door = Make(name, null, position);
        door.transform.rotation = Quaternion.Euler(0, turn, 0);
        Make("Panel", door.transform);
        Make("Anchor", door.transform, new Vector3(0, 0, 5));
        var doorsUp = door.AddComponent<DoorsUp>();
        // isUp is true only for doors with no turn.
        doorsUp.isUp = turn == 0;
        return doorsUp;
    }

    static GameObject Ghost(string name, Transform skull)
    {
        var holder = Make(name);
        // The body must be child 0 of the holder, and EmotionPlane and Word 1 to Word 3 are found
        // under it by name.
        var body = Make("Ghost", holder.transform);
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<WanderingAI>();
        body.AddComponent<AudioSource>();
        var trigger = body.AddComponent<Collider>();
        trigger.isTrigger = true;
        // The ghost's trigger is 1.5 by 2 by 1.5 units.
        trigger.size = new Vector3(1.5f, 2, 1.5f);
        Make("EmotionPlane", body.transform).AddComponent<Renderer>();
        Make("Body_Liquid", body.transform).AddComponent<Renderer>();

        var ai = body.AddComponent<GhostAI>();
        ai.psRIP = Make("RIP Particles", body.transform).AddComponent<ParticleSystem>();
        ai.normalColour = new Color(0.4f, 0.8f, 1);
        ai.angerColour = Color.red;
        ai.ripColour = new Color(1, 1, 1);
        ai.interationRotationSpeed = 180;
        ai.normalEmote = new Texture { name = "calm" };
        ai.angerEmote = new Texture { name = "upset" };
        ai.ripEmote = new Texture { name = "at rest" };
        ai.clipScream = Clip("Scream");
        ai.clipWrongItem = Clip("WrongItem");
        ai.clipRIP = Clip("RIP");
        ai.clipTalk = Clip("Talk");
        ai.skullPrefab = skull;
        // The words float at heights 1.3, 1.6 and 1.9.
        var texts = new[] { 1, 2, 3 }.Select(i => Make("Word " + i, body.transform, new Vector3(0, 1 + i * 0.3f, 0)).AddComponent<TextMeshPro>()).ToArray();
        // texts is non-public, so it is set by reflection; the name must match GhostAI's field.
        typeof(GhostAI).GetField("texts", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ai, texts);
        return holder;
    }

    static void Item(string name, Vector3 position)
    {
        var item = Make(name, null, position);
        // Only items on the Interactable layer are taken by PlayerInteractions.
        item.layer = LayerMask.NameToLayer("Interactable");
        item.AddComponent<PickupObject>().refPrefabName = name;
        item.AddComponent<QuantumObjects>();
        // PlayerInteractions switches this Rigidbody's isKinematic on pickup and release.
        item.AddComponent<Rigidbody>();
        item.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        item.AddComponent<Renderer>().size = new Vector3(0.5f, 0.5f, 0.5f);
        item.AddComponent<OVRGrabbable>();
    }
}
