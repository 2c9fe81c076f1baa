/*
 * Debug button that asks the online time addon for the server time. Start disables the button when
 * the addon is missing. A click that the addon accepts shows a querying message and disables the
 * button. OnTimeReceivedEventHandler re-enables it and shows the time's source and value.
 */
using UnityEngine;
using UnityEngine.UI;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.OnLine.Time.Addons;

[RequireComponent(typeof(Button))]
public class Debug_UpdateOnLineTime : MonoBehaviour {

	public UnityEngine.UI.Text DisplayText;

	#region Behaviour Logic
	private GameLibrary.OnLine.Time.Addons.TimeManagerBackendAddon m_theAddon;
	
	private void Start() {
		if(!Singleton<GameApp>.IsInstanceValid) {
			return;
		}

		this.m_theAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(GameLibrary.OnLine.Time.Addons.TimeManagerBackendAddon.ADDON_TOKEN) as GameLibrary.OnLine.Time.Addons.TimeManagerBackendAddon;
		if(this.m_theAddon == null) {
			this.GetComponent<Button>().interactable = false;
		}
	}
	#endregion

	#region External Events

	public void OnClick() {
		if(this.m_theAddon != null) {
			// The label and button change only when the addon accepts the request, so a rejected
			// request leaves the button clickable.
			if(this.m_theAddon.RequestServerTime()) {
				this.DisplayText.text = "Quering...";
				this.GetComponent<Button>().interactable = false;
			}
		}
	}
	
	public void OnTimeReceivedEventHandler(bool _updated, System.DateTime _serverTime) {
		// True prints "Server" and false prints "Cache", followed by the received DateTime.
		this.DisplayText.text = string.Format("({0}) - {1}", _updated ? "Server" : "Cache", _serverTime);
		this.GetComponent<Button>().interactable = true;
	}
	#endregion
}
