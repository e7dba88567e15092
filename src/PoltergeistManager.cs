/*
 * Gathers every SpawnPoint once at Awake and hands out a random one; when inView is false it keeps
 * drawing until the point's collider bounds fall outside the main camera's frustum.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoltergeistManager : MonoBehaviour
{
    SpawnPoint[] spawnPoints;
    Camera camera;

    public float spawnRange = 20;
    List<SpawnPoint> availableSpawnPoints;

    int layerMask = (1 << 12);

    void Awake()
    {
        //Removing Layer to have a mask to pass the Raycast, but not bounce of the layer
        layerMask = ~layerMask;

        spawnPoints = FindObjectsOfType<SpawnPoint>();

        camera = Camera.main;
    }

    public SpawnPoint GetSpawnPoint(GameObject Object, bool inView = true)
    {
        SpawnPoint spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];

        if (!inView)
        {
            while (I_Can_See(spawnPoint.gameObject))
            {
                spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];
            }
        }

        return spawnPoint;
    }

    bool I_Can_See(GameObject Object)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        // This is a frustum test only, so a point hidden behind a wall but inside the view volume
        // still counts as seen.
        if (GeometryUtility.TestPlanesAABB(planes, Object.GetComponent<Collider>().bounds))
        {
            return true;
        }
        return false;
    }
}
