/*
 * Holds clip, volume, pitch and speed settings for a breakable prop's sound, plus a noSound flag
 * that the first trigger entry by a rigidbody sets and that OnEnable or Reset clears.
 */
using UnityEngine;
using System;

namespace DRATAVIO.ECDS2017.Gameplay.HitableElements
{
[Serializable]
public class BreakablePropSoundConfiguration
{
    public AudioClip clip;
    public Vector2 MinMaxVolume;
    public Vector2 MinMaxPitch;
    public float maxSpeed = 60;
}

public class DRATAVIO_SoundBreakableObject : MonoBehaviour
{
    public BreakablePropSoundConfiguration soundConfiguration;

    // Debounce sound, reset when the object is enabled or reset.
    bool noSound = true;

    void OnEnable()
    {
        noSound = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (noSound || other.attachedRigidbody == null) return;

        noSound = true;
    }



    public void Reset()
    {
        noSound = false;
    }
}

}
