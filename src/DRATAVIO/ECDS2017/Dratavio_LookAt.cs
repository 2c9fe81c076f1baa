using UnityEngine;


namespace DRATAVIO.ECDS2017
{
/// <summary>
/// Makes the attached object match a target's rotation around the Y axis, every frame.
/// </summary>
public class Dratavio_LookAt : Dratavio_LookAtBasic
{
    public  bool updateLoop = true;

    private void Update()
    {
        // Set this false to drive LookAt from another component instead of every frame.
        if (updateLoop)
        {
            LookAt();
        }
    }
}

/// <summary>
/// Behaviour that, while visible, copies the Y rotation of an assigned target onto its transform.
/// </summary>
public class Dratavio_LookAtBasic : MonoBehaviour
{

    public Transform target; 
    public MeshRenderer isVisibleCheck;

    private void Start()
    {
        // Falls back to this object's own renderer. LookAt reads isVisibleCheck unguarded, so one
        // must exist.
        if (isVisibleCheck == null)
        {
            isVisibleCheck = GetComponent<MeshRenderer>();
        }
    }

    public void LookAt()
    {
        if( isVisibleCheck.isVisible && target != null )
        {
            // Only the target's yaw is copied. This object's own pitch and roll are kept.
            transform.rotation = Quaternion.Euler(
                new Vector3(
                    transform.eulerAngles.x, 
                    target.eulerAngles.y, 
                    transform.eulerAngles.z));
        }
    }
}
}
