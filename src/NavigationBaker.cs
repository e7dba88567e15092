/*
 * Turns each listed object to a random yaw, then rebuilds every NavMeshSurface so the new layout
 * is baked; the order matters, as baking first would capture the old rotations.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavigationBaker : MonoBehaviour
{
    public NavMeshSurface[] surfaces;
    public Transform[] objectsToRotate;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void BuildNavMeshes()
    {
        for (var i = 0; i < objectsToRotate.Length; i++)
        {
            objectsToRotate[i].localRotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
        }

        for (var i = 0; i < surfaces.Length; i++)
        {
            surfaces[i].BuildNavMesh();
        }
    }
}
