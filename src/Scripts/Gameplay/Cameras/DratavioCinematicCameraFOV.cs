using UnityEngine;

public class DratavioCinematicCameraFOV : MonoBehaviour 
{
    public DratavioCinematicCameraBehaviour cinematicCamera;
    public float FOV = 30;

    // Update is called once per frame
    void Update ()
    {
        // Written every frame, so edits to FOV take effect live.
        cinematicCamera.targetFOV = FOV;
    }
}
