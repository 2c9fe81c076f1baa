/*
 * Models a UI window bound to an instantiated prefab. It copies its settings from WindowData,
 * takes the prefab's WindowViewController on Load, and drives show and hide through optional GUI
 * animations. Show and Hide raise pre-events and pick an entry or exit animation, preferring the
 * returning variant when navigation goes backwards. When that animation ends, or at once if none
 * exists, EndPointAnimation finishes the transition: it either foregrounds the window and raises
 * show events, or deactivates it, moves it to the back and raises hide events. Load has to run
 * before the show, hide and layering methods, since they use the rect transform and view
 * controller it stores.
 */
using GameLibrary.Core.UI.Windows.Animation.Component;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.ViewController;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;


namespace GameLibrary.Core.UI.Windows.WindowModel
{
    [Serializable]
    public abstract class Window
    {
        /// <summary>
        /// Background places the window first among its canvas siblings and Foreground places it
        /// last, so in Unity UI a foreground window draws over the others.
        /// </summary>
        public enum WindowVisibility
        {
            Background,
            Foreground
        }

        public string PrefabPath { get; private set; }

        public WindowId WindowId { get; private set; }

        public WindowType WindowType { get; private set; }
        
        public List<GUIAnimation> Animations { get; private set; }

        public bool ResetAtHide { get; private set; }

        /// <summary>
        /// Holds the context now playing, or None when idle. It is reset to None when a non-loop
        /// animation ends, while a loop keeps its context.
        /// </summary>
        public GUIAnimationContext CurrentAnimation { get; private set; }
       
        public WindowViewController ViewController { get; protected set; }
        
        /// <summary>
        /// A window counts as loaded while a view controller is bound; UnLoad clears it again.
        /// </summary>
        public bool IsLoaded { get { return ViewController != null; } }

        /// <summary>
        /// False when unloaded; otherwise it follows the view object's own active flag and ignores
        /// its parents.
        /// </summary>
        public bool IsActive { get { return IsLoaded ? this.ViewController.gameObject.activeSelf : false; } }
        
        /// <summary>
        /// Starts as Background, the enum's default, so the SetBackground call during Load raises
        /// no visibility callbacks the first time.
        /// </summary>
        public WindowVisibility Visibility { get; private set; }

        public bool WillHideAllWindows { get; private set; }

        public bool WillHideAllPopups { get; private set; }

        /// <summary>
        /// Pre-show and pre-hide listeners receive the window and whether navigation goes forward.
        /// </summary>
        public LogicHandlerEvent OnPreShowEvent = new LogicHandlerEvent();

        public LogicHandlerEvent OnPreHideEvent = new LogicHandlerEvent();

        public AnimationHandlerEvent OnAnimationStartWindowManagerEvent = new AnimationHandlerEvent();

        public AnimationHandlerEvent OnAnimationStartEvent = new AnimationHandlerEvent();

        public AnimationHandlerEvent OnAnimationEndWindowManagerEvent = new AnimationHandlerEvent();

        public AnimationHandlerEvent OnAnimationEndEvent = new AnimationHandlerEvent();

        public ViewHandlerEvent OnShowWindowManagerEvent = new ViewHandlerEvent();

        public ViewHandlerEvent OnShowEvent = new ViewHandlerEvent();

        public ViewHandlerEvent OnHideWindowManagerEvent = new ViewHandlerEvent();

        public ViewHandlerEvent OnHideEvent = new ViewHandlerEvent();

        public VisibilityHandlerEvent OnVisibilityChangedEvent = new VisibilityHandlerEvent();

        protected WindowManager m_owner;

        private WindowAnimator windowAnimator;

        private RectTransform rectTransform;

        /// <summary>
        /// Makes the view controller initialize once per load and terminate only after it was
        /// initialized.
        /// </summary>
        private bool m_isInitialized;

        /// <summary>
        /// Set when Show starts and cleared when Hide starts, so repeated calls in the same state
        /// are ignored even while an animation is still running.
        /// </summary>
        private bool m_isShown;

