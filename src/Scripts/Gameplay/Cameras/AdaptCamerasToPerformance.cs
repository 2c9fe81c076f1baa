/*
 * At start, sets clip distances for paired close and far cameras and the fog view distance. It
 * uses the low or high values depending on whether system RAM is below recomendedSpecs.minimumRam.
 */
using System;
using UnityEngine;

public class AdaptCamerasToPerformance : MonoBehaviour
{
    public Camera[] closeCamerasReference;
    public Camera[] farCamerasReference;
    public FogSettings fogSettginsReference;
    public RecomendedSpecs recomendedSpecs; 


    void Start()
    {
        // systemMemorySize is reported in megabytes, so the default threshold of 1500 is about 1.5
        // GB.
        if (SystemInfo.systemMemorySize < recomendedSpecs.minimumRam)
        {
            // farCamerasReference is indexed with the close array's length, so it needs at least
            // as many entries.
            for (int i = 0; i < closeCamerasReference.Length; i++)
            {
                closeCamerasReference[i].farClipPlane = recomendedSpecs.lowCloseCameraFarClip;
                farCamerasReference[i].nearClipPlane = recomendedSpecs.lowFarCameraNearClip;

            }
            // Fog is optional and is changed only when assigned.
            if (fogSettginsReference)
            {
                fogSettginsReference.minDistanceView = recomendedSpecs.lowFogDistance;
            }

        }
        else
        {
            for (int i = 0; i < closeCamerasReference.Length; i++)
            {
                closeCamerasReference[i].farClipPlane = recomendedSpecs.highCloseCameraFarClip;
                farCamerasReference[i].nearClipPlane = recomendedSpecs.highFarCameraNearClip;

            }

            if (fogSettginsReference)
            {
                fogSettginsReference.minDistanceView = recomendedSpecs.highFogDistance;
            }
        }

    }
}

[Serializable]
public class RecomendedSpecs
{
    /// <summary>
    /// The default low and high values are equal, so both branches set the same numbers unless they
    /// are changed in the inspector.
    /// </summary>
    public int minimumRam = 1500;

    public int lowCloseCameraFarClip = 300;
    public int lowFarCameraNearClip = 250;
    public int lowFogDistance = 300;

    public int highCloseCameraFarClip = 300;
    public int highFarCameraNearClip = 250;
    public int highFogDistance = 300;
}
