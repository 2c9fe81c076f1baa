/*
 * Drives several UI tweens from one Update, passing each the frame's deltaTime, and starts, pauses
 * or loops them together.
 */
using UnityEngine;

public class DratavioUIFX_ComplexTween : MonoBehaviour 
{
	public bool playOnAwake;
	/// <summary>
	/// Children should have singleAnimation set to false. Otherwise their own Update also advances
	/// them, and they run twice per frame.
	/// </summary>
	public DratavioUIFX_Tween [] fx_Array;
	bool canAnimate = false;

	void Start () 
	{
		if(playOnAwake)
		{
			PlayAnimation();
		}
	}

	public void PlayAnimation()
	{
		canAnimate = true;
		for(int i = 0; i < fx_Array.Length; i++)
		{
			fx_Array[i].PlayAnimation();
		}
	}

	public void PauseResumeAnimation(bool pause)
	{
		for(int i = 0; i < fx_Array.Length; i++)
		{
			fx_Array[i].PauseResumeAnimation(pause);
		}

		canAnimate = !pause;
	}

	public void SetLoop(bool loop)
	{
		for(int i = 0; i < fx_Array.Length; i++)
		{
			fx_Array[i].SetLoop(loop);
		}
	}

	private void IterateAnimation(float deltaTime)
	{
		for (int i = 0; i < fx_Array.Length; i++)
		{
			fx_Array[i].AnimationIteration(deltaTime);
		}
	}
	
	void Update () 
	{
		if(canAnimate)
		{
			IterateAnimation(Time.deltaTime);
		}
	}
}
