/*
 * Fades the alpha of an Image on animationTarget from originalAlpha to targetAlpha along
 * animationCurve over animationTime seconds, keeping the color's current RGB each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DratavioUIFX_TweenAlpha : DratavioUIFX_Tween 
{
	public float originalAlpha;
	public float targetAlpha;

	float currentChangeFactor = 0.0f;
	float currentAlphaChangeValue = 0.0f;
	Image UIImageComponent;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public float animationTime = 1;
	
	void Start () 
	{
		// Without animationTarget, or without an Image on it, UIImageComponent stays null and
		// PlayAnimation throws.
		if(animationTarget)
		{
			UIImageComponent = animationTarget.GetComponent<Image>();
		}

		if(playOnAwake)
		{
			PlayAnimation();
		}
	}

	void Update () 
	{
		if(canAnimate && singleAnimation)
		{
			AnimationIteration(Time.deltaTime);
		}
	}

	public override void PlayAnimation()
	{
		currentTime = 0.0f;
		UIImageComponent.color = new Color(UIImageComponent.color.r, UIImageComponent.color.g, UIImageComponent.color.b, originalAlpha);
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

			// The crossing frame sets no alpha, so a finished fade keeps its last interpolated
			// value.
			if(currentTime >= animationTime)
			{
				canAnimate = false;

				if(loop)
				{
					currentTime = 0.0f;
					
					UIImageComponent.color = new Color(UIImageComponent.color.r, UIImageComponent.color.g, UIImageComponent.color.b, originalAlpha);
					canAnimate = true;
				}
			}
			else
			{
				currentChangeFactor = animationCurve.Evaluate(currentTime/animationTime);
				// Mathf.Lerp clamps the curve value to 0–1, so alpha cannot overshoot. For a fade
				// from 0 to 1 over 2 s with a linear curve, 0.5 s gives 0.25.
				currentAlphaChangeValue = Mathf.Lerp(originalAlpha, targetAlpha, currentChangeFactor);

				UIImageComponent.color = new Color(UIImageComponent.color.r, UIImageComponent.color.g, UIImageComponent.color.b, currentAlphaChangeValue);
			}
		}
	}
}