        protected Window(WindowManager _owner, WindowData _windowData)
        {
            m_owner = _owner;

            WindowId = _windowData.WindowId;
            WindowType = _windowData.WindowType;
            PrefabPath = _windowData.PrefabPath;
            Animations = _windowData.Animations;
            ResetAtHide = _windowData.ResetAtHide;
            WillHideAllWindows = _windowData.WillHideAllWindows;
            WillHideAllPopups = _windowData.WillHideAllPopups;
            CurrentAnimation = GUIAnimationContext.None;
        }

        #region Logic methods

        /// <summary>
        /// Parents the instance under the canvas, names it after the window id, and binds and
        /// initializes its view controller. It then places the window at the back, stretched over
        /// the canvas and inactive, so it stays hidden until Show.
        /// </summary>
        internal void Load(GameObject _windowInstance, GameObject _canvas, TranslationManager _translationMgr)
        {
            rectTransform = _windowInstance.GetComponent<RectTransform>();

            rectTransform.SetParent(_canvas.transform);
            _windowInstance.name = WindowId.ToString();

            ViewController = _windowInstance.GetComponent<WindowViewController>();
            
            InitializeComponents(_translationMgr);

            SetBackground();
            ResetPosition();

            _windowInstance.SetActive(false);
        }

        /// <summary>
        /// Terminating first requests a hide; the controller is then dropped so IsLoaded becomes
        /// false.
        /// </summary>
        internal virtual void UnLoad(bool _stopAllCoroutines, bool _cancelAllInvokes)
        {
            TerminateComponents(_stopAllCoroutines, _cancelAllInvokes);
            
            ViewController = null;
        }

        /// <summary>
        /// Returns an already bound view to its hidden starting state without initializing its
        /// controller again.
        /// </summary>
        internal void PostReload()
        {
            GameObject windowInstance = this.ViewController.gameObject;
            windowInstance.SetActive(false);
            SetBackground();
            ResetPosition();
        }

        internal void SetForeground()
        {
            rectTransform.SetAsLastSibling();
            SetVisibility(WindowVisibility.Foreground);
        }

        internal void SetBackground()
        {
            rectTransform.SetAsFirstSibling();
            SetVisibility(WindowVisibility.Background);
        }

        /// <summary>
        /// Does nothing when no view is loaded. The view is reconfigured on every call, but
        /// activation, pre-show events and the entry animation run only when the window is not
        /// already shown. Going back prefers an EntryReturning animation and falls back to Entry.
        /// </summary>
        internal void Show(bool _forwardContext, Window _referenceWindow, WindowConfiguration _configuration = null)
        {
            if (this.ViewController != null)
            {
                ReconfigureView(_configuration);

                if (!m_isShown)
                {
                    m_isShown = true;
                    this.ViewController.gameObject.SetActive(true);
                    this.ViewController.OnPreShow(_forwardContext);
                    OnPreShowEvent.Invoke(this, _forwardContext);

                    if (_forwardContext)
                    {
                        PlayAnimation(GUIAnimationContext.Entry, _referenceWindow);
                    }
                    else
                    {
                        if (GetAnimationOfContext(GUIAnimationContext.EntryReturning, _referenceWindow) != null)
                        {
                            PlayAnimation(GUIAnimationContext.EntryReturning, _referenceWindow);
                        }
                        else
                        {
                            PlayAnimation(GUIAnimationContext.Entry, _referenceWindow);
                        }
                    }
                }                
            }
        }

        internal void ReconfigureView(WindowConfiguration _configuration = null)
        {
            // Static configuration runs before the per-call configuration, which is null when Show
            // was given none.
            ViewController.StaticConfigure();
            ViewController.SetConfiguration(_configuration);
        }

