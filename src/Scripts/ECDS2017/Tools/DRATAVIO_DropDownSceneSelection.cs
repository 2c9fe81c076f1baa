/*
 * Button handler that passes the dropdown's selected index to the demo script, then changes scene.
 */
using UnityEngine.UI;
using UnityEngine;

public class DRATAVIO_DropDownSceneSelection : MonoBehaviour 
{
	public RCC_Demo mainUIscript;
	public Dropdown option;

	public void buttonPressed()
	{
		mainUIscript.SelectScene(option.value);
		mainUIscript.ChangeScene();
	}
}
