using UnityEngine;

/// <summary>
/// The desktop player's hands. E picks up the item in reach in front of the camera and holds it
/// there; E again, or a hard knock, lets it go.
/// </summary>
public class PlayerInteractions : MonoBehaviour
{
    public float reach = 3f;
    float holdDistance = 1f;

    PickupObject held;

    void Update()
    {
        Transform cameraTransform = Camera.main.transform;

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (held)
            {
                BreakConnection();
            }
            else
            {
                RaycastHit hit;
                int layerMask = ~(1 << LayerMask.NameToLayer("Player"));
                if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out hit, reach, layerMask))
                {
                    PickupObject item = hit.transform.GetComponent<PickupObject>();
                    if (item && hit.transform.gameObject.layer == LayerMask.NameToLayer("Interactable"))
                    {
                        held = item;
                        held.playerInteractions = this;

                        // Collisions with the Picked-up layer stay off until PickUp turns them back on.
                        int pickedUpLayer = LayerMask.NameToLayer("Picked-up");
                        held.gameObject.layer = pickedUpLayer;
                        Physics.IgnoreLayerCollision(0, pickedUpLayer, true);
                        held.GetComponent<Rigidbody>().isKinematic = true;
                        held.StartCoroutine(held.PickUp());
                    }
                }
            }
        }

        if (held)
        {
            held.transform.position = cameraTransform.position + cameraTransform.forward * holdDistance;
        }
    }

    public void BreakConnection()
    {
        held.gameObject.layer = LayerMask.NameToLayer("Interactable");
        held.pickedUp = false;
        held.GetComponent<Rigidbody>().isKinematic = false;
        held = null;
    }
}
