/*
 * Randomly places a fixed list of room objects behind doors on two door rows, then rebuilds
 * navigation and moves the player to the bed. Refresh closes every door and picks one row for the
 * first door, called Kitchen here. It then draws three up-row and three down-row door indices so
 * that no two chosen doors sit next to each other, with neighbours wrapping at the array ends.
 * Every chosen door is queued in DoorsUsed. Rooms[0] takes the first queued door, each later room
 * takes a random remaining one, and each door that gets a room is opened.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorManager : MonoBehaviour
{
    /// <summary>
    /// Upper row of doors; index i counts as adjacent to i-1 and i+1, wrapping at both ends.
    /// </summary>
    public DoorsUp[] availableDoorsUp;
    public DoorsUp[] availableDoorsDown;

    public List<GameObject> Rooms = new List<GameObject>();


    /// <summary>
    /// Indices of availableDoorsUp picked in the current Refresh; the loop stops once it holds
    /// three, counting the Kitchen index when Kitchen sits on this row.
    /// </summary>
    public List<int> DoorsUpinventory;

    public List<int> DoorsDowninventory;

    /// <summary>
    /// Picked doors in order of choice, with the Kitchen door first; room placement takes doors out
    /// of it one at a time.
    /// </summary>
    public List<DoorsUp> DoorsUsed;

    public GameObject SpawnPart;

    public GameObject Player;

    /// <summary>
    /// Bit for layer 13; Start inverts it so that it covers every layer except 13.
    /// </summary>
    int layerMask = 1 << 13;

    WakeUp Bed;

    int Kitchen;

    /// <summary>
    /// Ring neighbours of Kitchen within its row: with 8 doors and Kitchen 7, UpKitchen is 0 and
    /// DownKitchen is 6.
    /// </summary>
    int UpKitchen;
     int DownKitchen;

    bool hasSpawned;

    Collider[] Col;

    void Start()
    {
        layerMask = ~layerMask;

        // Takes the first WakeUp found; an empty result makes the [0] index throw.
        Bed = FindObjectsOfType<WakeUp>()[0];

        Refresh();

    }

    public void Refresh()
    {
        Bed = FindObjectsOfType<WakeUp>()[0];

        // The player is held at SpawnPart while rooms move and the nav mesh is rebuilt, then
        // placed on the bed at the end.
        Player.transform.position = SpawnPart.transform.position;

        DoorsUpinventory = new List<int>();

        DoorsDowninventory = new List<int>();

        DoorsUsed = new List<DoorsUp>();

        // Every door starts closed; only doors that receive a room are opened below.
        for (int i = 0; i < availableDoorsDown.Length; i++)
        {
            availableDoorsDown[i].Close();
        }

        for (int i = 0; i < availableDoorsUp.Length; i++)
        {
            availableDoorsUp[i].Close();
        }

        // Integer Random.Range excludes the upper bound, so this is 0 or 1: 1 puts Kitchen on the
        // up row, 0 on the down row.
        int random = Random.Range(0, 2);
        if (random == 1)
        {
            Kitchen = Random.Range(0, availableDoorsUp.Length);
            UpKitchen = (Kitchen + 1) % availableDoorsUp.Length;
            // Adding Length before subtracting 1 keeps the modulo non-negative, so Kitchen 0 of 8
            // gives DownKitchen 7.
            DownKitchen = (Kitchen + availableDoorsUp.Length - 1) % availableDoorsUp.Length;

            DoorsUpinventory.Add(Kitchen);

            DoorsUsed.Add(availableDoorsUp[Kitchen]);
        }
        else if (random == 0)
        {
            Kitchen = Random.Range(0, availableDoorsDown.Length);
            UpKitchen = (Kitchen + 1) % availableDoorsDown.Length;
            DownKitchen = (Kitchen + availableDoorsDown.Length - 1) % availableDoorsDown.Length;

            DoorsDowninventory.Add(Kitchen);

            DoorsUsed.Add(availableDoorsDown[Kitchen]);
        }

        do
        {
            int UpRandDoor = Random.Range(0, availableDoorsUp.Length);

            // Neighbours wrap: with 8 doors, a pick of 7 has up neighbour 0 and a pick of 0 has
            // down neighbour 7.
            int UpRandUpDoor = 0;
            if (UpRandDoor != availableDoorsUp.Length - 1)
            {
                UpRandUpDoor = UpRandDoor + 1;
            }

            int UpRandDownDoor = availableDoorsUp.Length - 1;
            if (UpRandDoor > 0)
            {
                UpRandDownDoor = UpRandDoor - 1;
            }

            // The three Kitchen slots are blocked only when Kitchen is on this row (random is 1);
            // otherwise this check passes.
            if (random == 0 || ((UpRandDoor != Kitchen && UpRandDoor != UpKitchen && UpRandDoor != DownKitchen) && (UpRandUpDoor != Kitchen && UpRandUpDoor != UpKitchen && UpRandUpDoor != DownKitchen) && (UpRandDownDoor != Kitchen && UpRandDownDoor != UpKitchen && UpRandDownDoor != DownKitchen)))
            {
                // Rejects a pick if its slot or either neighbour is already taken, so accepted
                // doors are never adjacent; a rejected pick just draws again.
                if (!DoorsUpinventory.Contains(UpRandDoor) && !DoorsUpinventory.Contains(UpRandUpDoor) && !DoorsUpinventory.Contains(UpRandDownDoor))
                {
                    DoorsUpinventory.Add(UpRandDoor);

                    DoorsUsed.Add(availableDoorsUp[UpRandDoor]);
                }
            }

        }
        while (DoorsUpinventory.Count < 3);

        do
        {
            int DownRandDoor = Random.Range(0, availableDoorsDown.Length);

            int DownRandUpDoor = 0;
            if (DownRandDoor != availableDoorsDown.Length - 1)
            {
                DownRandUpDoor = DownRandDoor + 1;
            }

            int DownRandDownDoor = availableDoorsDown.Length - 1;
            if (DownRandDoor > 0)
            {
                DownRandDownDoor = DownRandDoor - 1;
            }

            // Mirrors the up-row check, but the Kitchen block applies here only when random is 0.
            if (random == 1 || ((DownRandDoor != Kitchen && DownRandDoor != UpKitchen && DownRandDoor != DownKitchen) && (DownRandUpDoor != Kitchen && DownRandUpDoor != UpKitchen && DownRandUpDoor != DownKitchen) && (DownRandDownDoor != Kitchen && DownRandDownDoor != UpKitchen && DownRandDownDoor != DownKitchen)))
            {
                if (!DoorsDowninventory.Contains(DownRandDoor) && !DoorsDowninventory.Contains(DownRandUpDoor) && !DoorsDowninventory.Contains(DownRandDownDoor))
                {
                    DoorsDowninventory.Add(DownRandDoor);

                    DoorsUsed.Add(availableDoorsDown[DownRandDoor]);
                }

            }

        }
        while (DoorsDowninventory.Count < 3);


        // Rooms[0] always goes behind the Kitchen door, the first entry in DoorsUsed; each other
        // room takes a random remaining door, and removing that door stops it being reused.
        for (int i = 0; i < Rooms.Count; i++)
        {
            if (i == 0)
            {
                // Child 1 of a door is the anchor whose position and rotation the room copies.
                Rooms[i].transform.position = DoorsUsed[0].gameObject.transform.GetChild(1).gameObject.transform.position;

                Rooms[i].transform.rotation = DoorsUsed[0].gameObject.transform.GetChild(1).gameObject.transform.rotation;

                DoorsUsed[0].Open();

                DoorsUsed.Remove(DoorsUsed[0]);
            }
            else
            {
                int RandHallRoom = Random.Range(0, DoorsUsed.Count);

                Rooms[i].transform.position = DoorsUsed[RandHallRoom].gameObject.transform.GetChild(1).gameObject.transform.position;

                Rooms[i].transform.rotation = DoorsUsed[RandHallRoom].gameObject.transform.GetChild(1).gameObject.transform.rotation;

                DoorsUsed[RandHallRoom].Open();

                DoorsUsed.Remove(DoorsUsed[RandHallRoom]);
            }
        }


        // The nav mesh is rebuilt only after every room has moved, and only if a NavigationBaker
        // exists in the scene.
        NavigationBaker navigationBaker = (NavigationBaker)FindObjectOfType(typeof(NavigationBaker));
        if (navigationBaker)
        {
            navigationBaker.BuildNavMeshes();
        }

        Player.transform.position = Bed.transform.position;
        Player.transform.rotation = Bed.transform.localRotation;

    }


}
