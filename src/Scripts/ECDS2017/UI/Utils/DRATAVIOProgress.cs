/*
 * Displays a 0-to-1 progress value as a whole percentage and shows "100%" when the ready event
 * arrives.
 */
using UnityEngine;
using TMPro;
using GameLibrary.Core.Utils;
using GameLibrary.Core.UI.Windows;
using UnityEngine.UI;
using GameLibrary.Core.App;

public class DRATAVIOProgress : MonoBehaviour {
	public TextMeshProUGUI progressText;

	public void OnSubstanceProgressEventHandler(float _progress) {
		// The "00" format rounds and pads to two digits; for example 0.456 gives "46%" and 0.05
		// gives "05%".
		this.progressText.text = (_progress * 100).ToString("00") + "%";
	}
	public void OnSubstanceReadyEventHandler() {
		this.progressText.text = "100%";
	}
}
