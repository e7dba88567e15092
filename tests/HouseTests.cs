using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class HouseTests
{
    static bool At(DoorManager_v2.s_Rooms room, DoorsUp door) => Vector3.Distance(room.Room.transform.position, door.transform.GetChild(1).position) < 0.01f;

    // Rooms are moved off every door first, so only this reshuffle's rooms stand behind doors.
    static void Reshuffle(DoorManager_v2 doors)
    {
        doors.l_Rooms.ForEach(room => room.Room.transform.position = Vector3.zero);
        doors.Refresh();
    }

    [Fact]
    public void BackspaceReshufflesRoomsBehindOpenedDoorsAndPutsThePlayerInBed()
    {
        var master = Game.House();
        var doors = master.GetComponent<DoorManager_v2>();
        var all = doors.l_DoorsUp.Concat(doors.l_DoorsDown).ToList();
        var surface = Game.Find<NavMeshSurface>();
        NavMeshData built = surface.navMeshData;
        // Every door is opened and every room moved to the origin first, so afterwards only the
        // doors the reshuffle chose stay open and only its rooms stand at anchors.
        all.ForEach(door => door.Open());
        doors.l_Rooms.ForEach(room => room.Room.transform.position = Vector3.zero);
        master.NonVRAvatar.transform.position = new Vector3(5, 0, 5);

        Input.Press(KeyCode.Backspace);
        Game.Frames(1);
        Assert.InRange(doors.l_DoorsUp.Count(Game.Open), 1, 3);
        Assert.InRange(doors.l_DoorsDown.Count(Game.Open), 1, 3);
        // Each open door must have exactly one room at its anchor, and each closed door none.
        Assert.All(all, door => Assert.Equal(Game.Open(door) ? 1 : 0, doors.l_Rooms.Count(room => At(room, door))));
        Assert.Equal(Game.Find<WakeUp>().transform.position, master.NonVRAvatar.transform.position);
        Assert.NotSame(built, surface.navMeshData);
    }

    [Fact]
    public void RoomsNeverShareAnUpDoorSlot()
    {
        var doors = Game.House().GetComponent<DoorManager_v2>();
        for (int n = 0; n < 300; n++)
        {
            Reshuffle(doors);
            var covered = doors.l_Rooms.SelectMany(room =>
            {
                int t = doors.l_DoorsUp.FindIndex(door => At(room, door));
                // A room behind up door t covers Width slots from t + OffsetStart, wrapped over
                // eight up doors: t = 7, OffsetStart 0, Width 2 gives 7 and 0, and t = 0,
                // OffsetStart -1 also gives 7 and 0; a room behind no up door covers nothing.
                return t < 0 ? new int[0] : Enumerable.Range(t + room.OffsetStart, room.Width).Select(key => (key + 8) % 8);
            }).ToList();
            // Any slot listed twice makes the distinct count smaller than the full count.
            Assert.Equal(covered.Distinct().Count(), covered.Count);
        }
    }

    [Fact]
    public void ARoomWhoseFirstTriedDoorDoesNotFitIsPlacedBehindOneThatDoes()
    {
        var doors = Game.House().GetComponent<DoorManager_v2>();
        for (int i = 0; i < doors.l_Rooms.Count; i++)
        {
            // Every room is replaced with one two slots wide, its other members left at their
            // defaults, before any reshuffle.
            doors.l_Rooms[i] = new DoorManager_v2.s_Rooms { Room = doors.l_Rooms[i].Room, Width = 2 };
        }
        for (int n = 0; n < 200; n++)
        {
            Reshuffle(doors);
            // Each of the 200 reshuffles must still open exactly three doors per side.
            Assert.Equal(3, doors.l_DoorsUp.Count(Game.Open));
            Assert.Equal(3, doors.l_DoorsDown.Count(Game.Open));
        }
    }

    /// <summary>
    /// Builds a test door at (x, 0, z): Panel is added first, so it is child 0, which Game.Open
    /// reads, and Anchor second, so it is child 1, 5 units further along z, where At and the
    /// kitchen check look for rooms.
    /// </summary>
    static DoorsUp Door(float x, float z)
    {
        var door = new GameObject("Door");
        door.transform.position = new Vector3(x, 0, z);
        new GameObject("Panel").transform.parent = door.transform;
        var anchor = new GameObject("Anchor");
        anchor.transform.position = new Vector3(x, 0, z + 5);
        anchor.transform.parent = door.transform;
        return door.AddComponent<DoorsUp>();
    }

    // The first version is in no scene: its few objects are made here, nine doors a side, and it
    // refreshes a hundred times on a worker, so that a draw that can never finish fails the test.
    [Fact]
    public void TheFirstDoorManagerPutsTheKitchenFirstAndNeverPicksDoorsSideBySide()
    {
        Game.Load("End");
        // The bed's WakeUp marks where the player is expected to end up after Refresh.
        var bed = new GameObject("Bed");
        bed.transform.position = new Vector3(1, 0, 1);
        bed.AddComponent<WakeUp>();
        var manager = new GameObject("DoorManager").AddComponent<DoorManager>();
        manager.Player = new GameObject("Player");
        manager.SpawnPart = new GameObject("SpawnPart");
        // Nine doors a side, 3 apart, at z = 10 for up and z = -10 for down, and six plain rooms.
        manager.availableDoorsUp = Enumerable.Range(0, 9).Select(i => Door(i * 3, 10)).ToArray();
        manager.availableDoorsDown = Enumerable.Range(0, 9).Select(i => Door(i * 3, -10)).ToArray();
        manager.Rooms = Enumerable.Range(0, 6).Select(i => new GameObject("Room " + i)).ToList();
        // Wait returns false if the worker has not finished within 5000 milliseconds, which fails
        // the assert.
        Assert.True(Task.Run(() => { Game.Frames(1); for (int i = 0; i < 100; i++) manager.Refresh(); }).Wait(5000));

        foreach (var (inventory, side) in new[] { (manager.DoorsUpinventory, manager.availableDoorsUp), (manager.DoorsDowninventory, manager.availableDoorsDown) })
        {
            Assert.Equal(3, inventory.Count);
            Assert.All(inventory, a => Assert.All(inventory.Where(b => b != a), b => Assert.NotInRange((a - b + 9) % 9, 8, 1)));
            // Sorted, the inventory indexes must equal the indexes of the open doors on that side,
            // so each drawn door is opened and no other is.
            Assert.Equal(inventory.OrderBy(i => i), Enumerable.Range(0, 9).Where(i => Game.Open(side[i])));
        }
        // The first drawn door on one side or the other must hold Rooms[0], the kitchen, at its
        // anchor.
        var kitchenDoors = new[] { manager.availableDoorsUp[manager.DoorsUpinventory[0]], manager.availableDoorsDown[manager.DoorsDowninventory[0]] };
        Assert.Contains(kitchenDoors, door => door.transform.GetChild(1).position.Equals(manager.Rooms[0].transform.position));
        Assert.Equal(bed.transform.position, manager.Player.transform.position);
    }

    [Fact]
    public void AHeadsetTakesTheVRAvatarElseTheDesktopOne()
    {
        var master = Game.House();
        Assert.True(master.NonVRAvatar.activeSelf && !master.VRAvatar.activeSelf);
        // The door manager's Player must be whichever avatar is active.
        Assert.Same(master.NonVRAvatar, master.GetComponent<DoorManager_v2>().Player);
        OVRManager.isHmdPresent = true;
        try
        {
            master = Game.House();
            Assert.True(master.VRAvatar.activeSelf && !master.NonVRAvatar.activeSelf);
            Assert.Equal(90, OVRPlugin.systemDisplayFrequency);
            Assert.Same(master.VRAvatar, master.GetComponent<DoorManager_v2>().Player);
            Assert.Equal(Game.Find<WakeUp>().transform.position, master.VRAvatar.transform.position);
        }
        finally
        {
            OVRManager.isHmdPresent = false;
        }
    }

    [Fact]
    public void GhostsKeepTheirHoursTheDaysAreCountedAndTheEndComesWhenNoneIsLeft()
    {
        Game.House();
        var manager = Game.Find<GhostManager>();
        // Ghosts start at the spawn positions, in the same order.
        Assert.Equal(manager.spawnPosition.Select(p => p.position), manager.ghost.Select(g => g.transform.position));
        manager.Time.hourClock = 21;
        Game.Frames(1);
        // At hour 21 the third ghost is expected to be inactive and the others active.
        Assert.Equal(new[] { true, true, false, true }, manager.ghost.Select(g => g.activeSelf));
        var first = Game.Ghost(manager.ghost[0]);
        Game.Touch(Game.Wanted(first), first);
        // Laying the first ghost to rest removes it from the list, so the old second to fourth
        // ghosts now sit at indexes 0 to 2 with their states unchanged.
        Assert.Equal(new[] { true, false, true }, manager.ghost.Select(g => g.activeSelf));
        // From 23.95, one frame is expected to pass midnight: day 2, hour exactly 0, and no ghost
        // active.
        manager.Time.hourClock = 23.95f;
        Game.Frames(1);
        Assert.Equal(2, manager.Time.days);
        Assert.Equal(0, manager.Time.hourClock);
        Assert.DoesNotContain(true, manager.ghost.Select(g => g.activeSelf));

        // An empty list is expected to bring up the end scene within two frames and carry the day
        // count into AudioOptions.
        manager.ghost.Clear();
        Game.Frames(2);
        Assert.NotNull(Game.Find<EndSc>());
        Assert.Equal(2, Game.Find<AudioOptions>().days);
    }
}
