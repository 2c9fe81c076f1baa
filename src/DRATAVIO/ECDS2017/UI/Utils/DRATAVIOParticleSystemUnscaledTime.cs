/*
 * While the time scale is below 0.01, as when the game is paused, advances the particle system and
 * its children by unscaled delta time so effects keep playing.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Utils {
	public class DRATAVIOParticleSystemUnscaledTime : MonoBehaviour {

		private ParticleSystem ps;

		private void Awake() {
			if(ps == null) {
				ps = GetComponent<ParticleSystem>();
			}
		}

		private void Update() {
			if(Time.timeScale < 0.01f && ps) {
				ps.Simulate(Time.unscaledDeltaTime, withChildren: true, restart: false);
			} // if
		} // Update
    } // DRATAVIOParticleSystemUnscaledTime
}
