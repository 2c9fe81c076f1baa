/*
 * Blends the color of an Image on animationTarget from originalColor to targetColor along
 * animationCurve over animationTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DratavioUIFX_TweenColor : DratavioUIFX_Tween 
{
	public Color originalColor;
	public Color targetColor;

	float currentChangeFactor = 0.0f;
	Color currentColorChangeValue;
	Image UIImageComponent;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public float animationTime = 1;
	
	void Start () 
	{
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
		// Without an Image, PlayAnimation leaves canAnimate as it was and sets no color.
		if(UIImageComponent != null)
		{
			currentTime = 0.0f;
			UIImageComponent.color = originalColor;
			canAnimate = true;
		}
		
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

			// The crossing frame writes no color. With loop set, the color snaps back to
			// originalColor and the next cycle starts from time zero.
			if(currentTime >= animationTime)
			{
				canAnimate = false;

				if(loop)
				{
					currentTime = 0.0f;
					UIImageComponent.color = originalColor;
					canAnimate = true;
				}
			}
			else
			{
				currentChangeFactor = animationCurve.Evaluate(currentTime/animationTime);
				// LerpUnclamped lets curve values above 1 or below 0 push the channels past the
				// two colors.
				currentColorChangeValue = Color.LerpUnclamped(originalColor, targetColor, currentChangeFactor);

				UIImageComponent.color = currentColorChangeValue;
			}
		}
	}
}
