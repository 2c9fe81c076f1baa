// Stand-in for the RCC vehicle-physics asset's car controller and wheel colliders (see README): plain; the player moves
// the car by its position, and speed (km/h), brake input and grounded wheels follow from that movement; a repair is
// logged.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    // a drop faster than this (m/s) lifts the wheels off the ground
    const float k_MaxGroundedDrop = 2f;

    public float maxspeed = 200f;
    public float brakeInput;
    public bool repairNow;
    public RCC_WheelCollider[] allWheelColliders;

    Vector3 m_lastPosition;

    public float speed { get; private set; }
    public int groundedWheels { get; private set; }

    void Awake()
    {
        allWheelColliders = GetComponentsInChildren<RCC_WheelCollider>(true);
        groundedWheels = allWheelColliders.Length;
    }

    void Start()
    {
        m_lastPosition = transform.position;
    }

    void Update()
    {
        if (repairNow)
        {
            repairNow = false;
            Debug.Log(name + ": repaired");
        }

        Vector3 position = transform.position;
        Vector3 moved = position - m_lastPosition;
        m_lastPosition = position;
        if (Time.deltaTime <= 0f)
        {
            return;
        }

        Vector3 velocity = moved * (1f / Time.deltaTime);
        // faster than the car can go: placed (spawn, respawn), not driven
        if (velocity.magnitude * 3.6f > maxspeed)
        {
            velocity = Vector3.zero;
        }

        // the driver holds the brake from when the car slows down until it speeds up again
        float last = speed;
        speed = velocity.magnitude * 3.6f;
        brakeInput = speed < last ? 1f : speed > last ? 0f : brakeInput;
        groundedWheels = velocity.y < -k_MaxGroundedDrop ? 0 : allWheelColliders.Length;
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = velocity;
        }
    }
}
