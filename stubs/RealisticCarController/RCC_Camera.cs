// Stand-in for the RCC vehicle-physics asset's RCC_Camera (see README): plain; the camera it drives.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Camera currentCameraReference;

    public void ActivateCurrentCamera(bool _activate)
    {
        if (currentCameraReference != null)
        {
            currentCameraReference.enabled = _activate;
        }
    }
}
