using UnityEngine;

public class Orbit : MonoBehaviour
{
    public GameObject target;   //if you want to orbit around the origin, just create an empty gameObject at 0,0,0
    public float speed;

    Vector3 axis = Vector3.up;

    void Update()
    {
        transform.RotateAround(target.transform.position, axis, speed * Time.deltaTime);
        // Looking at the camera after the orbit step keeps the object facing the viewer.
        transform.LookAt(Camera.main.transform);
    }
}
