using GameLibrary.Core.UI.Localization;
using TMPro;

namespace DRATAVIO.ECDS2017.UI.Components
{
	public class Go2GarageToast : LocalizableMonoBehaviour
	{
		#region Public properties

		public TMP_Text EnterButtonLabel;

		#endregion



		#region Unity API
		#endregion



		#region Protected methods

		/// <summary>
		/// Labels are re-translated each time the toast is enabled, so a language change shows on
		/// the next appearance.
		/// </summary>
		protected override bool AutoTranslateOnEnable
		{
			get { return true; }
		}
		#endregion


		#region Public methods
		#endregion


		#region Internal methods

		/// <summary>
		/// Translate the object by changing its language Id or its text.
		/// </summary>
		protected override void DoTranslateImpl()
		{
			// The key is fixed and needs no state, so unlike ChallengeToast there is no guard.
			EnterButtonLabel.text = TranslationMgr.GetString("STR_GO_2_GARAGE");
		}
		#endregion
	}
}
