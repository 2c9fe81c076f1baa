/*
 * Touch-driven orbit camera around demoObject, which acts only after EnableOrbitCamera(true). A
 * one-finger drag sets yaw and pitch offsets, a two-finger pinch changes the distance, and with no
 * touch the offsets decay, which gives the orbit inertia. The offsets build up target angles that
 * the actual angles follow through Lerp. Pitch and distance are clamped. The camera sits at the
 * rotation applied to (0, 0, -distance), offset by the target's position, so it always faces the
 * target.
 */
using UnityEngine;

public class DRATAVIO_OrbitCamera : MonoBehaviour
{

    public Transform demoObject;

    [Header("Orbit Parameters")]
    public float minOrbitY = -20.0f;
    public float maxOrbitY = 80.0f;
    public float orbitXSpeed = 10.0f;
    public float orbitYSpeed = 10.0f;
    public float OrbitXDeceleration = 1.0f;
    public float OrbitYDeceleration = 1.0f;

    [Header("Zoom Parameters")]
    public float minPossZ = 2.0f;
    public float maxPossZ = 7.0f;
    public float possZSmoother = 100.0f;
    public float TPSDistance = 06.0f;

    private float orbitX;
    private float orbitY;
    private float smoothedOrbitX;
    private float smoothedOrbitY;
    private float OrbitXOffset;
    private float OrbitYOffset;
    private Vector3 orbitPosition;
    private Quaternion orbitRotation;
    private float possZ;
    private float smoothedPossZ;
    private bool zooming;
    private float previousTouchDistance;
    private float currentTouchDistance;
    private float touchDistanceOffset;

    private bool enableOrbit;
    void Start()
    {
        // Both the current and the target distance start at TPSDistance; the range clamp is
        // applied only later, in ORBIT.
        possZ = smoothedPossZ = TPSDistance;
    }


    void Update()
    {
        if (enableOrbit)
        {
            ORBIT();
        }
    }

    /// <summary>
    /// The pose is copied only when activating with a transform, and ORBIT overwrites it on the
    /// next enabled Update from the stored orbit angles.
    /// </summary>
    public void EnableOrbitCamera(bool activate, Transform currentPosition = null)
    {
        enableOrbit = activate;

        if (currentPosition)
        {
            if (activate)
            {
                transform.rotation = currentPosition.rotation;
                transform.position = currentPosition.position;
            }
        }
    }

    void ORBIT()
    {

        // Touch
        if (Input.touchCount > 1)
        {

            currentTouchDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            // The first frame of a pinch seeds the previous distance, so the offset starts at zero
            // and the view does not jump.
            if (!zooming) { previousTouchDistance = currentTouchDistance; zooming = true; }
            touchDistanceOffset = previousTouchDistance - currentTouchDistance;
            previousTouchDistance = currentTouchDistance;
            // Fingers moving from 300 to 200 pixels apart give an offset of 100, which divided by
            // a smoother of 100 moves the target 1 unit farther, so pinching in zooms out.
            smoothedPossZ += touchDistanceOffset / possZSmoother;
            smoothedPossZ = Mathf.Clamp(smoothedPossZ, minPossZ, maxPossZ);
            // Lerp with t = deltaTime closes about a sixtieth of the gap per frame at 60 fps.
            possZ = Mathf.Lerp(possZ, smoothedPossZ, Time.deltaTime);

        }
        else if (Input.touchCount > 0)
        {



            // The offset is the touch delta in pixels times speed times frame time; it is added to
            // the angle targets every frame, not only once.
            OrbitXOffset = Input.GetTouch(0).deltaPosition.x * orbitXSpeed * Time.deltaTime;
            OrbitYOffset = Input.GetTouch(0).deltaPosition.y * orbitYSpeed * Time.deltaTime;

        }
        else if (Input.touchCount == 0)
        {

            // After release the offsets ease toward zero, so the orbit keeps drifting and slows
            // down.
            OrbitXOffset = Mathf.Lerp(OrbitXOffset, 0f, Time.deltaTime * OrbitXDeceleration);
            OrbitYOffset = Mathf.Lerp(OrbitYOffset, 0f, Time.deltaTime * OrbitYDeceleration);

        }


        // Reset Zooming Bool
        if (Input.touchCount < 2) { zooming = false; }

        // Smooth Sides
        smoothedOrbitX += OrbitXOffset;
        smoothedOrbitY -= OrbitYOffset;
        // The target pitch is clamped so that it cannot build up beyond the limits; yaw is
        // unbounded.
        smoothedOrbitY = Mathf.Clamp(smoothedOrbitY, minOrbitY, maxOrbitY);

        // Lerp
        orbitX = Mathf.Lerp(orbitX, smoothedOrbitX, Time.deltaTime);
        orbitY = Mathf.Lerp(orbitY, smoothedOrbitY, Time.deltaTime);

        // Clamp & Lock
        orbitY = Mathf.Clamp(orbitY, minOrbitY, maxOrbitY);
        possZ = Mathf.Clamp(possZ, minPossZ, maxPossZ);

        // Rotation & Position
        orbitRotation = Quaternion.Euler(orbitY, orbitX, 0f);
        // With identity rotation and a distance of 6, the camera sits at the target plus (0, 0,
        // -6), looking along +Z at it.
        orbitPosition = orbitRotation * new Vector3(0f, 0f, -possZ) + demoObject.position;

        // Apply
        transform.rotation = orbitRotation;
        transform.position = orbitPosition;
    }
}
