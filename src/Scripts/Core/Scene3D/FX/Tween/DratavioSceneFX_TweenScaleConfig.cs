/*
 * Reusable scale tween settings asset. DratavioSceneFX_TweenScale copies all four fields at Start
 * when one is assigned.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="DRATAVIO/FX/Tween config/Scale tween")]
public class DratavioSceneFX_TweenScaleConfig : ScriptableObject 
{
	public Vector3 originalScale;
	public Vector3 targetScale;

	public AnimationCurve animationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	public float animationTime = 1;
}
