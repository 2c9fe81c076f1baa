/*
 * Relays its two public calls to the assigned MisteryBoxAnimationHandler and does nothing when no
 * handler is set.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Components {
	public class MisteryBoxAnimationEventHandler : MonoBehaviour {

		public MisteryBoxAnimationHandler misteryBoxAnimationHandler;

		public void OnOpenAnimationFinish() {
			if(this.misteryBoxAnimationHandler != null) {
				this.misteryBoxAnimationHandler.OnOpenAnimationFinish();
			}
		}

		public void FxChestPlay() {
			if(this.misteryBoxAnimationHandler != null) {
				this.misteryBoxAnimationHandler.FxChestPlay();
			}
		}
    }
}
