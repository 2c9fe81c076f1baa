using UnityEngine;
using UnityEngine.UI;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core;
using DRATAVIO.ECDS2017.SaveGame.Data;
using TMPro;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    /// <summary>
    /// A component that shows the translated title and subtitle of the free roam entry point.
    /// </summary>
    public class FreeRoamEntryPointOffer : GameLibrary.Core.UI.Localization.LocalizableMonoBehaviour
    {
		public TMP_Text Title;

		public TMP_Text SubTitle;

		#region API

		/// <summary>
		/// True so the title and subtitle are set whenever the component is enabled.
		/// </summary>
		protected override bool AutoTranslateOnEnable
		{
			get { return true; }
		}

		protected override void DoTranslateImpl()
		{
			// Title and SubTitle must both be assigned in the inspector.
			Title.text = TranslationMgr.GetString ("STR_FREE_ROAM_TITLE");
			SubTitle.text = TranslationMgr.GetString ("STR_STR_FREE_ROAM_SUBTITLE");
		}

		#endregion

    }
}
