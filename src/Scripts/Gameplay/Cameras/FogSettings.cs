/*
 * Unity component storing one serialized float, minDistanceView, per object.
 */
using UnityEngine;

public class FogSettings : MonoBehaviour
{
    public float minDistanceView;
}
