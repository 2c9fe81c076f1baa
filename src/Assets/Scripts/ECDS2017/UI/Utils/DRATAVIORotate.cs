using UnityEngine;

public class DRATAVIORotate : MonoBehaviour {
	public float speed = 20;
	
	void Update () {
		transform.Rotate(new Vector3 (transform.localRotation.x, transform.localRotation.y, speed * Time.unscaledDeltaTime));
	}
}
