using UnityEngine;

namespace DRATAVIO.ECDS2017
{
/// <summary>
/// Makes the attached object rotate in a loop, with the correct update frequency.
/// </summary>
public class RotatingObject : RotatingObjectBasic
{
    public bool updateLoop = true;
    
    /// <summary>
    /// Clearing updateLoop pauses the rotation without disabling the component.
    /// </summary>
    private void Update()
    {
        if( updateLoop ){
            Rotate();
        }
    }
}

/// <summary>
/// Behaviour that when placed on an object, will find its transform and apply a rotatation defined by velocity, rotation per tick and time per tick.
/// </summary>
public class RotatingObjectBasic : MonoBehaviour
{
    public Vector3 rotationVelocity;
    public float rotationPerTick = 1f;
    public float updateTime = 0.2f;
    public MeshRenderer isVisibleCheck;

    private float timeCounter = 0f;

    private void Start()
    {
        // Rotate reads isVisible, so a renderer must be assigned or present on this object.
        if (isVisibleCheck == null)
        {
            isVisibleCheck = GetComponent<MeshRenderer>();
        }
    }

    /// <summary>
    /// Rotation is applied in steps, not smoothly. With updateTime 0.2 and rotationPerTick 1, a
    /// velocity of (0, 90, 0) turns 90 degrees roughly every 0.2 s. Time only accumulates while the
    /// renderer is visible.
    /// </summary>
    public void Rotate(){
        if (isVisibleCheck.isVisible)
        {
            timeCounter += Time.deltaTime;

            if( timeCounter > updateTime ){
                transform.Rotate(
                    rotationVelocity.x * rotationPerTick,
                    rotationVelocity.y * rotationPerTick,
                    rotationVelocity.z * rotationPerTick
                );
                // The counter is reset to zero rather than reduced by updateTime, so time beyond
                // updateTime is dropped.
                timeCounter = 0f;
            }
        }
    }
}
}
