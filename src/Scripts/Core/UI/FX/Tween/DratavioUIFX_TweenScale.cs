/*
 * Scales animationTarget's localScale from originalScale to targetScale over animationTime seconds
 * along animationCurve. Update steps it only when singleAnimation is set.
 */
using UnityEngine;

public class DratavioUIFX_TweenScale : DratavioUIFX_Tween
{
    public Vector3 originalScale;
    public Vector3 targetScale;
    /// <summary>
    /// The curve may go above 1 or below 0; LerpUnclamped then overshoots the target scale, as in a
    /// bounce.
    /// </summary>
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float animationTime = 1f;

    private float currentScaleChangeFactor = 0f;
    private Vector3 currentScaleChangeValue = Vector3.zero;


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
        this.animationTarget.localScale = originalScale;
        this.canAnimate = true;
    }

    /// <summary>
    /// Pausing keeps currentTime, so resuming continues from the same point.
    /// </summary>
    public override void PauseResumeAnimation(bool pause)
    {
        this.canAnimate = !pause;
    }

    /// <summary>
    /// Progress is currentTime / animationTime passed through the curve; with animationTime 1 and
    /// 0.25 s elapsed, a linear curve gives a quarter of the way. At or past the end, the curve's
    /// value at 1 is applied. With loop, the scale then snaps back to originalScale and the timer
    /// restarts.
    /// </summary>
    public override void AnimationIteration(float deltaTime)
    {
        if (this.canAnimate)
        {

            currentTime += deltaTime;

            if (currentTime >= animationTime)
            {
                canAnimate = false;
                animationTarget.localScale = Vector3.LerpUnclamped(originalScale, targetScale, animationCurve.Evaluate(1f));
                if (this.loop)
                {
                    this.currentTime = 0f;
                    this.animationTarget.localScale = originalScale;
                    this.canAnimate = true;
                }

            }
            else
            {

                currentScaleChangeFactor = animationCurve.Evaluate(currentTime / animationTime);
                currentScaleChangeValue = Vector3.LerpUnclamped(originalScale, targetScale, currentScaleChangeFactor);
                animationTarget.localScale = currentScaleChangeValue;
            }

        }
    }


}
