/*
 * Test menu for creating or loading a save. OnEnable disables the Load button. The app-ready
 * handler re-enables it only when GameApp reports that a game can be loaded. The Create and Load
 * clicks forward requests to GameApp. OnLoadOrNewEvent hides this menu and shows NextWindow. The
 * public handlers are called from outside this class, so they must be wired in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

using GameLibrary.Core.Utils;
using GameLibrary.Core.App;

namespace Extreme2017.Testing.SaveGame.UI {

	public class MenuLogic : MonoBehaviour {

		#region Buttons
		[Tooltip("Grab the Create Game Button")]
		public Button CreateButton;
		[Tooltip("Grab the load Game Button")]
		public Button LoadButton;

		
		[Tooltip("Go trough this window when the user hit New or Load button")]
		public RectTransform NextWindow;
		#endregion

		#region App Manage Events
		public void OnAppReadyEventHandler() {
			if (Singleton<GameApp>.IsInstanceValid) {
				this.LoadButton.interactable = true;
				// The final value is CanLoadGame, so the button stays disabled when there is no
				// save.
				this.LoadButton.interactable = Singleton<GameApp>.Instance.CanLoadGame;
			} // if
		} // OnAppReadyEventHandler
		
		private void OnEnable() {
			this.LoadButton.interactable = false;
			this.LoadButton.interactable = false;
		} // OnEnable
		#endregion

		#region Clicks
		public void CreateClick() {
			if (Singleton<GameApp>.IsInstanceValid) {
				Singleton<GameApp>.Instance.RequestNewGame(null);
			} // if
		} // CreateClick

		public void LoadClick() {
			if (Singleton<GameApp>.IsInstanceValid) {
				Singleton<GameApp>.Instance.RequestLoadGame(null);
			} // if
		} // LoadClick
		#endregion

		#region Event Handlers
		public void OnLoadOrNewEvent() {
			this.gameObject.SetActive(false);
			this.NextWindow.gameObject.SetActive(true);
		} // OnLoadOrNewEvent
		#endregion
	} // MenuLogic
} // Extreme2017.Testing.SaveGame.UI
