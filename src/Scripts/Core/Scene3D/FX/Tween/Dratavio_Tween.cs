/*
 * Shared tween state and contract. Subclasses advance currentTime in AnimationIteration, and their
 * own Update calls it only while singleAnimation is true.
 */
using UnityEngine;

public abstract class Dratavio_Tween : MonoBehaviour 
{
	public bool loop;
	public bool playOnAwake;
	public bool singleAnimation = true;
	protected bool canAnimate;
	protected float currentTime;

	public void SetLoop(bool _loop)
	{
		this.loop = _loop;
	}
	
	public abstract void PlayAnimation();
	public abstract void AnimationIteration (float deltaTime);
	public abstract void PauseResumeAnimation(bool pause);
}
