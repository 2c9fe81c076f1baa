/*
 * Tweens a target's local position, Euler rotation and scale between two poses, stepped each frame
 * by Update. A running time advances by deltaTime times speed, and the pose is the linear blend at
 * time / TweenTime. Negative speed starts at TweenTime and counts down toward the start pose. When
 * a run ends, the tween either stops or, with loop, snaps back to the start pose and starts over.
 */
using System;
using UnityEngine;

public class DRATAVIO_TransformTweener : MonoBehaviour
{

    public Transform TargetTransform;
    public TransforTweenData StartPosition;
    public TransforTweenData EndPosition;
    public float TweenTime;
    [Range(-1f, 1f)]
    public float speed;
    public bool loop;

    /// <summary>
    /// Inspector switch that resets and plays once, then clears itself.
    /// </summary>
    public bool DebugPlay;

    private bool Animate = false;
    private float time = 0f;
    private bool reverse = false;


    public void PlayAnimation()
    {
        // Example: TweenTime 2 with speed 0.5 reaches the end after 4 seconds; speed -0.5 starts
        // at 2 and reaches 0 after 4 seconds.
        time = speed < 0 ? TweenTime : 0f;
        Animate = true;
    }
    public void PlayReverse()
    {
        reverse = true;
    }
    public void StopAnimation()
    {
        Animate = false;
    }
    public void ResumeAnimation()
    {
        Animate = true;
    }
    /// <summary>
    /// Each channel is written only while it differs from the pose being approached. On the frame
    /// time leaves the range no blend is written; with loop, the reset then places the start pose.
    /// </summary>
    public void IterateAnimation(float deltaTime)
    {
        if (Animate && TargetTransform != null)
        {

            time += deltaTime * speed;

            if (speed >= 0)
            {
                if (time <= TweenTime)
                {
                    if (TargetTransform.localPosition != EndPosition.position)
                    {
                        TargetTransform.localPosition = Vector3.Lerp(StartPosition.position, EndPosition.position, (time / (TweenTime)));
                    }
                    if (TargetTransform.localEulerAngles != EndPosition.rotation)
                    {
                        TargetTransform.localEulerAngles = Vector3.Lerp(StartPosition.rotation, EndPosition.rotation, (time / (TweenTime)));
                    }
                    if (TargetTransform.localScale != EndPosition.scale)
                    {
                        TargetTransform.localScale = Vector3.Lerp(StartPosition.scale, EndPosition.scale, (time / (TweenTime)));
                    }

                }
                else
                {
                    if (loop)
                    {
                        Animate = true;
                        ResetAnimation();
                    }
                    else
                    {
                        Animate = false;
                    }
                }
            }
            else
            {
                // With negative speed the blend fraction shrinks from 1 toward 0, moving the
                // target from the end pose back to the start pose.
                if (time > 0f)
                {
                    if (TargetTransform.localPosition != StartPosition.position)
                    {
                        TargetTransform.localPosition = Vector3.Lerp(StartPosition.position, EndPosition.position, (time / (TweenTime)));
                    }
                    if (TargetTransform.localEulerAngles != StartPosition.rotation)
                    {
                        TargetTransform.localEulerAngles = Vector3.Lerp(StartPosition.rotation, EndPosition.rotation, (time / (TweenTime)));
                    }
                    if (TargetTransform.localScale != StartPosition.scale)
                    {
                        TargetTransform.localScale = Vector3.Lerp(StartPosition.scale, EndPosition.scale, (time / (TweenTime)));
                    }

                }
                else
                {
                    if (loop)
                    {
                        Animate = true;
                        ResetAnimation();
                    }
                    else
                    {
                        Animate = false;
                    }
                }
            }


        }
    }

    /// <summary>
    /// Snaps to the start pose and rewinds time to the value that matches the sign of speed.
    /// </summary>
    void ResetAnimation()
    {
        TargetTransform.localPosition = StartPosition.position;
        TargetTransform.localEulerAngles = StartPosition.rotation;
        TargetTransform.localScale = StartPosition.scale;
        time = speed < 0 ? TweenTime : 0f;
    }


    void Update()
    {
        if (DebugPlay)
        {
            ResetAnimation();
            PlayAnimation();
            DebugPlay = false;
        }
        // Driven by scaled game time, so setting Time.timeScale to zero also halts the tween.
        IterateAnimation(Time.deltaTime);

    }


}

/// <summary>
/// Local pose values, with rotation in Euler degrees.
/// </summary>
[Serializable]
public class TransforTweenData
{
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;
}
