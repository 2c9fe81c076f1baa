/*
 * Rotates animationTarget from originalRotation to targetRotation over animationTime seconds, with
 * progress shaped by animationCurve. Update steps it only when singleAnimation is set; otherwise
 * it advances only when AnimationIteration is called elsewhere.
 */
using UnityEngine;

public class DratavioUIFX_TweenRotation_Simple : DratavioUIFX_Tween
{

    public Vector3 originalRotation;
    public Vector3 targetRotation;
    /// <summary>
    /// The curve output feeds LerpUnclamped, so values outside 0 to 1 overshoot or undershoot the
    /// target rotation.
    /// </summary>
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float animationTime = 1f;


    private float currentAnimationProgress = 0f;
    private Vector3 currenTargetRotation = Vector3.zero;


    private void Start()
    {

        if (this.playOnAwake)
        {
            this.PlayAnimation();
        }
    }

    private void Update()
    {
        if (this.canAnimate && this.singleAnimation)
        {
            AnimationIteration(Time.deltaTime);
        }
    }

    /// <summary>
    /// Restarts from the beginning, snapping the target back to originalRotation.
    /// </summary>
    public override void PlayAnimation()
    {
        this.currentTime = 0f;
        this.animationTarget.localEulerAngles = originalRotation;
        this.canAnimate = true;
    }


    public override void PauseResumeAnimation(bool pause)
    {
        this.canAnimate = !pause;
    }


    /// <summary>
    /// Example: with animationTime 2 and a linear curve, 0.5 s in gives progress 0.25, a quarter of
    /// the way. At the end the curve's value at 1 is applied; with loop the target snaps back to
    /// originalRotation and continues.
    /// </summary>
    public override void AnimationIteration(float deltaTime)
    {
        if (this.canAnimate)
        {

            currentTime += deltaTime;

            if (currentTime >= animationTime)
            {
                canAnimate = false;
                animationTarget.localEulerAngles = Vector3.LerpUnclamped(originalRotation, targetRotation, animationCurve.Evaluate(1f));
                if (this.loop)
                {
                    this.currentTime = 0f;
                    this.animationTarget.localEulerAngles = originalRotation;
                    this.canAnimate = true;
                }

            }
            else
            {

                currentAnimationProgress = animationCurve.Evaluate(currentTime / animationTime);
                // Euler angles blend per component, so 0 to 360 on one axis gives a full turn
                // rather than none.
                currenTargetRotation = Vector3.LerpUnclamped(originalRotation, targetRotation, currentAnimationProgress);
                animationTarget.localEulerAngles = currenTargetRotation;
            }

        }
    }


}
