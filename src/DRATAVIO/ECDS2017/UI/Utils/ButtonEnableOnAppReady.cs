/*
 * Keeps a button non-interactable until the application reports it is ready. Awake disables it.
 * Start subscribes to OnAppReadyEvent, and OnEnable checks IsReady directly, so a button enabled
 * after the app became ready is still updated. OnDestroy removes the listener.
 */
using UnityEngine;
using UnityEngine.UI;

using GameLibrary.Core.App;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.UI.Utils {

	[RequireComponent(typeof(Button))]
	public class ButtonEnableOnAppReady : MonoBehaviour {
		public bool EnableOnlyIfHaveSave;
		private Button m_theButton;

		#region Behaviour Logic
		private void Awake() {
			this.m_theButton = GetComponent<Button>();
			this.m_theButton.interactable = false;
		}

		private void Start() {
			if(Singleton<GameApp>.IsInstanceValid) {
				Singleton<GameApp>.Instance.OnAppReadyEvent.AddListener(this.OnAppReadyEventHandler);
			} else {
				Debug.LogError("[ButtonEnableOnAppReady] - Can´t grab the Application");
			}
		}
		
		private void OnEnable() {
			if(Singleton<GameApp>.Instance.IsReady) {
				this.OnAppReadyEventHandler();
			}
		}

		private void OnDestroy() {
			if(Singleton<GameApp>.IsInstanceValid) {
				Singleton<GameApp>.Instance.OnAppReadyEvent.RemoveListener(this.OnAppReadyEventHandler);
			}
		}
		#endregion

		#region External Event Handler
		private void OnAppReadyEventHandler() {
			// With EnableOnlyIfHaveSave false the button always becomes interactable; with it
			// true, it follows CanLoadGame.
			this.m_theButton.interactable = !EnableOnlyIfHaveSave || Singleton<GameApp>.Instance.CanLoadGame;
		}
		#endregion
	}
}
