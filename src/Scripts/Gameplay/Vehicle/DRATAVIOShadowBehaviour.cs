/*
 * Runs each physics step on a car's blob shadow. It fades the tint alpha out while not every wheel
 * collider is grounded, and fades it back in at twice that rate once all are. A line-cast from
 * lineCastOrigin to lineCastMaxReach places the shadow at the hit point, and X and Z are shrunk
 * the farther the shadow sits from its default local position. Optional side casts can lift the
 * shadow onto a higher side. With no hit, the shadow is hidden and reset.
 */
using UnityEngine;


public class DRATAVIOShadowBehaviour : MonoBehaviour {

    [Header("HEIGHT CONTROL")]
    [Tooltip("Mask for which objects will be checked in between the camera and target vehicle")]
    public LayerMask castMask;
    public Transform lineCastOrigin;
    public Transform lineCastMaxReach;
    public Transform shadowTransform;
    Vector3 defaultLocalPosition;

    [Header("SHADOW ALPHA")]
    public MeshRenderer shadow;
    public Color originalColor;
    public float alphaDelta = 1f;
    private float alphaDeltaShow = 2f;
    Color tempColor;
    public RCC_CarControllerV3 carController;

    [Header("SHADOW Y SIZE")]
    public bool checkHeightDiference = true;
    public float minHeightDiference = 0.09f;
    public Transform leftLineCastOrigin;
    public Transform rightLineCastOrigin;
    public Transform leftLineCastEnd;
    public Transform rightLineCastEnd;
    RaycastHit leftHit;
    RaycastHit rightHit;
    bool leftCheck;
    bool rightCheck;
    float leftDistance;
    float rightDistance;
    RaycastHit hit;
    float pointsMaxDistance;
    float currentDistance;
    float lerpValue;
    float shadowYscaleMagnitude;
    float leftHeightDiference;
    float rightHeightDiference;
    float sidesHeightDiference;
    Vector3 shadowPositionBuffer;

    public void Start()
    {
        tempColor = originalColor;
        defaultLocalPosition = shadowTransform.localPosition;
    }

    void FixedUpdate ()
    {

        // Derived each step, so with alphaDelta 1 and a step of 0.02 the alpha drops by 0.02 per
        // step while airborne and rises by 0.04 once grounded.
        alphaDeltaShow = 2f * alphaDelta;
        //check car condition for shadow alpha
        if (carController != null)
        {
            // Fading out only lowers alpha; it does not deactivate the shadow object.
            if (carController.groundedWheels < carController.allWheelColliders.Length)
            {
                //change material alpha
                
                tempColor.a -= alphaDelta * Time.fixedDeltaTime;
                if (tempColor.a < 0)
                {
                    tempColor.a = 0;
                }

                // The colour is set on the shared material, so every renderer using that material
                // changes with it.
                shadow.sharedMaterial.SetColor("_TintColor", tempColor);
            } else {

                if (carController.groundedWheels >= (0 * carController.allWheelColliders.Length))
                {
                    // Reached when every wheel collider is grounded, and it re-shows a shadow that
                    // the no-hit branch hid.
                    shadowTransform.gameObject.SetActive(true);
                    tempColor.a += alphaDeltaShow * Time.fixedDeltaTime;

                    if (tempColor.a > originalColor.a)
                    {
                        // Fade-in stops at the original alpha rather than at 1.
                        tempColor.a = originalColor.a;
                    }

                    shadow.sharedMaterial.SetColor("_TintColor", tempColor);
                

                }
                }
        }




        if (Physics.Linecast(lineCastOrigin.position, lineCastMaxReach.position, out hit, castMask))
        {
                shadowPositionBuffer = hit.point;
            // Without a car controller, a hit alone re-shows the shadow; with one, re-showing is
            // left to the grounded check above.
            if (carController == null)
            {
                shadowTransform.gameObject.SetActive(true);
            }

                
            // The scale is measured from the position set in the previous step, because the new
            // position is assigned only below.
            pointsMaxDistance = Vector3.Distance(defaultLocalPosition, lineCastMaxReach.localPosition);
            currentDistance = Vector3.Distance(defaultLocalPosition, shadowTransform.localPosition);
            // With 2 units between the default and max reach positions and the shadow 0.5 away,
            // lerpValue is 0.25 and X and Z scale become 0.75.
            lerpValue = Mathf.InverseLerp(0.0f, pointsMaxDistance, currentDistance);
            shadowYscaleMagnitude = 1;

            if (checkHeightDiference)
            {
                leftCheck = Physics.Linecast(leftLineCastOrigin.position, leftLineCastEnd.position, out leftHit, castMask);
                rightCheck = Physics.Linecast(rightLineCastOrigin.position, rightLineCastEnd.position, out rightHit, castMask);

                if (leftCheck && rightCheck)
                {
                    leftHeightDiference = Mathf.Abs(hit.point.y - leftHit.point.y);
                    rightHeightDiference = Mathf.Abs(hit.point.y - rightHit.point.y);

                    // The difference between the two side gaps: with the centre at 0, left at 0.2
                    // and right at 0, it is 0.2, which exceeds 0.09, so the shadow is lifted to
                    // 0.2.
                    sidesHeightDiference = Mathf.Abs(Mathf.Abs(leftHit.point.y - hit.point.y) - Mathf.Abs(rightHit.point.y - hit.point.y));

                    // Left is tested first, so it wins when both sides are higher.
                    if (leftHit.point.y > hit.point.y && (sidesHeightDiference > minHeightDiference))
                    {
                        shadowPositionBuffer.y = leftHit.point.y;
                    } else if (rightHit.point.y > hit.point.y && (sidesHeightDiference > minHeightDiference))
                    {
                        shadowPositionBuffer.y = rightHit.point.y;
                    }

                    
                }
            }
           
            shadowTransform.position = shadowPositionBuffer;
            shadowTransform.localScale = new Vector3(1 - lerpValue, shadowYscaleMagnitude, 1 - lerpValue);
        } else
        {
            shadowTransform.gameObject.SetActive(false);
            // Resetting the position makes the next scale calculation start from the default spot.
            shadowTransform.localPosition = defaultLocalPosition;
        }
    }
 }
