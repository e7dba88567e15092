// The start: loads MainMenu on the engine stand-in and plays the game once through with the input
// a player gives, printing a line a step with what the game's own objects show.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float FrameTime = 0.1f;
    static bool quit;

    public static void Main()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
        // Loading a level only queues its name; the scene's objects are built at the start of the
        // next Engine.Step, so the menu can be found only after one frame.
        Application.LoadLevel("MainMenu");
        Frames(1);

        var menu = Object.FindObjectOfType<MainMenuManager>();
        // Object lookups only see components on objects that are active in the hierarchy, so
        // panels must be shown before anything under them can be found.
        menu.OnOptions();
        Say("Options", Panel(menu) + "; volumes " + string.Join(", ", new[] { menu.MusicValue, menu.ScreamValue, menu.FootstepValue, menu.FXValue }.Select(s => s.name + " " + s.GetComponent<Slider>().value)));
        menu.MusicValue.GetComponent<Slider>().value = 0.5f;
        menu.setMusic();
        // Reads the static field that AudioOptions' setter writes, so the line shows whether the
        // slider value reached the stored volume.
        Say("Music slider to 0.5", "stored music volume " + AudioOptions.maxMusicVolume);
        menu.OnCredits();
        Say("Credits", Panel(menu));
        menu.OnHowTo();
        Say("How to", Panel(menu));
        menu.OnMain();
        Say("Back", Panel(menu));
        menu.OnPlay();
        // A scene queued by the menu is built at the start of the next step, and its scripts get
        // Awake, Start and Update in that same step.
        Frames(2);

        var master = Object.FindObjectOfType<Master>();
        Say("Play", Rooms(master.GetComponent<DoorManager_v2>()) + "; music " + Music(master));
        // A pressed key counts for the next step only, because Engine.Step clears the pressed set
        // at its end.
        Input.Press(KeyCode.Backspace);
        Frames(1);
        Say("Backspace", Rooms(master.GetComponent<DoorManager_v2>()));

        var ghosts = Object.FindObjectOfType<GhostManager>();
        GhostAI first = Ghost(ghosts.ghost[0]);
        // Any pickup other than the one the ghost's words point to; this compares object
        // references.
        PickupObject wrong = Object.FindObjectsOfType<PickupObject>().First(item => item != Wanted(first));
        // Carrying ends once the ghost's emote texture is the one Scenes.Ghost names upset.
        Carry(master.NonVRAvatar, wrong, first, () => Emote(first) == "upset");
        Say("Wrong item to ghost", Words(first) + ": " + Emote(first));
        // E while holding makes PlayerInteractions let the item go.
        Input.Press(KeyCode.E);
        Frames(1);

        // Each pass serves ghosts.ghost[0], and the loop only ends once the list is empty, so each
        // served holder has to leave the list.
        while (ghosts.ghost.Count > 0)
        {
            var holder = ghosts.ghost[0];
            GhostAI ghost = Ghost(holder);
            Carry(master.NonVRAvatar, Wanted(ghost), ghost, () => !ghosts.ghost.Contains(holder));
            Say("Wanted item to ghost", Words(ghost) + ": " + Emote(ghost) + "; music " + Music(master));
            Input.Press(KeyCode.E);
            // 45 frames is 4.5 seconds of game time at 0.1 s a frame; after the last ghost only 2
            // frames are stepped.
            Frames(ghosts.ghost.Count > 0 ? 45 : 2);
        }

        var end = Object.FindObjectOfType<EndSc>();
        Say("End", end.GetComponent<TMP_Text>().text);
        end.MainMenu();
        Frames(1);
        // The scene load destroyed the old menu, so it must be looked up again.
        menu = Object.FindObjectOfType<MainMenuManager>();
        Say("Main menu button", Panel(menu));
        menu.Onquit();
        Say("Quit", quit ? "the game ends" : "still running");
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    static void Say(string step, string shows)
    {
        // The step name is left-aligned in 22 characters so the shown text lines up.
        Console.WriteLine($"{step,-22} {shows}");
    }

    static string Panel(MainMenuManager menu)
    {
        // Lists the names of the active panels among the four, always in the order Main, Options,
        // Credits, HowTo.
        var shown = new[] { menu.Main, menu.Options, menu.Credits, menu.HowTo }.Where(panel => panel.activeSelf).Select(panel => panel.name);
        return "panel " + string.Join(", ", shown) + (menu.back.activeSelf ? " with back button" : "");
    }

    static string Rooms(DoorManager_v2 doors)
    {
        // A door counts as open when its child 0 (the swinging panel) has turned more than 1
        // degree from its rest rotation.
        var open = doors.l_DoorsUp.Concat(doors.l_DoorsDown).Where(door => Quaternion.Angle(door.transform.GetChild(0).localRotation, Quaternion.identity) > 1);
        // The room printed is the one whose transform sits within 0.01 units of the door's child 1
        // (its anchor).
        return "open doors " + string.Join(", ", open.Select(door => door.name + " (" + doors.l_Rooms.Find(room => Vector3.Distance(door.transform.GetChild(1).position, room.Room.transform.position) < 0.01f).Room?.name + ")"));
    }

    static string Music(Master master)
    {
        // Only sources on the Master object count, which are the two that CrossFadeAudioSource
        // adds to itself; ghost sources are left out.
        var playing = Object.FindObjectsOfType<AudioSource>().Where(source => source.gameObject == master.gameObject && source.isPlaying);
        // F2 prints two decimals, so a volume of 0.5 shows as 0.50.
        return string.Join(", ", playing.Select(source => $"{source.clip.name} at volume {source.volume:F2}"));
    }

    static GhostAI Ghost(GameObject holder)
    {
        // Child 0 of a holder is the body that Scenes.Ghost gives the GhostAI.
        return holder.transform.GetChild(0).GetComponent<GhostAI>();
    }

    static string[] Clues(GhostAI ghost)
    {
        // The three TextMeshPro children are read in order Word 1, Word 2, Word 3.
        return new[] { 1, 2, 3 }.Select(i => ghost.transform.Find("Word " + i).GetComponent<TextMeshPro>().text).ToArray();
    }

    static string Words(GhostAI ghost)
    {
        // For example: Ghost 0 "soft child bed".
        return ghost.transform.parent.name + " \"" + string.Join(" ", Clues(ghost)) + "\"";
    }

    static string Emote(GhostAI ghost)
    {
        return ghost.transform.Find("EmotionPlane").GetComponent<Renderer>().materials[0].GetTexture("_BaseMap").name;
    }

    // The player reads the ghost's three words and knows the item they tell of.
    static PickupObject Wanted(GhostAI ghost)
    {
        // The clue order must match Word1 to Word3 exactly; First throws when no item matches.
        string[] clues = Clues(ghost);
        var item = Object.FindObjectOfType<SpecialItemsManager>().items.First(entry => clues.SequenceEqual(new[] { entry.Word1, entry.Word2, entry.Word3 }));
        // The pickup is matched by refPrefabName, which Scenes.Item sets to the item's name.
        return Object.FindObjectsOfType<PickupObject>().First(pickup => pickup.refPrefabName == item.refPrefabName);
    }

    // Walks to the item and takes it with E; when the ray met something else first, turns, drops
    // what it holds, walks off and tries again. Then carries it to the ghost, stepping back and
    // coming again until done.
    static void Carry(GameObject player, PickupObject item, GhostAI ghost, Func<bool> done)
    {
        while (!item.pickedUp)
        {
            // The target is never done, so this walks up to 500 steps until within 1.5 units of
            // the item.
            Walk(player, () => item.transform.position, 1.5f, () => false);
            Input.Press(KeyCode.E);
            // Five frames (0.5 s) pass before checking whether the pickup took hold.
            Frames(5);
            if (!item.pickedUp)
            {
                // The retreat point is 4 units behind the current facing, taken before turning
                // around.
                Vector3 away = player.transform.position - player.transform.forward * 4;
                player.transform.rotation = Quaternion.LookRotation(-player.transform.forward);
                // If the ray grabbed some other item, E drops it first, since PlayerInteractions
                // releases on E while holding.
                if (Object.FindObjectsOfType<PickupObject>().Any(other => other.pickedUp))
                {
                    Input.Press(KeyCode.E);
                }
                Walk(player, () => away, 0.2f, () => false);
            }
        }
        Say("E", "holding " + item.name);
        while (!done())
        {
            // One frame per pass lets done change even while the ghost is inactive.
            Frames(1);
            if (ghost.gameObject.activeInHierarchy)
            {
                Walk(player, () => ghost.transform.position, 0.2f, done);
                // Backing off 3 units lets the next pass come at the ghost afresh.
                Vector3 back = player.transform.position - player.transform.forward * 3;
                Walk(player, () => back, 0.2f, done);
            }
        }
    }

    static void Walk(GameObject player, Func<Vector3> target, float stop, Func<bool> done)
    {
        // At most 500 steps, or 50 seconds of game time, and it stops early once done is true.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Vector3 way = target() - player.transform.position;
            // Only the horizontal distance counts, and the facing stays upright.
            way.y = 0;
            if (way.magnitude < stop)
            {
                break;
            }
            player.transform.rotation = Quaternion.LookRotation(way);
            // Moves at most 4 units a second (0.4 a frame) and never overshoots; 0.25 units away
            // moves exactly 0.25.
            player.transform.position += way.normalized * Math.Min(4 * FrameTime, way.magnitude);
            Frames(1);
        }
    }
}
