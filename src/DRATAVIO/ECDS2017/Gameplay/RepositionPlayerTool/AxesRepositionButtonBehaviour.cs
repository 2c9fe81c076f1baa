/*
 * Drives the respawn button. It starts disabled, follows the OnResSpawnEnabled event from
 * AxesRepositionCarBehaviour, and on press finds the camera's player car and calls its respawn.
 * The static ECDS1_RESPAWN switch selects ECDS1_ReSpawn instead of ReSpawn, swaps the button
 * sprites in Awake, and makes the button interactable whenever the event fires.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool
{
    [RequireComponent(typeof(Button))]
    public class AxesRepositionButtonBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Static, so it must be set before Awake runs for the sprite swap to apply.
        /// </summary>
        public static bool ECDS1_RESPAWN = false;
        AxesRepositionCarBehaviour repositionBehaviour;
        RCC_Camera cameraReference;
        Button m_button;
        public RCC_UIController buttonController;

        public Sprite ECDS1_RespawnSpriteUnpressed;
        public Sprite ECDS1_RespawnSpritePressed;

        void Awake()
        {
            m_button = GetComponent<Button>();
            AxesRepositionCarBehaviour.OnResSpawnEnabled += OnResSpawnEnabledHandler;
            m_button.interactable = false;
            
            if( ECDS1_RESPAWN && buttonController != null ){
                buttonController.PressedSprite = ECDS1_RespawnSpritePressed;
                buttonController.UnpressedSprite = ECDS1_RespawnSpriteUnpressed;
            }
        }

        private void OnDestroy()
        {
            // The event is static, so without unsubscribing it would keep calling this destroyed
            // button.
            AxesRepositionCarBehaviour.OnResSpawnEnabled -= OnResSpawnEnabledHandler;
        }

        public void RepositionCar()
        {
            if (!cameraReference)
            {
                // The camera is looked up once and then cached.
                cameraReference = FindObjectOfType<RCC_Camera>();
            }
            repositionBehaviour = cameraReference.playerCar.GetComponent<AxesRepositionCarBehaviour>();

            if (repositionBehaviour)
            {
                if( ECDS1_RESPAWN ){
                    repositionBehaviour.ECDS1_ReSpawn();
                } else {
                    repositionBehaviour.ReSpawn();
                }
            }
        }

        private void OnResSpawnEnabledHandler(bool enabled)
        {
            if(ECDS1_RESPAWN){
                m_button.interactable = true;
            } else {
            m_button.interactable = enabled;
            }
        }
    }
}
