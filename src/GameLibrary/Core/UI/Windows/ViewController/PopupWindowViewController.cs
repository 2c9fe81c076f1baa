/*
 * Base controller for popups that can show a rendered texture behind the popup in a RawImage. When
 * that image is assigned, the current gameplay camera is switched off on show and back on at
 * pre-hide. The popup closes itself through the window manager using its window id.
 */
using UnityEngine;
using UnityEngine.UI;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.WindowModel;

namespace GameLibrary.Core.UI.Windows.ViewController
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    public abstract class PopupWindowViewController : WindowViewController
    {
        //-----------------------------------------------------------------------
        // Inspector
        //-----------------------------------------------------------------------        
        [Header("Popup")]
        public GUIInputBack InputBack;

        /// <summary>
        /// Optional. When it is null, no background texture is applied and the gameplay camera is
        /// never toggled.
        /// </summary>
        [SerializeField]
        private RawImage backgroundEffectImage = null;

        //-----------------------------------------------------------------------
        // Public Methods
        //-----------------------------------------------------------------------
        public void Initialize(WindowManager _owner, TranslationManager _translationMgr, Window _window, Texture2D _effect)
        {
            // The base Initialize stores the references and runs OnInitialize before the effect
            // texture is applied.
            Initialize(_owner, _translationMgr, _window);
            UpdateEffect(_effect);
        }

        public void UpdateEffect(Texture2D _effect)
        {
            if (backgroundEffectImage == null)
            {
                return;
            }

            if (_effect != null)
            {
                SetBackground(_effect);
            }
            else
            {
                // A null texture keeps the image's enabled state but makes it fully transparent,
                // which hides any earlier effect.
                backgroundEffectImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
        }

        internal void DestroyRenderedEffect(Texture2D _renderedEffect)
        {
            // Destroys the given texture object through Unity; the caller chooses which texture to
            // pass and when.
            Destroy(_renderedEffect);
        }

        //-----------------------------------------------------------------------
        // Parents Override
        //-----------------------------------------------------------------------
        protected internal override void OnShow()
        {
            base.OnShow();

            if (backgroundEffectImage != null)
            {
                // Paired with the reactivation in OnPreHide; both happen only when the background
                // image is assigned.
                WindowMgr.ActivateCurrentGameplayCamera(false);
            }
        }

        protected internal override void OnPreHide(bool _forward)
        {
            if (backgroundEffectImage != null)
            {
                // The camera is turned back on before the base pre-hide runs.
                WindowMgr.ActivateCurrentGameplayCamera(true);
            }
            
            base.OnPreHide(_forward);
        }

        //-----------------------------------------------------------------------
        // Popup
        //-----------------------------------------------------------------------
        protected void ClosePopup()
        {
            // Asks the window manager to close this popup by its window id, using the
            // ExecuteIfReady navigation priority.
            WindowMgr.ClosePopup(Window.WindowId, NavigationActionPriority.ExecuteIfReady);
        }
                
        private void SetBackground(Texture2D _texture)
        {
            if (backgroundEffectImage != null)
            {
                backgroundEffectImage.enabled = true;

                // Full white opacity undoes the transparency that UpdateEffect sets for a null
                // texture.
                backgroundEffectImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                backgroundEffectImage.texture = _texture;
                backgroundEffectImage.color = Color.white;
            }
        }
    }
}
