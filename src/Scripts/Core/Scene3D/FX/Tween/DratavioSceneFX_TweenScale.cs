/*
 * Scales animationTarget from originalScale toward targetScale along animationCurve over
 * animationTime seconds. Its own Update drives it while singleAnimation is true.
 */
using UnityEngine;

public class DratavioSceneFX_TweenScale : DratavioSceneFX_Tween 
{
	public DratavioSceneFX_TweenScaleConfig TweenConfig;

	public Vector3 originalScale;
	public Vector3 targetScale;

	Vector3 currentScaleChangeValue = Vector3.zero;
	float currentScaleChangeFactor = 0.0f;

	public AnimationCurve animationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public float animationTime = 1;

	public override void Start () 
	{
		// Must run first so m_renderer is set before Update reads it.
		base.Start();

		// An assigned config asset replaces all four inspector values.
		if(TweenConfig != null)
		{
			animationCurve = TweenConfig.animationCurve;
			animationTime = TweenConfig.animationTime;
			originalScale = TweenConfig.originalScale;
			targetScale = TweenConfig.targetScale; 
		}

		if(playOnAwake)
		{
			PlayAnimation();
		}
	}
	
	void Update () 
	{
		// With a Renderer present, the tween advances only while it is visible, so an off-screen
		// object holds its scale. Objects without a Renderer always animate.
		if(m_renderer == null || m_renderer.isVisible)
		{
			if(canAnimate && singleAnimation)
			{
				AnimationIteration(Time.deltaTime);
			}
		}
	}

	public override void PlayAnimation()
	{
		currentTime = 0.0f;
		this.animationTarget.localScale = originalScale;
		canAnimate = true;
	}

	public override void PauseResumeAnimation(bool pause)
	{
		canAnimate = !pause;
	}

	public override void AnimationIteration (float deltaTime)
	{
		if(canAnimate)
		{
			currentTime += deltaTime;

			// The frame that crosses animationTime writes no scale, so without loop the target
			// keeps the last interpolated value.
			if(currentTime >= animationTime)
			{
				canAnimate = false;
				
				if(loop)
				{
					currentTime = 0.0f;
					this.animationTarget.localScale = originalScale;
					canAnimate = true;
				}
			}
			else
			{
				currentScaleChangeFactor = animationCurve.Evaluate(currentTime/animationTime);
				// LerpUnclamped lets curve values outside 0–1 overshoot. With scales 1 and 2, a
				// curve value of 1.2 gives 2.2.
				currentScaleChangeValue = Vector3.LerpUnclamped(originalScale, targetScale, currentScaleChangeFactor);

				this.animationTarget.localScale = currentScaleChangeValue;
			}
		}
	}
}
