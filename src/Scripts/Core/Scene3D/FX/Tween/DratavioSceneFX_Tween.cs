/*
 * Base for 3D tweens. It caches the Renderer at Start so subclasses can check visibility.
 */
using UnityEngine;

public abstract class DratavioSceneFX_Tween : Dratavio_Tween 
{
	public Transform animationTarget;
	protected Renderer m_renderer;
	public virtual void Start () 
	{
		m_renderer = GetComponent<Renderer>();
	}
}
