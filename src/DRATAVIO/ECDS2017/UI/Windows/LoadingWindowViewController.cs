/*
 * Runs the loading screen: it cycles random background screens and localized tips while shown,
 * shows app progress as a percentage, and, when its configuration asks, loads the next level's
 * substances before starting that level. DynamicConfigure sets up the substance path, and OnShow
 * starts the tips coroutine on the GameApp instance. OnHide stops the substance loader, clears its
 * listeners and ends the coroutine. The progress listener is held from OnInitialize until
 * OnTerminate.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Utils.CustomYields;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameLibrary.Core.App.Utils;
using DRATAVIO.ECDS2017.Gameplay.MaterialTools;
using GameLibrary.Core.UI.Windows.ViewController;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class LoadingWindowViewController : GameLibrary.Core.UI.Windows.ViewController.LoadingWindowViewController
    {
        /*----------------------------------------------------------------------*/
        // INSPECTOR PROPERTIES (settable from the Editor)
        /*----------------------------------------------------------------------*/
        [Header( "Loading Screens" )]
        public RawImage LoadingScreen;
        public Texture2D[] Screens;
        public TMP_Text LoadingLabel;
        public TMP_Text LoadinProgressLabel;

        [Header( "Tips" )]
        public TMP_Text TipText;

        [Header("BETA")]
        public TMP_Text BetaVersionLabel;
        public TMP_Text BetaWarningLabel;
                
        /// <summary>
        /// Seconds between tips; with the default of 3 tips per screen, the background changes
        /// every third tip, about every 15 seconds.
        /// </summary>
        public float timeForNextTip = 5f;
        public int tipsPerScreen = 3;
        /// <summary>
        /// Filled in OnTranslate, and UpdateTips picks from it, so translation has to run before
        /// the window shows.
        /// </summary>
        private string[] m_tips;

        [Header( "Substances and Scene" )]
        public SubstanceLoader SubstanceLoader;
        public WaitForNextLevel NextLevelLoader;

        /*----------------------------------------------------------------------*/
        // PRIVATE VARIABLES
        /*----------------------------------------------------------------------*/
        private System.Collections.IEnumerator m_updateTipsCoroutine;

        /*----------------------------------------------------------------------*/
        // VIEWCONTROLLER LIFECYCLE
        /*----------------------------------------------------------------------*/
        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            // Eight fixed keys; adding a tip means adding its key here.
            m_tips = new string[]
            {
                TranslationMgr.GetString( "STR_LOADING_TIP_1" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_2" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_3" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_4" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_5" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_6" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_7" ),
                TranslationMgr.GetString( "STR_LOADING_TIP_8" ),
            };

            LoadingLabel.text = TranslationMgr.GetString( "STR_LOADING" );
            // The version label is optional in the layout; the warning label is expected to be
            // present.
            if( BetaVersionLabel != null )
            {
                BetaVersionLabel.text = TranslationMgr.GetString( "STR_BETA_HEADER" );
            }
            BetaWarningLabel.text = TranslationMgr.GetString( "STR_BETA_BODY" );
        }

        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            Singleton<GameApp>.Instance.OnAppProgressEvent.AddListener( OnAppProgressEventHandler );
        }

        protected internal override void OnTerminate()
        {
            // During shutdown the app may already be gone, so the listener is removed only while
            // the singleton is valid.
            if( Singleton<GameApp>.IsInstanceValid )
            {
                Singleton<GameApp>.Instance.OnAppProgressEvent.RemoveListener( OnAppProgressEventHandler );
                
            }

            base.OnTerminate();
        } 
        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();
            // Substance loading is set up here, before OnShow, from the configuration assigned for
            // this showing.
            ProcessSubstances();
        }
        protected internal override void OnShow()
        {
            base.OnShow();

            // The field is stored before the coroutine starts, because UpdateTips loops only while
            // it is non-null.
            m_updateTipsCoroutine = UpdateTips();
            Singleton<GameApp>.Instance.StartCoroutine( m_updateTipsCoroutine );
        }
        protected internal override void OnHide()
        {
            // Stops loading and clears every listener, including a pending one-shot from
            // ProcessSubstances, so hiding early does not go on to load the next level.
            SubstanceLoader.StopRunning();
            SubstanceLoader.OnSubstanceReadyEvent.RemoveAllListeners();
            Singleton<GameApp>.Instance.StopCoroutine( m_updateTipsCoroutine );
            // Setting the field to null also ends the UpdateTips loop.
            m_updateTipsCoroutine = null;

            base.OnHide();
        }
 
        /// <summary>
        /// Update method for the tips on the loading screen
        /// </summary>
        System.Collections.IEnumerator UpdateTips()
        {
            // Starting at tipsPerScreen forces a screen pick on the first pass.
            int tipsChanged = tipsPerScreen;

            while( m_updateTipsCoroutine != null )
            {
                //if it's time to change the screen
                if( tipsChanged >= tipsPerScreen )
                {
                    tipsChanged = 0;
                    // The integer Random.Range excludes its upper bound, so any index can come up;
                    // Screens and m_tips must not be empty.
                    LoadingScreen.texture = Screens[Random.Range( 0, Screens.Length )];
                }

                TipText.text = m_tips[Random.Range( 0, m_tips.Length )];
                tipsChanged++;

                // Wait4SecondsRealtime gives the pause between tips.
                yield return new Wait4SecondsRealtime( timeForNextTip );
            }
        }

        private void ProcessSubstances()
        {
            // A direct cast: a configuration of another type throws, and a missing one gives null
            // and returns early.
            LoadingWindowViewConfiguration cfg = ( LoadingWindowViewConfiguration )Configuration;
            if( cfg == null || !cfg.LoadSubstances4Level)
            {
                return;
            }

            // Declared as null first so the delegate can refer to itself and unsubscribe on its
            // first call, which makes it fire only once.
            UnityAction onSubstanceReady = null;
            onSubstanceReady = delegate ()
            {
                SubstanceLoader.OnSubstanceReadyEvent.RemoveListener( onSubstanceReady );
                // The next level loads only after the substances report ready.
                cfg.NextLevelLoader.LoadNextLevel();                
            };
            SubstanceLoader.OnSubstanceReadyEvent.AddListener( onSubstanceReady );

            SubstanceLoader.LoadSceneSubstances( cfg.NextLevelLoader.LevelIndex );
        }

        private void OnAppProgressEventHandler( float _progress, string _msg )
        {
            // Progress arrives as a fraction, so 0.5 shows as '50%'.
            LoadinProgressLabel.text = string.Format( "{0}%", _progress*100f);
        }
    }
}
