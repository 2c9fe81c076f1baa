/*
 * Base for UI tweens, which all animate a RectTransform target.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class DratavioUIFX_Tween : Dratavio_Tween 
{
	public RectTransform animationTarget;
}
