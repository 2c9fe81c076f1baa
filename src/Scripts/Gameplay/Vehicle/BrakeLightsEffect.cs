/*
 * Each frame, eases a size toward brakeInput times brakeParticleSize and sets it as the start size
 * of every brake-light particle system.
 */
using UnityEngine;

public class BrakeLightsEffect : MonoBehaviour {
	public ParticleSystem[] brakeLights;					//setup references 
	public RCC_CarControllerV3 rccController;
	public float brakeLightSpeed;
	public float brakeParticleSize;
	ParticleSystem.MainModule _main;
	float particleSize;
	
	// Update is called once per frame
	void Update ()
	{
		// At a brakeLightSpeed of 5 and 60 fps, about a twelfth of the remaining gap is closed per
		// frame.
		particleSize = Mathf.Lerp (particleSize, (rccController.brakeInput * brakeParticleSize), brakeLightSpeed * Time.deltaTime);
		 
		for (int i = 0; i < brakeLights.Length; i++) {
		    // MainModule is a struct, but writing through this copy still changes the particle
		    // system it came from.
		    _main = brakeLights [i].main;
                _main.startSize = particleSize;
		}
	}

}
