/*
 * Animates animationTarget's sizeDelta, its width and height, from originalScale to targetScale
 * over animationTime seconds along animationCurve. Update steps it only when singleAnimation is
 * set.
 */
using UnityEngine;

public class DratavioUIFX_TweenScaleWH : DratavioUIFX_Tween
{

    /// <summary>
    /// Width and height for sizeDelta, not a transform scale.
    /// </summary>
    public Vector2 originalScale;
    public Vector2 targetScale;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float animationTime = 1f;

    private float currentScaleChangeFactor = 0f;
    private Vector2 currentScaleChangeValue = Vector2.zero;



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

    public override void PlayAnimation()
    {
        this.currentTime = 0f;
        this.animationTarget.sizeDelta = originalScale;
        this.canAnimate = true;
    }

    public override void PauseResumeAnimation(bool pause)
    {
        this.canAnimate = !pause;
    }

    /// <summary>
    /// Example: with animationTime 0.5 and 0.25 s elapsed, the curve is evaluated at 0.5, and a
    /// linear curve gives the midpoint size. With loop, the size snaps back to originalScale at the
    /// end.
    /// </summary>
    public override void AnimationIteration(float deltaTime)
    {
        if (this.canAnimate)
        {

            currentTime += deltaTime;

            if (currentTime >= animationTime)
            {
                canAnimate = false;
                // The Vector2 values are widened to Vector3 for the blend and narrowed back on
                // assignment, so the zero z component is dropped.
                animationTarget.sizeDelta = Vector3.LerpUnclamped(originalScale, targetScale, animationCurve.Evaluate(1f));
                if (this.loop)
                {
                    this.currentTime = 0f;
                    this.animationTarget.sizeDelta = originalScale;
                    this.canAnimate = true;
                }

            }
            else
            {

                currentScaleChangeFactor = animationCurve.Evaluate(currentTime / animationTime);
                currentScaleChangeValue = Vector3.LerpUnclamped(originalScale, targetScale, currentScaleChangeFactor);
                animationTarget.sizeDelta = currentScaleChangeValue;
            }

        }
    }


}