        /// <summary>
        /// Mirrors Show for exit: it acts only while the window is shown, and going back prefers
        /// ExitReturning over Exit.
        /// </summary>
        internal void Hide(bool _forwardContext = false, Window _referenceWindow = null)
        {
            if (m_isShown)
            {
                m_isShown = false;
                this.ViewController.OnPreHide(_forwardContext);
                OnPreHideEvent.Invoke(this, _forwardContext);

                if (_forwardContext)
                {
                    PlayAnimation(GUIAnimationContext.Exit, _referenceWindow);
                }
                else
                {
                    if (GetAnimationOfContext(GUIAnimationContext.ExitReturning, _referenceWindow) != null)
                    {
                        PlayAnimation(GUIAnimationContext.ExitReturning, _referenceWindow);
                    }
                    else
                    {
                        PlayAnimation(GUIAnimationContext.Exit, _referenceWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on a real change: the controller's foreground or background callback runs
        /// first, then the visibility event.
        /// </summary>
        internal void SetVisibility(WindowVisibility _visibility)
        {
            if (_visibility != Visibility)
            {
                Visibility = _visibility;

                switch (_visibility)
                {
                    case WindowVisibility.Foreground:
                    {
                        this.ViewController.OnForeground();
                        break;
                    }
                    case WindowVisibility.Background:
                    {
                        this.ViewController.OnBackground();
                        break;
                    }
                }
                OnVisibilityChangedEvent.Invoke(this, _visibility);
            }
        }

        /// <summary>
        /// Stretches the window to fill its parent with zero offsets and unit scale, undoing any
        /// leftover placement.
        /// </summary>
        private void ResetPosition()
        {
            rectTransform.localPosition = Vector3.zero;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.localScale = Vector3.one;
        }
        #endregion
        
        #region Components methods

        internal virtual void InitializeComponents(TranslationManager _translationMgr)
        {
            if (this.ViewController != null && !m_isInitialized)
            {
                m_isInitialized = true;
                this.ViewController.Initialize(m_owner, _translationMgr, this);
            }
        }

        /// <summary>
        /// The window is hidden before its controller terminates, so the hide path starts even
        /// during unload.
        /// </summary>
        internal virtual void TerminateComponents(bool _stopAllCoroutines, bool _cancelAllInvokes)
        {
            if (this.ViewController != null && m_isInitialized)
            {
                Hide(false, null);
                this.ViewController.Terminate(_stopAllCoroutines, _cancelAllInvokes);
                m_isInitialized = false;
            }
        }

        #endregion

        #region Animation methods

        /// <summary>
        /// Reuses a WindowAnimator already on the view's object and adds one only when none exists.
        /// </summary>
        private void GetOrCreateWindowAnimator()
        {
            if (this.ViewController != null)
            {
                GameObject controllerGameObject = this.ViewController.gameObject;
                var animator = controllerGameObject.GetComponent<WindowAnimator>();
                windowAnimator = animator != null ? animator : controllerGameObject.AddComponent<WindowAnimator>();
            }
        }

        /// <summary>
        /// With a reference window, an animation made for that window's id wins over a generic one
        /// marked WindowId.NullWindow, and among equal matches the last in the list wins. Without a
        /// reference, the first animation of that context is taken whatever its window id. Entries
        /// with no Animation set are always skipped. For example, with Entry entries for NullWindow
        /// and for window B, showing with B as reference plays B's entry.
        /// </summary>
        private GUIAnimation GetAnimationOfContext(GUIAnimationContext _context, Window _referenceWindow)
        {
            GUIAnimation animationContainedInContextNoReferenced = null;
            GUIAnimation animationContainedInContextReferenced = null;

            if (HasAnimationOfContext(_context))
            {
                if (_referenceWindow != null)
                {
                    foreach (var animation in Animations)
                    {
                        if (animation.AnimationContext == _context && animation.WindowId == _referenceWindow.WindowId && animation.Animation != null)
                        {
                            animationContainedInContextReferenced = animation;
                        }

                        if (animation.AnimationContext == _context && animation.WindowId == WindowId.NullWindow && animation.Animation != null)
                        {
                            animationContainedInContextNoReferenced = animation;
                        }
                    }

                    if (animationContainedInContextReferenced != null)
                    {
                        return animationContainedInContextReferenced;
                    }

                    if (animationContainedInContextNoReferenced != null)
                    {
                        return animationContainedInContextNoReferenced;
                    }

                    return null;
                }

                return Animations.FirstOrDefault(a => a.AnimationContext == _context && a.Animation != null);
            }

            return null;
        }

        /// <summary>
        /// True when any entry of the context has an Animation set; entries without one do not
        /// count.
        /// </summary>
        private bool HasAnimationOfContext(GUIAnimationContext _context)
        {
            foreach (var animation in Animations)
            {
                if (animation.AnimationContext == _context)
                {
                    if (animation.Animation != null)
                    {
                        return true;
                    }

                    continue;
                }
            }

            return false;
        }

        /// <summary>
        /// Non-loop animations subscribe the end handler so that their completion finishes the
        /// transition; Loop never does. The animator receives the previous context before
        /// CurrentAnimation is updated. Without a matching animation, entry and exit contexts
        /// complete at once, and Loop does nothing.
        /// </summary>
        private void PlayAnimation(GUIAnimationContext _context, Window _referenceWindow)
        {
            GUIAnimation animation = GetAnimationOfContext(_context, _referenceWindow);

            if (animation != null)
            {
                GetOrCreateWindowAnimator();
                if (_context != GUIAnimationContext.Loop)
                {
                    windowAnimator.OnAnimationEndEvent.AddListener(OnAnimationEndEventHandler);
                }
                windowAnimator.Play(CurrentAnimation, animation);

                CurrentAnimation = animation.AnimationContext;

                OnAnimationStartWindowManagerEvent.Invoke(this, animation.AnimationContext);
                this.ViewController.OnAnimationStart(animation.AnimationContext);
                OnAnimationStartEvent.Invoke(this, animation.AnimationContext); 
            }
            else
            {
                switch (_context)
                {
                    case GUIAnimationContext.Entry:
                    case GUIAnimationContext.Exit:
                    case GUIAnimationContext.EntryReturning:
                    case GUIAnimationContext.ExitReturning:
                    {
                        EndPointAnimation(_context);
                        break;
                    }
                }
            }
        }

        #endregion


        #region Animation

        /// <summary>
        /// Unsubscribes itself so the next animation does not call it twice. It also clears
        /// CurrentAnimation before EndPointAnimation, so a finished entry can start the loop.
        /// </summary>
        private void OnAnimationEndEventHandler(GUIAnimation animation)
        {            
            if (windowAnimator != null)
            {
                windowAnimator.OnAnimationEndEvent.RemoveListener(OnAnimationEndEventHandler);
            }

            OnAnimationEndWindowManagerEvent.Invoke(this, animation.AnimationContext);
            this.ViewController.OnAnimationEnd(animation.AnimationContext);
            OnAnimationEndEvent.Invoke(this, animation.AnimationContext);
            CurrentAnimation = GUIAnimationContext.None;

            EndPointAnimation(animation.AnimationContext);
        }

        /// <summary>
        /// Throws for any context other than the entry, exit and loop ones, such as None.
        /// </summary>
        private void EndPointAnimation(GUIAnimationContext _context)
        {
            switch (_context)
            {
                // Entry animation ends.
                case GUIAnimationContext.Entry:
                case GUIAnimationContext.EntryReturning:
                {
                    // Brought to the front before the show events fire, so listeners see it in the
                    // foreground.
                    this.SetForeground();
                    this.OnShowEvent.Invoke(this);
                    this.OnShowWindowManagerEvent.Invoke(this);
                    this.ViewController.OnShow();

                    // Starts the loop only if no listener above began another animation, for
                    // example a Hide called from an OnShowEvent listener that started an exit
                    // animation.
                    if (CurrentAnimation == GUIAnimationContext.None)
                    {
                        PlayAnimation(GUIAnimationContext.Loop, null);
                    }
                    break;
                }
                // Exit animation ends.
                case GUIAnimationContext.Exit:
                case GUIAnimationContext.ExitReturning:
                {
                    // The controller's OnHide runs before the object is deactivated and moved to
                    // the back.
                    this.ViewController.OnHide();

                    this.ViewController.gameObject.SetActive(false);

                    this.SetBackground();
                    this.ResetPosition();

                    this.OnHideWindowManagerEvent.Invoke(this);
                    this.OnHideEvent.Invoke(this);
                    break;
                }
                case GUIAnimationContext.Loop:
                {
                    break;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }        

        #endregion

        #region Event class

        /// <summary>
        /// Concrete subclasses of the generic UnityEvent types, which Unity serialization needs in
        /// order to store event fields.
        /// </summary>
        [Serializable] public class LogicHandlerEvent : UnityEvent<Window, bool> { }

        [Serializable] public class AnimationHandlerEvent : UnityEvent<Window, GUIAnimationContext> { }

        [Serializable] public class ViewHandlerEvent : UnityEvent<Window> { }

        [Serializable] public class VisibilityHandlerEvent : UnityEvent<Window, WindowVisibility> { }

        #endregion
    }
}
