/*
 * Loads the scene at build index 0 when LoadScene0 is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadFirstScene : MonoBehaviour {
	public void LoadScene0() {
		SceneManager.LoadScene(0);
	}
}
