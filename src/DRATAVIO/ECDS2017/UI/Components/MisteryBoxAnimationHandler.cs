/*
 * Manages the chest animator and its effect object. On enable it starts the resting state at a
 * random point in its cycle. On disable it hides the effect and clears the OpenNew flag.
 * FxChestPlay shows the effect, and the open-finished call is passed to MisteryBoxVisual.
 */
using UnityEngine;


namespace DRATAVIO.ECDS2017.UI.Components {
    public class MisteryBoxAnimationHandler : MonoBehaviour {

		/// <summary>
		/// The parameter hashes are computed once and shared by all instances, which avoids hashing
		/// strings on every call.
		/// </summary>
		private static int RestingBoxId = Animator.StringToHash("RestingBox");
		private static int OpenNewId = Animator.StringToHash("OpenNew");


		public Animator rewardChestAnimator;
        public MisteryBoxVisual misteryBoxVisual;
        public GameObject fx;

		private void OnEnable() {
			// Layer -1 plays the first state with this hash, and the random normalized time keeps
			// several chests on screen from animating in step.
			this.rewardChestAnimator.Play(RestingBoxId, -1, Random.Range(0f, 1f));
		}

        private void OnDisable() {
            this.ResetAnimationParameters();
        }

        public void ResetAnimationParameters() {
			if (this.fx != null) {
                this.fx.SetActive(false);
			}

			this.rewardChestAnimator.SetBool(OpenNewId, false);
		}

		public void OnOpenAnimationFinish() {
            if (this.misteryBoxVisual != null) {
                this.misteryBoxVisual.FinishFullOpenAnimation();
            }	
		}

		public void FxChestPlay() {
			if (this.fx != null) {
				this.fx.SetActive(true);
			}
		}
    }
}
