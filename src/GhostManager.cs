/*
 * Keeps the ghosts and, at matching indices, the hours each may appear; Start parents each ghost
 * under its spawn point, Update shows a ghost only while DayNight's hourClock is strictly between
 * its start and end, and an empty list ends the game by copying the day count to AudioOptions and
 * loading the End scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostManager : MonoBehaviour
{

    public float[] startAt;
    public float[] endAt;
    public Transform[] spawnPosition;

    public List<GameObject> ghost = new List<GameObject>();    

    public DayNight Time;

    // Start is called before the first frame update
    void Start()
    {
        for (var i = 0; i < ghost.Count; i++)
        {
            ghost[i].transform.position = spawnPosition[i].transform.position;
            ghost[i].transform.parent = spawnPosition[i].transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ghost.Count == 0)
        {
            var manager = FindObjectOfType<AudioOptions>();

            manager.days = Time.days;

            Application.LoadLevel("End");
        }

        for (var i = 0; i < ghost.Count; i++)
        {
            // A window such as 22 to 2 never passes both tests.
            if (Time.hourClock > startAt[i] && Time.hourClock < endAt[i])
                ghost[i].SetActive(true);
            else
                ghost[i].SetActive(false);
        }
        
    }

    public void SpawnGhost(GameObject ghost)
    {
        ghost.transform.position = spawnPosition[Random.Range(0, spawnPosition.Length)].transform.position;
    }
}
