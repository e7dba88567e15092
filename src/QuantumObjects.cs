/*
 * Moves an object to a new spot once the player stops looking at it. Each frame it decides whether
 * the main camera sees the object, through renderer visibility, an angle check and a linecast that
 * must first hit the Interactable layer, and registers the object with Blink while seen. When
 * sight is lost after being seen, and the object is not a held pickup, blinkObject teleports it to
 * a spawn point from PoltergeistManager and unregisters it; Master.Debug turns teleporting off.
 */
using UnityEngine;

public class QuantumObjects : MonoBehaviour
{
    private Renderer m_Renderer = null;
    PoltergeistManager manager;
    bool inSight = false;
    /// <summary>
    /// Start inverts this, so the linecast skips layers 9 and 12.
    /// </summary>
    int layerMask = (1 << 12) | (1 << 9);
    Blink blinkManager;
    PickupObject pickup;
    RaycastHit hit;
    Rigidbody rigidbody;
    Collider collider;

    // Start is called before the first frame update
    void Start()
    {
        //Removing Layer to have a mask to pass the Raycast, but not bounce of the layer
        layerMask = ~layerMask;

        m_Renderer = GetComponent<Renderer>();
        pickup = GetComponent<PickupObject>();

        manager = FindObjectOfType<PoltergeistManager>();
        blinkManager = FindObjectOfType<Blink>();

        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Renderer.isVisible)
        {
            Vector3 cameraPosition = Camera.main.transform.position;
            Vector3 objectPosition = collider.bounds.center;

            // The angle to the object is compared with the full fieldOfView, so with a 60 degree
            // view anything up to 60 degrees off the camera's forward passes.
            if (Vector3.Angle(-(cameraPosition - objectPosition).normalized, Camera.main.transform.forward) < Camera.main.fieldOfView)
            {
                if (Physics.Linecast(cameraPosition, objectPosition, out hit, layerMask))
                {
                    if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Interactable"))
                    {
                        // Only an object that is not a held pickup is moved here; a held one keeps
                        // inSight set.
                        if (inSight && ((pickup && !pickup.pickedUp) || !pickup))
                        {
                            blinkObject();

                            blinkManager.removeVisibleObjects(this);
                            inSight = false;
                        }
                    }
                    else
                    {
                        inSight = true;
                        blinkManager.addVisibleObjects(this);
                    }
                }
            }
            else
            {
                if (inSight)
                {
                    if ((pickup && !pickup.pickedUp) || !pickup)
                    {
                        blinkObject();
                    }
                }
                inSight = false;
                blinkManager.removeVisibleObjects(this);
            }
        }
        else
        {
            if (inSight)
            {
                if ((pickup && !pickup.pickedUp) || !pickup)
                {
                    blinkObject();

                    blinkManager.removeVisibleObjects(this);
                    inSight = false;
                }
            }
        }
    }

    public void blinkObject(bool inView = true)
    {
        if(!Master.Debug)
        {
            SpawnPoint spawn = manager.GetSpawnPoint(gameObject, inView);

            // A grabbed object is given the new pose through GrabEndDisapear; otherwise its
            // velocity is zeroed before it is moved, so it does not carry motion to the spawn
            // point.
            rigidbody.isKinematic = false;
            if (gameObject.GetComponent<OVRGrabbable>().isGrabbed)
            {
                Vector3 newPos = spawn.transform.position;
                Quaternion newRot = spawn.transform.rotation;

                gameObject.GetComponent<OVRGrabbable>().GrabEndDisapear(newPos, newRot);
            }
            else
            {
                rigidbody.velocity = Vector3.zero;

                transform.position = spawn.transform.position;
            }
            inSight = false;
        }
    }

    bool I_Can_See(GameObject Object)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        if (GeometryUtility.TestPlanesAABB(planes, GetComponent<Collider>().bounds))
        {
            return true;
        }
        return false;
    }

    
}
