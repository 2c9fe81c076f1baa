/*
 * Shows a localized loading warning while substances are generated and passes the loader's shared
 * static events on to this object's own events, which can be wired in the inspector. It subscribes
 * on enable and unsubscribes on disable. The panel appears on the first progress report and hides
 * when ready fires.
 */
using GameLibrary.Core.UI.Localization;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.MaterialTools
{
	public class SubstanceLoaderProxy : LocalizableMonoBehaviour 
	{
		[Header("Warning")]
		public GameObject WarningParent;
		public TMP_Text WarningLabel;

		protected override bool AutoTranslateOnEnable
		{
			get { return true; }
		}

		protected override void DoTranslateImpl()
		{
			// Sets the warning text from the translation key on enable, because
			// AutoTranslateOnEnable returns true.
			WarningLabel.text = TranslationMgr.GetString("STR_SUBSTANCE_LOADING");
		}

		[Space]
		public SubstanceLoader.SubstanceProcessEvent OnSubstanceProcessEvent = new SubstanceLoader.SubstanceProcessEvent();
		public SubstanceLoader.SubstanceReadyEvent OnSubstanceReadyEvent = new SubstanceLoader.SubstanceReadyEvent();

		protected override void OnEnable()
		{
			base.OnEnable();
			// The panel starts hidden, even if loading is already under way, and shows on the next
			// progress report.
			WarningParent.gameObject.SetActive(false);
			SubstanceLoader.OnSubstanceProcessEvent.AddListener(OnSubstanceProcessEventHandler);
			SubstanceLoader.OnSubstanceReadyEvent.AddListener(OnSubstanceReadyEventHandler);
		}

		protected override void OnDisable()
		{
			// Removes the same two handlers that OnEnable added, so a disabled object keeps no
			// stale listener on the static events.
			SubstanceLoader.OnSubstanceReadyEvent.RemoveListener(OnSubstanceReadyEventHandler);
			SubstanceLoader.OnSubstanceProcessEvent.RemoveListener(OnSubstanceProcessEventHandler);
			base.OnDisable();
		}

		void OnSubstanceProcessEventHandler(float _progress)
		{
			WarningParent.gameObject.SetActive(true);
			OnSubstanceProcessEvent.Invoke(_progress);
		}

		void OnSubstanceReadyEventHandler()
		{
			WarningParent.gameObject.SetActive(false);
			OnSubstanceReadyEvent.Invoke();
		}
	}
}
