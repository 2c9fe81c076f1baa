/*
 * Forces a car respawn whenever the tracked target drops to or below a set height.
 */
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using UnityEngine;

public class CarSaver : MonoBehaviour  {

	public float MinimumY;
	public Transform target;
	public AxesRepositionCarBehaviour CarReposition;

	void LateUpdate ()
	{
		if (target.position.y <= MinimumY)
		{
			// This runs every frame the target stays low. Calls within twenty seconds of the
			// previous one load the next level and use the zone spawn location.
			CarReposition.ForceReSpawn();
		}
	}
}
