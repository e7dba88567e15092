/*
 * Opens and closes a door by setting its first child's local rotation to 90° or 0° about Y.
 */
using UnityEngine;

public class DoorsUp : MonoBehaviour
{
    public bool isUp;
    
    public void Close()
    {
        transform.GetChild(0).gameObject.transform.localRotation = CloseRot;
    }

    public void Open()
    {
        transform.GetChild(0).gameObject.transform.localRotation = OpenRot;
    }

    Quaternion CloseRot = Quaternion.Euler(0f, 0f, 0f);
    Quaternion OpenRot = Quaternion.Euler(0f, 90f, 0f);
}
