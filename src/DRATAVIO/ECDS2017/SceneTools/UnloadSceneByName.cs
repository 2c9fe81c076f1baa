/*
 * Starts an async unload of the named scene when any collider enters the trigger, provided a
 * loaded scene has that name, after a one-frame wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATAVIO.ECDS2017.SceneTools
{
    public class UnloadSceneByName : MonoBehaviour
    {

        public string sceneNameToUnload;
        
        void OnTriggerEnter(Collider Other)
        {
            // The string must match the method name UnLoadScene exactly.
            StartCoroutine("UnLoadScene");
        }

        IEnumerator UnLoadScene()
        {
            yield return null;
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                if (SceneManager.GetSceneAt(i).name == sceneNameToUnload){
                    SceneManager.UnloadSceneAsync(sceneNameToUnload);
                }
            }
        }
    }
}
