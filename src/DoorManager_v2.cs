/*
 * Places rooms of varying width behind randomly chosen doors: up to three on the down row, then up
 * to three on the up row, never reusing a room. A room covers Width door slots starting
 * OffsetStart slots from its door. A door is usable only when every slot the room covers is still
 * free, and those slots are then marked taken. Down-row slots form two separate groups, 0–3 and
 * 4–7, and slots outside the door's group are ignored, while up-row slots wrap round as a ring.
 * Refresh runs at Start and whenever Backspace is pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorManager_v2 : MonoBehaviour
{
    [System.Serializable]
    public struct s_Rooms
    {
        /// <summary>
        /// Width and OffsetStart decide which door slots this room covers around its door.
        /// </summary>
        public GameObject Room;
        public int Width;
        public int Depth;
        public int OffsetStart;
    }
    public List<s_Rooms> l_Rooms = new List<s_Rooms>();
    public List<DoorsUp> l_DoorsUp = new List<DoorsUp>();
    public List<DoorsUp> l_DoorsDown = new List<DoorsUp>();
   
    WakeUp Bed;
    public GameObject Player;
    public GameObject SpawnPart;

    private void Start()
    {
        // The player is looked up by tag here, overriding any value set in the Inspector.
        Player = GameObject.FindWithTag("Player");
        Bed = FindObjectsOfType<WakeUp>()[0];
        Refresh();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Refresh();
        }
    }
    public void Refresh()
    {
        // The player waits at SpawnPart during placement and is moved to the bed at the end.
        Player.transform.position = SpawnPart.transform.position;

        // Pool of room indices not yet placed; a room leaves it only once placed, so a room that
        // failed to fit can be drawn again.
        List<int> l_DoorRoomsTemp = new List<int>();
        for (int i = 0; i < l_Rooms.Count; i++)
        {
            l_DoorRoomsTemp.Add(i);
        }


        // Free down-row slots; closing every door here resets the row before placement.
        List<int> l_DoorDownTemp = new List<int>();
        for (int i = 0; i < l_DoorsDown.Count; i++)
        {
            l_DoorsDown[i].Close();
            l_DoorDownTemp.Add(i);
        }

        int num_Doors = 0;
        // At most six room draws, stopping early once three rooms are placed.
        for (int i = 0; i < 6; i++)
        {
            var random = l_DoorRoomsTemp[Random.Range(0, l_DoorRoomsTemp.Count)];
            s_Rooms cur = l_Rooms[random];
            // Candidate doors for this room only, copied so that failed tries can be dropped
            // without touching the shared free-slot list.
            List<int> l_Down = new List<int>(l_DoorDownTemp);
            bool doorFits = true;
            int t = 0;
            // Tries candidate doors at random until one has all covered slots free, or none are
            // left; doorFits stays false if none fits.
            do
            {
                doorFits = true;
                int rand = Random.Range(0, l_Down.Count);
               
                t = l_Down[rand];
               
                for (int j = 0; j < cur.Width; j++)
                {
                    int key = t + j + cur.OffsetStart;
                    // Example: t 2, Width 3, OffsetStart -1 checks slots 1, 2 and 3; t 5,
                    // OffsetStart -2 gives 3, 4 and 5, and slot 3 is skipped because it lies in
                    // the other group.
                    if (t <= 3)
                    {
                        if (key >= 0 && key <= 3)
                        {
                            if (!l_DoorDownTemp.Contains(key)){
                                doorFits = false;
                            }
                        }
                    }
                    else
                    {
                        if (key >= 4 && key <= 7)
                        {
                            if (!l_DoorDownTemp.Contains(key))
                            {

                                doorFits = false;
                            }
                        }
                    }
                }
                l_Down.Remove(t);
            } while (!doorFits && l_Down.Count > 0);

            if (doorFits)
            {

                num_Doors += 1;
                // The room copies the position and rotation of the door's child 1.
                cur.Room.transform.position = l_DoorsDown[t].gameObject.transform.GetChild(1).gameObject.transform.position; 
                cur.Room.transform.rotation = l_DoorsDown[t].gameObject.transform.GetChild(1).gameObject.transform.rotation;

                l_DoorsDown[t].Open();

                // Removes the room index by value, taking this room out of the pool for both rows.
                l_DoorRoomsTemp.Remove(random);
                // Marks the same slots the check above tested, within the same group limits.
                for (int j = 0; j < cur.Width; j++)
                {
                    int key = t + j + cur.OffsetStart;
                    if (t <= 3)
                    {
                        if (key >= 0 && key <= 3)
                        {
                            l_DoorDownTemp.Remove(key);
                        }
                    }
                    else
                    {
                        if (key >= 4 && key <= 7)
                        {
                            l_DoorDownTemp.Remove(key);
                        }
                    }
                }

            }
            if (num_Doors == 3)
            {
                break;
            }
        }

        List<int> l_DoorUpTemp = new List<int>();
        for (int i = 0; i < l_DoorsUp.Count; i++)
        {
            l_DoorsUp[i].Close();
            l_DoorUpTemp.Add(i);
        }

        num_Doors = 0;
        // Uses <=, so the up row gets up to seven draws, still stopping at three placed rooms.
        for (int i = 0; i <= 6; i++)
        {
            var random = l_DoorRoomsTemp[Random.Range(0, l_DoorRoomsTemp.Count)];
            s_Rooms cur = l_Rooms[random];
            List<int> l_Up = new List<int>(l_DoorUpTemp);

            bool doorFits = true;
            int t = 0;
            do
            {
                doorFits = true;
                int rand = Random.Range(0, l_Up.Count);

                t = l_Up[rand];

                for (int j = 0; j < cur.Width; j++)
                {
                    // Wraps keys into range: with 8 doors, t 0 and OffsetStart -1 give key -1,
                    // which becomes 7, and key 8 becomes 0.
                    int key = t + j + cur.OffsetStart;
                    if (key < 0)
                    {
                        key = l_DoorsUp.Count - Mathf.Abs(key);
                    }
                    else if (key >= l_DoorsUp.Count)
                    {
                        key -= l_DoorsUp.Count;
                    }
                    if (!l_DoorUpTemp.Contains(key))
                    {
                        doorFits = false;
                    }
                }
                l_Up.Remove(t);
            } while (!doorFits && l_Up.Count > 0);

            if (doorFits)
            {
                num_Doors += 1;
                cur.Room.transform.position = l_DoorsUp[t].gameObject.transform.GetChild(1).gameObject.transform.position;
                cur.Room.transform.rotation = l_DoorsUp[t].gameObject.transform.GetChild(1).gameObject.transform.rotation;

                l_DoorsUp[t].Open();

                l_DoorRoomsTemp.Remove(random);
                for (int j = 0; j < cur.Width; j++)
                {
                    int key = t + j + cur.OffsetStart;
                    // Removal wraps the key round the ring as the check above does.
                    l_DoorUpTemp.Remove((key + l_DoorsUp.Count) % l_DoorsUp.Count);
                }
            }
            if (num_Doors == 3)
            {
                break;
            }
        }

        // Rebuilds navigation after both rows are placed, if a NavigationBaker is in the scene.
        NavigationBaker navigationBaker = (NavigationBaker)FindObjectOfType(typeof(NavigationBaker));
        if (navigationBaker)
        {
            navigationBaker.BuildNavMeshes();
        }

        Player.transform.position = Bed.transform.position;
        Player.transform.rotation = Bed.transform.localRotation;

    }
}
