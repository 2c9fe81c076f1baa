/*
 * Spins the object about its z axis by speed degrees per second of unscaled time, so it keeps
 * turning while the game is paused.
 */
using UnityEngine;

public class DRATAVIORotate : MonoBehaviour {
	public float speed = 20;
	
	void Update () {
		transform.Rotate(new Vector3 (0f, 0f, speed * Time.unscaledDeltaTime));
	}
}
