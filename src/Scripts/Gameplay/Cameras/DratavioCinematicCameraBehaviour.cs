/*
 * While enableAnimation is set, each Update turns this object toward the target's yaw plus 180
 * degrees and places it 10 units back from the target along its own facing. Awake creates a
 * "Pivot" child when none is assigned. EnableCinematicCamera sets the flag and the Animator's
 * "play" bool together.
 */
using UnityEngine;

public class DratavioCinematicCameraBehaviour : MonoBehaviour 
{
    public Transform target;
    public GameObject pivot;
    public bool enableAnimation = false;
    public float targetFOV = 60.0f;

    Vector3 targetPosition = new Vector3();   
    public Animator animationMachine;

    void Awake()
    {
        if (!pivot)
        {
            // The created pivot sits at this object's origin with no local rotation.
            pivot = new GameObject("Pivot");
            pivot.transform.SetParent(transform, false);
            pivot.transform.localPosition = Vector3.zero;
            pivot.transform.localRotation = Quaternion.identity;
        }
    }

    void Update()
    {

        if (enableAnimation)
        {
            UpdateBehaviour();
        }
    }

    public void EnableCinematicCamera(bool enable)
    {
        enableAnimation = enable;
        animationMachine.SetBool("play",enable);
    }

    void UpdateBehaviour()
    {
        if (!target)
        {
            return;
        }

        // Only yaw moves, since own pitch and roll are kept, and a factor of deltaTime times 3
        // eases the turn rather than snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, target.transform.eulerAngles.y + 180.0f, transform.eulerAngles.z), Time.deltaTime * 3.0f);

        targetPosition = target.position;
        // Subtracting 10 units of forward leaves the target 10 units straight ahead.
        targetPosition -= transform.rotation * Vector3.forward * 10.0f;
        transform.position = targetPosition;
    }
}
