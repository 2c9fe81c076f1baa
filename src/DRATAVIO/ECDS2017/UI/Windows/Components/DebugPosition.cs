/*
 * A debug label that shows the translated beta header, with newlines turned into spaces, followed
 * by the car's x and z position and its yaw. These values are rewritten every LateUpdate while a
 * CarLoader reference is held.
 */
using UnityEngine;
using TMPro;
using GameLibrary.Core.UI.Localization;
using DRATAVIO.ECDS2017.Gameplay;

namespace DRATAVIO.ECDS2017.UI.Windows.Components {
	[RequireComponent(typeof(TMPro.TMP_Text))]
	public class DebugPosition : LocalizableMonoBehaviour {

		protected override bool AutoTranslateOnEnable { get { return true; } }

		protected override void DoTranslateImpl() {
			this.m_betaString = TranslationMgr.GetString("STR_BETA_HEADER").Replace("\n", " ");
		}

		private void Awake() {
			this.m_debugLabel = GetComponent<TMPro.TMP_Text>();
		}

		public void OnLoadFinishedEventHandler() {
			Destroy(this.gameObject);
			this.m_carLoader = FindObjectOfType<CarLoader>();
		}

		private void LateUpdate() {
			if(this.m_carLoader != null) {
				Transform _car = this.m_carLoader.CarTransform;
				// Each "{n:0}" rounds to a whole number; for example x 12.4, z -40.6 and yaw 89.7
				// give "(12, -41) [90]" after the header.
				this.m_debugLabel.text = string.Format("{0} ({1:0}, {2:0}) [{3:0}]",
				                                       this.m_betaString,
				                                       _car.position.x,
				                                       _car.position.z,
				                                       _car.rotation.eulerAngles.y);
			}
		}

		#region Internal Variables
		private TMPro.TMP_Text m_debugLabel;
		private CarLoader m_carLoader;
		private string m_betaString;
		#endregion
	}
}
