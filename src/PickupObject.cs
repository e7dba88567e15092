/*
 * Makes an object pickable: Awake appends an outline material to its renderer, PickUp waits
 * waitOnPickup real-time seconds before turning collisions between layer 0 and Picked-up back on
 * and flagging it picked up, and while held a hit harder than breakForce makes PlayerInteractions
 * break the hold. GhostAI reads refPrefabName to tell the right item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickupObject : MonoBehaviour
{
    public float waitOnPickup = 0.2f;
    public float breakForce = 35f;
    private Material targetMat = null;
    public string refPrefabName;
    private Renderer renderer = null;
    [HideInInspector]
    public bool pickedUp = false;
    [HideInInspector]
    public PlayerInteractions playerInteractions;

    private void Awake()
    {
        // If the outline material is missing from Resources the renderer keeps its materials
        // unchanged.
        targetMat = Resources.Load("Material/Outline", typeof(Material)) as Material;

        renderer = GetComponent<Renderer>();

        Material[] materials = renderer.materials;

        if (targetMat != null)
        {
            materials = AddtoArray(materials, targetMat);
            renderer.materials = materials;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (pickedUp)
        {
            if (collision.relativeVelocity.magnitude > breakForce)
            {
                playerInteractions.BreakConnection();
            }
        }
    }

    public IEnumerator PickUp()
    {
        yield return new WaitForSecondsRealtime(waitOnPickup);

        int pickedUpLayer = LayerMask.NameToLayer("Picked-up");
        Physics.IgnoreLayerCollision(0, pickedUpLayer, false);
        this.pickedUp = true;
    }

    T[] AddtoArray<T>(T[] Org, T New_Value)
    {
        var t = new T[Org.Length + 1];

        Org.CopyTo(t, 0);
        t[Org.Length] = New_Value;

        return t;
    }
}
