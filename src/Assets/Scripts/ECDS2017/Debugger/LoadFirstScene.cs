using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using ERROR = GameLibrary.Core.Logging.DebugLogManager;

public class LoadFirstScene : MonoBehaviour {
	public void LoadScene0() {
		SceneManager.LoadScene(0);
	}
}
