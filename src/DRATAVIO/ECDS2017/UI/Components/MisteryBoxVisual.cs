/*
 * Shows a reward chest through a render texture borrowed from DRATAVIORenderToTexturePool. Awake
 * detaches the rendered objects from this hierarchy. Each OnEnable borrows a camera slot, shows
 * that camera's target texture in rawImage and re-parents the objects under the slot's anchor.
 * OnDisable returns the slot and hides the objects. Because the objects are detached, OnDestroy
 * destroys them explicitly. SetRewardVisualRepresentation selects the animator whose VisualType
 * matches the reward. StartFullOpenAnimation raises the OpenNew flag, and the finish calls invoke
 * OnFullOpenAnimationEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameLibrary.Core.Logging;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.UI.Utils;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Rewards.Addons.Data;

using ERROR = GameLibrary.Core.Logging.DebugLogManager;

namespace DRATAVIO.ECDS2017.UI.Components {

    /// <summary>
    /// Pairs a chest animator with the VisualType it represents, so the chest can be looked up by
    /// type.
    /// </summary>
    [Serializable]
    public class BoxAnimationData {
        public Animator boxAnimator;
        public VisualType rewardChestType;
    }

    public class MisteryBoxVisual : MonoBehaviour {

        /// <summary>
        /// Marked Serializable so its listeners can be assigned in the inspector.
        /// </summary>
        [Serializable]
        public class FinishAnimationEvent : UnityEngine.Events.UnityEvent {

        }

        private int m_currentSpriteIndex = 2;

		public GameObject renderToTextureObjects;
		public RawImage rawImage;

		public BoxAnimationData[] visualChests;

		[SerializeField]
        protected Animator BoxAnimator;

        /// <summary>
        /// Names the same animator bool that MisteryBoxAnimationHandler hashes as OpenNewId and
        /// resets on disable.
        /// </summary>
        private const string stateParamName = "OpenNew";

		public FinishAnimationEvent OnSmallOpenAnimationEvent = new FinishAnimationEvent();
		public FinishAnimationEvent OnFullOpenAnimationEvent = new FinishAnimationEvent();

        private Sprite[] m_sprites;
		private RenderToTextureObjectData renderTextureResource;

		private bool m_isOpen = false;

		public void Awake() {
			if(renderToTextureObjects != null) {
				// Moving the objects to the scene root lets them be parented under a pool anchor
				// later, independent of this UI hierarchy.
				renderToTextureObjects.transform.parent = null;
			}
		}

		public void OnEnable() {
			// If the pool is missing or empty, rawImage keeps its current texture and the objects
			// stay where they are, but they are still reset and activated below.
			if(DRATAVIORenderToTexturePool.IsInstanceValid) {
				renderTextureResource = DRATAVIORenderToTexturePool.Instance.GetRenderToTextureObject();
				if(renderTextureResource != null) {
					rawImage.texture = renderTextureResource.cameraReference.targetTexture;

					renderToTextureObjects.transform.parent = renderTextureResource.objetToRenderPosition;
				}
			} 
			// Resets the local transform relative to whatever parent the objects now have, so they
			// sit exactly on the anchor.
			renderToTextureObjects.transform.localPosition = Vector3.zero;
			renderToTextureObjects.transform.localEulerAngles = Vector3.zero;
			renderToTextureObjects.transform.localScale = Vector3.one;

			renderToTextureObjects.SetActive(true);
		}

		public void OnDisable() {
			// The slot is returned only if one was borrowed; the reference itself is left set.
			if(renderTextureResource != null && DRATAVIORenderToTexturePool.IsInstanceValid) {
				DRATAVIORenderToTexturePool.Instance.FreeRenderToTextureObject(renderTextureResource);
			}

			renderToTextureObjects.transform.localPosition = Vector3.zero;
			renderToTextureObjects.transform.localEulerAngles = Vector3.zero;
			renderToTextureObjects.transform.localScale = Vector3.one;

			renderToTextureObjects.SetActive(false);

		}

		public void OnDestroy() {
			Destroy(renderToTextureObjects);
		}

		public void SetRewardVisualRepresentation(RewardItem chestItem) {
			VisualType chestRewardVisual = (VisualType)chestItem.VisualRepresentation;
			// Each entry is matched against the reward type: matches are activated and unmatched
			// ones hidden. When several entries match, the last one becomes BoxAnimator; when none
			// match, all are hidden and BoxAnimator keeps its previous value.
			for (int i = 0; i < visualChests.Length; i++) {
				if (chestRewardVisual == visualChests[i].rewardChestType) {
					BoxAnimator = visualChests[i].boxAnimator;
					BoxAnimator.gameObject.SetActive(true);
					// The parent is activated too, so the chest is visible even if its container
					// was inactive.
					BoxAnimator.transform.parent.gameObject.SetActive(true);
				} else {
					visualChests[i].boxAnimator.gameObject.SetActive(false);
				}
			}
		}

		public void StartIdleAnimation() {
			this.BoxAnimator.enabled = true;
		} // StartIdleAnimation

		public void StartFullOpenAnimation () {
			// Sets the OpenNew bool on the selected animator, the same flag the handler clears on
			// disable.
			if (!m_isOpen) {
				this.BoxAnimator.enabled = true;
				this.BoxAnimator.SetBool(stateParamName, true);
			}
		} // StartFullOpenAnimation

        public void FinishFullOpenAnimation() {
            this.OnFullOpenAnimationEvent.Invoke();
        }

		public void OnOpenAnimationFinish () {
			this.OnFullOpenAnimationEvent.Invoke();

		}
    }
}
