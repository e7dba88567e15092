using UnityEngine;

/// <summary>
/// The bed the player wakes in. The door managers put the player at its transform after a reshuffle.
/// </summary>
public class WakeUp : MonoBehaviour
{
}
