using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's eyes. Keeps the objects in sight; when the energy sipped by angry ghosts is gone,
/// the player blinks and every object in sight jumps to a spot out of view.
/// </summary>
public class Blink : MonoBehaviour
{
    public float energy = 10f;

    float fullEnergy;
    List<QuantumObjects> visibleObjects = new List<QuantumObjects>();

    private void Awake()
    {
        fullEnergy = energy;
    }

    public void addVisibleObjects(QuantumObjects quantumObject)
    {
        if (!visibleObjects.Contains(quantumObject))
        {
            visibleObjects.Add(quantumObject);
        }
    }

    public void removeVisibleObjects(QuantumObjects quantumObject)
    {
        visibleObjects.Remove(quantumObject);
    }

    public void SipEnergy(float amount)
    {
        energy -= amount;

        if (energy <= 0)
        {
            for (var i = 0; i < visibleObjects.Count; i++)
            {
                visibleObjects[i].blinkObject(false);
            }
            visibleObjects.Clear();

            energy = fullEnergy;
        }
    }
}
