using UnityEngine;

/// <summary>
/// A spot a jumping object can land on. PoltergeistManager tests its Collider against the camera.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
}
