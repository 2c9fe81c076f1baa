/*
 * Moves the anchoredPosition3D of animationTarget from originalPosition to targetPosition along
 * animationCurve over animationTime seconds.
 */
using UnityEngine;

public class DratavioUIFX_TweenPosition_Simple : DratavioUIFX_Tween 
{
	public Vector3 originalPosition;
	public Vector3 targetPosition;

	Vector3 currenTargetPosition;
	float currentAnimationProgress = 0.0f;

	public AnimationCurve animationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public float animationTime = 1;
	
	void Start () 
	{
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
		// Snaps to originalPosition at once, so a restart always begins from the same point.
		// animationTarget must be assigned.
		this.animationTarget.anchoredPosition3D = originalPosition;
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

			// The crossing frame moves nothing, so the element rests at its last interpolated
			// position unless loop resets it.
			if(currentTime >= animationTime)
			{
				canAnimate = false;
				
				if(loop)
				{
					currentTime = 0.0f;
					this.animationTarget.anchoredPosition3D = originalPosition;
					canAnimate = true;
				}
			}
			else
			{
				currentAnimationProgress = animationCurve.Evaluate(currentTime/animationTime);
				// The blend is unclamped, so a curve above 1 carries the element past
				// targetPosition. From (0,0,0) to (100,0,0), a curve value of 1.1 gives (110,0,0).
				currenTargetPosition = Vector3.LerpUnclamped(originalPosition, targetPosition, currentAnimationProgress);

				this.animationTarget.anchoredPosition3D = currenTargetPosition;
			}
		}
	}
}
