/*
 * Starts an additive async load of the named scene whenever any collider enters the trigger,
 * unless a loaded scene already has that name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATAVIO.ECDS2017.SceneTools
{
    public class LoadSceneByName : MonoBehaviour
    {

        public string sceneNameToLoad;

        void OnTriggerEnter(Collider Other)
        {
            // The string must match the coroutine method's name exactly.
            StartCoroutine("LoadScene");
        }

        IEnumerator LoadScene()
        {
            // Waits one frame before scanning the loaded scenes.
            yield return null;
            bool alreadyLoaded = false;
            for (int i = 0; i < SceneManager.sceneCount; i++){
                if (SceneManager.GetSceneAt(i).name == sceneNameToLoad){
                    alreadyLoaded = true;
                }
            }
            if (!alreadyLoaded){
                SceneManager.LoadSceneAsync(sceneNameToLoad, LoadSceneMode.Additive);
            }
        }
    }
}
