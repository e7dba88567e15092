/*
 * Swings a door by setting the local rotation of its first child: 0° when closed, 90° about Y when
 * open.
 */
using UnityEngine;

public class DoorsDown : MonoBehaviour
{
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
