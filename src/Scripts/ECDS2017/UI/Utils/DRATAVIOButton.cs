/*
 * Button subclass that tints lbText with labelColorClick while pressed and restores the colour
 * cached in Awake when the pointer is released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using TMPro;



[AddComponentMenu("UI/DRATAVIOButton", 25)]
public class DRATAVIOButton : Button {
	public TextMeshProUGUI lbText;
	public Color labelColorClick;

	private Color cachedColor;

	protected override void Awake() {
		base.Awake();
		// The colour is cached only once, so any later change to the label colour is overwritten
		// on the next release.
		cachedColor = lbText.color;
	} // Awake

	public override void OnPointerDown(PointerEventData eventData) {
		base.OnPointerDown(eventData);
		ChangeButtonAppareance();
	}// OnPointerDown


	public override void OnPointerUp(PointerEventData eventData) {
		base.OnPointerUp(eventData);
		RestoreButtonAppareance();
	} // OnPointerUp

	void RestoreButtonAppareance () {
		lbText.color = cachedColor;
	} // RestoreButtonAppareance

	void ChangeButtonAppareance () {
		lbText.color = labelColorClick;
	} // ChangeButtonAppareance
}
