/*
 * Runs once per LateUpdate, after other updates. It eases a child transform back toward its
 * starting local position while this object is within maxDistanceToTarget of an origin, and
 * otherwise puts that child at local zero. It then line-casts from this object to a target. While
 * the line is blocked, it raises the RCC camera's wantedHeightAdjustment by offsetIncrement each
 * frame, and once the line is clear it lowers the value again, stopping at zero.
 */
using UnityEngine;


public class DRATAVIOCameraCollisionController : MonoBehaviour 
{

    public Transform keepPositionObject;
    public Transform keepDistanceOrigin;
    public Transform lineCastTarget;
    public float maxTime = 1.0f;
    public float maxSpeed = 0.5f;
    public float maxDistanceToTarget = 1.0f;
    public float offsetIncrement = 0.1f;
    public LayerMask lineCastMask;
    public RCC_Camera rccCamera;
    Vector3 speedVector;
    Vector3 originalLocalPositionTokeep;
    Vector3 currentLocalPosition;
    Vector3 positionResult;
    bool ismoving = false;
    
    [SerializeField]
    float heightOffsetToApply = 0;


    void Start() 
    {
        originalLocalPositionTokeep = keepPositionObject.localPosition;
    }


    void LateUpdate()
    {
        currentLocalPosition = keepPositionObject.localPosition;

        if (Vector3.Distance(transform.position, keepDistanceOrigin.position) > maxDistanceToTarget) 
        {
            positionResult = Vector3.zero;
        } else
        {
            // maxTime is the smoothing time and maxSpeed caps the speed; speedVector carries the
            // velocity between frames.
            positionResult = Vector3.SmoothDamp(currentLocalPosition, originalLocalPositionTokeep, ref speedVector, maxTime, maxSpeed, Time.deltaTime);
        }

        keepPositionObject.localPosition = positionResult;

        //check height
        CheckHeight();
    }

    public float CheckHeight()
    {
        // The offset grows by one step per frame with no upper limit for as long as the line stays
        // blocked.
        if (Physics.Linecast(transform.position, lineCastTarget.position, lineCastMask.value))
        {
            heightOffsetToApply += offsetIncrement;
            ismoving = true;

        } else if(ismoving)
        {
            heightOffsetToApply -= offsetIncrement;

            // With an increment of 0.1 and an offset of 0.25, clear frames give 0.15, then 0.05,
            // then -0.05, which is clamped to 0 and ends the lowering.
            if (heightOffsetToApply < 0) 
            {
                heightOffsetToApply = 0;
                ismoving = false;
            } 
           
        }

        rccCamera.wantedHeightAdjustment = heightOffsetToApply;

        // The return value is always 0; the result reaches the camera only through
        // wantedHeightAdjustment.
        return 0;
    }
}
