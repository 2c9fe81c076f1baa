/*
 * Drives a Unity UI made of navigation windows, stacked popups and one loading overlay, all built
 * from a configuration. Initialize instantiates the canvas, creates the window objects, links
 * navigation connections and shows the initial window. NavigateTo, Back and ClosePopup are dropped
 * or queued while a window animates or a popup is being prepared. Windows then raise show and hide
 * callbacks, and these replay queued actions one at a time and apply the load and unload
 * strategies. History is kept newest first and decides where Back goes. Popups with an effect path
 * first capture the gameplay camera's view into a texture before they are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.UI.Addons.Config;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.Controller.MemoryManagement;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Core.UI.Windows.WindowModel;
using GameLibrary.Core.Utils;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace GameLibrary.Core.UI.Windows.Controller
{
	public class WindowManager
	{
		/// <summary>
		/// Set true only at the end of a successful Initialize; NavigateTo, Back, ClosePopup and
		/// Reconfigure all return early while it is false.
		/// </summary>
		public bool Initialized { get; private set; }
		public Canvas Canvas { get; private set; }

		//The current active, visible screen
		public NavigationWindow CurrentWindow { get; private set; }

		//The history of the windows and their data
		public List<WindowId> WindowHistory { get; private set; }


		//Current popup visible
		public PopupWindow CurrentPopup { get; private set; }

		//Stack of the popups currently shown, the topmost first
		public List<PopupWindow> PopupStack { get; private set; }


		//Windows that must modify UI or UIElements are push in here to be executed next
		//after current window or popup is ready.
		public List<WindowAndNavigationAction> NavigationQueue { get; private set; }

		/// <summary>
		/// MonoBehaviour that parents the canvas and runs every coroutine this manager starts: the
		/// load daemons, popup display and the screenshot.
		/// </summary>
		private readonly MonoBehaviour m_owner;
		private TranslationManager m_translationMgr;
		private UIBackendAddonConfig m_cfg;
		private GameObject m_canvasGameObject;
		private GameObject m_windowsParent;
		private GameObject m_popupsParent;

		private bool m_isAnimating;

		/// <summary>
		/// True from SetPopup until ShowPopup shows the popup. Both of those write this field
		/// directly, so those two changes don't raise OnStateChangedEvent.
		/// </summary>
		private bool m_isProcessingPopup;

		/// <summary>
		/// Every window built from the configuration, in configuration order. GetWindow searches
		/// this list, and the lists below only hold its members.
		/// </summary>
		private readonly List<Window> m_windows = new List<Window>();
		/// <summary>
		/// Windows that reported an animation start and no matching end yet; CheckAnimationState
		/// reads this list.
		/// </summary>
		private readonly List<Window> m_windowsInAnimation = new List<Window>();
		/// <summary>
		/// Loaded and unloaded are updated as a pair by RegisterWindowAsLoaded/Unloaded; membership
		/// in m_windowsLoaded is what LoadWindow and UnLoadWindow test.
		/// </summary>
		private readonly List<Window> m_windowsLoaded = new List<Window>();
		private readonly List<Window> m_windowsUnloaded = new List<Window>();
		/// <summary>
		/// Pending work for the preload and unload strategies. Entries leave these lists when
		/// processed, even when the prefab is missing or the window is still active.
		/// </summary>
		private readonly List<Window> m_windowsToLoad = new List<Window>();
		private readonly List<Window> m_windowsToUnload = new List<Window>();

		/// <summary>
		/// Category and Delay for preloading and for unloading, both taken from the configuration
		/// in Initialize.
		/// </summary>
		private MemoryManager m_preLoadManagement;
		private MemoryManager m_unLoadManagement;

		/// <summary>
		/// Guards so that at most one PreLoadDaemon loop and one PostUnLoadDaemon loop run at a
		/// time; a second start exits at once.
		/// </summary>
		private bool m_preLoadDaemonRunning;
		private bool m_postUnLoadDaemonRunning;

		//EVENTS
		[Serializable]
		public class WindowManagerStateHandlerEvent : UnityEvent<bool>
		{
		}

		[Serializable]
		public class WindowManagerBackHandlerEvent : UnityEvent<BackResult, WindowId, WindowId>
		{
		}

		[Serializable]
		public class DaemonFinishedHandlerEvent : UnityEvent
		{
		}

		/// <summary>
		/// Outcome passed as the first argument of OnBackEvent. It is followed by the window left
		/// (None when nothing was left) and the window now on top.
		/// </summary>
		public enum BackResult
		{
			NavigationCantGoBack = 0,
			NavigationBack = 1,
			PopupCantBeDissmissed = 2,
			PopupBack = 3
		}

		/// <summary>
		/// Raised with IsReady whenever IsAnimating or IsProcessingPopup is set through its
		/// property, and after each CheckNavigationQueue pass.
		/// </summary>
		public WindowManagerStateHandlerEvent OnStateChangedEvent = new WindowManagerStateHandlerEvent();
		public WindowManagerBackHandlerEvent OnBackEvent = new WindowManagerBackHandlerEvent();
		/// <summary>
		/// Passed to ScreenUtils.ScreenToTexture when a popup effect is captured; Initialize sets
		/// it.
		/// </summary>
		private int m_effectDownsampleFactor = 1;

		/// <summary>
		/// Only creates the history, popup and queue lists; navigation does nothing until
		/// Initialize succeeds.
		/// </summary>
		public WindowManager(MonoBehaviour _owner, TranslationManager _translationMgr)
		{
			m_owner = _owner;
			m_translationMgr = _translationMgr;
			WindowHistory = new List<WindowId>();
			PopupStack = new List<PopupWindow>();
			NavigationQueue = new List<WindowAndNavigationAction>();
		}

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="_cfg">Configuration</param>
		/// <param name="_effectDownSampleFactor">Divide the effect image size by this number, kind of arbitraty scale</param>
		public void Initialize(UIBackendAddonConfig _cfg, int _effectDownSampleFactor = 1)
		{
			// Initialized is never reset, so any later call is ignored, including one with a
			// different configuration.
			if (Initialized)
				return;

			m_cfg = _cfg;
			if (m_canvasGameObject == null)
			{
				// Without a canvas prefab, Initialize stops here and Initialized stays false, so
				// all navigation calls keep returning early.
				if (m_cfg.CanvasPrefab == null)
					return;

				m_canvasGameObject = Object.Instantiate(m_cfg.CanvasPrefab);
				m_canvasGameObject.transform.SetParent(m_owner.transform);

				Canvas = m_canvasGameObject.GetComponent<Canvas>();

				// Separate parents let HideAllWindows and HideAllPopups toggle each layer with a
				// single SetActive.
				m_windowsParent = CreateUIParent("Windows Parent");
				m_popupsParent = CreateUIParent("Popups Parent");
			}

			m_effectDownsampleFactor = _effectDownSampleFactor;

			// The windows must exist before GetWindow is used below for the loading and initial
			// windows.
			GenerateWindowsFromCFG();

			WindowHistory.Clear();

			m_preLoadManagement = new MemoryManager(_cfg.PreLoadStrategy, _cfg.PreLoadDelay);
			m_unLoadManagement = new MemoryManager(_cfg.UnLoadStrategy, _cfg.UnLoadDelay);

			// The loading window is loaded at once, ahead of any strategy, and ExecutePostUnoad
			// never lets it be unloaded.
			if (m_cfg.LoadingWindow != WindowId.None)
			{
				LoadingWindow = GetWindow(m_cfg.LoadingWindow) as LoadingWindow;
				if (LoadingWindow != null)
				{
					LoadWindow(LoadingWindow);
				}
			}

			// SetWindow doesn't check Initialized, so it can show the initial window here;
			// ShowWindow loads the window's prefab on demand.
			SetWindow(m_cfg.InitialWindow, HistoryAction.Add);

			Initialized = true;

			//For the semaphore in UnLoadDaemon
			m_windowsUnloaded.AddRange(m_windows);

			// Runs the preload strategy once for the initial window; after that it runs on every
			// window show callback.
			CheckWindowsToLoad();
		}


		/// <summary>
		/// Windows and popups have their own parent to manage them
		/// Just enable and disable the parent object
		/// </summary>
		public void ShowAllWindows()
		{
			m_windowsParent.SetActive(true);
		}

		public void HideAllWindows()
		{
			m_windowsParent.SetActive(false);
		}

		public void ShowAllPopups()
		{
			m_popupsParent.SetActive(true);
		}

		public void HideAllPopups()
		{
			m_popupsParent.SetActive(false);
		}

		/// <summary>
		/// Gets the window if it is the current window or a popup in the popup stack
		/// </summary>
		/// <param name="_windowId"></param>
		/// <returns></returns>
		public Window GetActiveWindow(WindowId _windowId)
		{
			// Relies on CurrentWindow being non-null, as it is after an initial window has been
			// set.
			if (CurrentWindow.WindowId == _windowId)
			{
				return CurrentWindow;
			}

			//Search in popus
			foreach (PopupWindow popup in PopupStack)
			{
				if (popup.WindowId == _windowId)
				{
					return popup;
				}
			}

			return null;
		}

		/// <summary>
		/// gets a window from the list of windows regitered on the configuration
		/// </summary>
		/// <param name="_windowToFind"></param>
		/// <returns></returns>
		private Window GetWindow(WindowId _windowToFind)
		{
			// Linear search that returns null for an id with no configured window.
			return m_windows.Find(_x => _x.WindowId == _windowToFind);
		}

		private GameObject CreateUIParent(string _name)
		{
			// Anchors span the whole canvas, and the size delta and position are zero, so the
			// parent fills the canvas exactly.
			var go = new GameObject(_name, typeof(RectTransform));
			go.transform.SetParent(m_canvasGameObject.transform);
			var rt = (RectTransform)go.transform;
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.localScale = Vector3.one;
			rt.localRotation = Quaternion.identity;
			rt.anchoredPosition = Vector2.zero;
			rt.sizeDelta = Vector2.zero;
			return go;
		}

		private void GenerateWindowsFromCFG()
		{
			// An unknown window type throws, which stops Initialize before Initialized is set.
			foreach (var windowData in m_cfg.WindowsData)
			{
				switch (windowData.WindowType)
				{
					case WindowType.Navigation:
						m_windows.Add(new NavigationWindow(this, windowData));
						break;
					case WindowType.Popup:
						m_windows.Add(new PopupWindow(this, windowData));
						break;
					case WindowType.Loading:
						m_windows.Add(new LoadingWindow(this, windowData));
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			// Second pass, so a connection may name a window that is configured later in the list.
			foreach (var windowData in m_cfg.WindowsData)
			{
				var window = GetWindow(windowData.WindowId);

				if (window is NavigationWindow)
				{
					var nav = (NavigationWindow)window;
					foreach (var connectionId in windowData.Connections)
					{
						// The as-cast turns a connection to a non-navigation or unknown id into
						// null.
						nav.AddConnection(GetWindow(connectionId) as NavigationWindow);
					}
					nav.ReorderConnectedWindows();
				}
			}
		}

		/// <summary>
		/// History is newest first. Example: [C,B,A] and then B gives [B,A], because the entries
		/// above B are dropped. D after that gives [D,B,A], and repeating D changes nothing.
		/// </summary>
		private void AddToHistory(WindowId _windowId)
		{
			if (WindowHistory.Count == 0)
			{
				WindowHistory.Add(_windowId);
			}
			else if (WindowHistory[0] != _windowId)
			{
				if (WindowHistory.Contains(_windowId))
				{
					while (WindowHistory[0] != _windowId)
					{
						WindowHistory.RemoveAt(0);
					}
				}
				else
				{
					WindowHistory.Insert(0, _windowId);
				}
			}
		}

		private void AddToPopupStack(PopupWindow _popup)
		{
			// The layer on top is sent to the background before the new popup becomes index 0.
			// That layer is the navigation window when no popup is open, and the topmost popup
			// otherwise.
			if (PopupStack.Count == 0 && CurrentWindow != null)
			{
				CurrentWindow.SetBackground();
			}
			else
			{
				PopupStack[0].SetBackground();
			}

			PopupStack.Insert(0, _popup);
		}

		/// <summary>
		/// Returns false, and leaves the foreground state alone, when the popup isn't in the stack.
		/// Otherwise the new top is brought to the foreground: the next popup, or the navigation
		/// window.
		/// </summary>
		private bool RemoveFromPopupStack(PopupWindow _popup)
		{
			if (PopupStack.Contains(_popup))
			{
				PopupStack.Remove(_popup);
				if (PopupStack.Count > 0)
				{
					PopupStack[0].SetForeground();
				}
				else if (CurrentWindow != null)
				{
					CurrentWindow.SetForeground();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// A reload happens only when the preload category isn't None. UnLoadWindow skips active
		/// windows, so for an active window LoadWindow then returns early and only PostReload runs.
		/// </summary>
		internal void ReloadWindow(Window _window)
		{
			if (m_preLoadManagement.Category != WindowCategory.None)
			{
				UnLoadWindow(_window);
				LoadWindow(_window);
				_window.PostReload();
			}
		}

		/// <summary>
		/// Loading windows, and any other type, sit directly under the canvas, outside both
		/// parents, so HideAllWindows and HideAllPopups leave them visible.
		/// </summary>
		private GameObject GetParent4Type(WindowType _type)
		{
			switch (_type)
			{
				case WindowType.Popup:
					return m_popupsParent;
				case WindowType.Navigation:
					return m_windowsParent;
				case WindowType.Loading:
				default:
					return m_canvasGameObject;
			}
		}


		/// <summary>
		/// Instantiates the window's Resources prefab and hands it to the window under its type's
		/// parent. A window that is already loaded is skipped. A missing prefab only drops the
		/// window from the load queue, so the daemon moves on to the next entry.
		/// </summary>
		private void LoadWindow(Window _window)
		{
			if (_window == null)
				return;

			//Already loaded
			if (m_windowsLoaded.Contains(_window))
				return;

			//Load from resources
			var prefab = Resources.Load(_window.PrefabPath);
			if (prefab == null)
			{
				m_windowsToLoad.Remove(_window);
				return;
			}

			var newWindowGO = Object.Instantiate(prefab) as GameObject;
			if (newWindowGO != null)
			{
				// The show and hide hooks stay attached only while the window is loaded;
				// UnLoadWindow detaches them.
				_window.OnShowEvent.AddListener(OnShowEventHandler);
				_window.OnHideEvent.AddListener(OnHideEventHandler);

				RegisterWindowAsLoaded(_window);

				_window.Load(newWindowGO, GetParent4Type(_window.WindowType), m_translationMgr);

				//Remove from queue
				if (m_windowsToLoad.Contains(_window))
				{
					m_windowsToLoad.Remove(_window);
				}
			}
		}

		/// <summary>
		/// An active window is never destroyed, but it still leaves the unload queue, so the
		/// request is dropped rather than retried later.
		/// </summary>
		private void UnLoadWindow(Window _window)
		{
			if (_window == null)
				return;

			//Not loaded
			if (!m_windowsLoaded.Contains(_window))
				return;

			if (!_window.IsActive)
			{
				if (_window.ViewController != null)
				{
					Object.Destroy(_window.ViewController.gameObject);
				}

				_window.UnLoad(m_cfg.StopAllCoroutines, m_cfg.CancelAllInvokes);

				_window.OnHideEvent.RemoveListener(OnHideEventHandler);
				_window.OnShowEvent.RemoveListener(OnShowEventHandler);

				RegisterWindowAsUnloaded(_window);
			}

			if (m_windowsToUnload.Contains(_window))
			{
				m_windowsToUnload.Remove(_window);
			}
		}

		private void RegisterWindowAsLoaded(Window _window)
		{
			m_windowsLoaded.Add(_window);
			m_windowsUnloaded.Remove(_window);
		}

		private void RegisterWindowAsUnloaded(Window _window)
		{
			m_windowsUnloaded.Add(_window);
			m_windowsLoaded.Remove(_window);
		}


		/// <summary>
		/// Fills the load queue from the preload category, relative to the current window, and then
		/// runs it. ExecutePreload runs even for None: with a delay, the daemon waits one tick,
		/// finds the queue empty and raises its finish event.
		/// </summary>
		private void CheckWindowsToLoad()
		{
			switch (m_preLoadManagement.Category)
			{
				case WindowCategory.None:
					break;
				case WindowCategory.Specific:
					LoadSpecificWindows();
					break;
				case WindowCategory.Connected:
					LoadAllConnectedWindows();
					break;
				case WindowCategory.All:
					LoadAllWindows();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			ExecutePreload();
		}

		private void LoadAllWindows()
		{
			foreach (var window in m_windows)
			{
				AddWindowToLoadQueue(window);
			}
		}

		private void LoadAllConnectedWindows()
		{
			foreach (var connectedWindow in CurrentWindow.ConnectedWindows)
			{
				AddWindowToLoadQueue(connectedWindow);
			}
		}

		private void LoadSpecificWindows()
		{
			foreach (var windowId in CurrentWindow.SpecificPreload)
			{
				if (windowId == WindowId.None)
					continue;

				AddWindowToLoadQueue(GetWindow(windowId));
			}
		}

		/// <summary>
		/// Unload strategy, applied on every show callback. None unloads every inactive loaded
		/// window, and Specific only those listed in the current window's SpecificUnload. Connected
		/// unloads those not connected to the current window, and All keeps everything.
		/// </summary>
		private void CheckWindowsToKeepInMemory()
		{
			switch (m_unLoadManagement.Category)
			{
				case WindowCategory.None:
					UnloadAllWindows();
					break;
				case WindowCategory.Specific:
					UnLoadSpecificWindows();
					break;
				case WindowCategory.Connected:
					UnloadNotConnectedWindows();
					break;
				case WindowCategory.All:
					//do nothing, all windows are kept in memory
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			ExecutePostUnoad();
		}

		private void UnloadAllWindows()
		{
			// Looping over m_windowsLoaded is fine here because AddWindowToUnloadQueue only writes
			// to m_windowsToUnload.
			foreach (var window in m_windowsLoaded)
			{
				if (window.IsActive)
					continue;
				AddWindowToUnloadQueue(window);
			}
		}

		private void UnLoadSpecificWindows()
		{
			foreach (var window in m_windowsLoaded)
			{
				if (window.IsActive)
					continue;

				if (!CurrentWindow.SpecificUnload.Contains(window.WindowId))
					continue;

				AddWindowToUnloadQueue(window);
			}
		}

		/// <summary>
		/// Queues inactive navigation windows outside the current window's connections, plus every
		/// inactive popup whatever its connections. The current window is active, so it is never
		/// queued.
		/// </summary>
		private void UnloadNotConnectedWindows()
		{
			foreach (var window in m_windowsLoaded)
			{
				var nav = window as NavigationWindow;
				//Skip connected windows and self
				if (nav != null && !window.IsActive && !CurrentWindow.ConnectedWindows.Contains(nav))
				{
					AddWindowToUnloadQueue(window);
				}

				//Always remove popups
				var popup = window as PopupWindow;
				if (popup != null && !window.IsActive)
				{
					AddWindowToUnloadQueue(window);
				}
			}
		}

		/// <summary>
		/// Skips windows that are already queued or loaded, so repeated strategy passes don't
		/// duplicate entries.
		/// </summary>
		private void AddWindowToLoadQueue(Window _window)
		{
			if (m_windowsToLoad.Contains(_window) || m_windowsLoaded.Contains(_window))
				return;

			m_windowsToLoad.Add(_window);
		}

		/// <summary>
		/// Only loaded windows can be queued for unloading, and each only once.
		/// </summary>
		private void AddWindowToUnloadQueue(Window _window)
		{
			if (m_windowsToUnload.Contains(_window) || !m_windowsLoaded.Contains(_window))
				return;

			m_windowsToUnload.Add(_window);
		}

		/// <summary>
		/// A Delay of exactly -1 loads the whole queue now; the loop runs backwards because
		/// LoadWindow removes each entry from the list being walked. Any other delay hands the
		/// queue to PreLoadDaemon.
		/// </summary>
		private void ExecutePreload()
		{
			if (m_preLoadManagement.Delay == -1f)
			{
				for (var i = m_windowsToLoad.Count - 1; i >= 0; i--)
				{
					LoadWindow(m_windowsToLoad[i]);
				}
			}
			else
			{
				m_owner.StartCoroutine(PreLoadDaemon());
			}
		}

		/// <summary>
		/// Loads at most one window per Delay seconds, and only while IsReady, so nothing loads
		/// during animations, popup setup or pending queued navigation. Example: three queued
		/// windows with Delay 0.5 take at least 1.5 seconds. Raises OnPreloadDaemonCicleFinishEvent
		/// once the queue is empty.
		/// </summary>
		private IEnumerator PreLoadDaemon()
		{
			if (m_preLoadDaemonRunning)
			{
				yield break;
			}

			m_preLoadDaemonRunning = true;

			while (m_preLoadDaemonRunning)
			{
				yield return new WaitForSeconds(m_preLoadManagement.Delay);

				if (m_windowsToLoad.Count > 0 && m_windowsToLoad[0] != null && IsReady)
				{
					LoadWindow(m_windowsToLoad[0]);
				}

				if (m_windowsToLoad.Count == 0)
				{
					m_preLoadDaemonRunning = false;
				}
			}

			OnPreloadDaemonCicleFinishEvent.Invoke();
		}

		/// <summary>
		/// Uses the same -1 rule as ExecutePreload; the backward loop matters because UnLoadWindow
		/// removes each entry it visits.
		/// </summary>
		private void ExecutePostUnoad()
		{
			//The loading window is never unloaded
			m_windowsToUnload.Remove(LoadingWindow);

			if (m_unLoadManagement.Delay == -1f)
			{
				for (var i = m_windowsToUnload.Count - 1; i >= 0; i--)
				{
					UnLoadWindow(m_windowsToUnload[i]);
				}
			}
			else
			{
				m_owner.StartCoroutine(PostUnLoadDaemon());
			}
		}

		/// <summary>
		/// The preload event fires whenever its daemon loop ends, even if nothing was loaded. The
		/// unload event fires only if at least one unload ran.
		/// </summary>
		public DaemonFinishedHandlerEvent OnPreloadDaemonCicleFinishEvent =
			new DaemonFinishedHandlerEvent();

		public DaemonFinishedHandlerEvent OnPostUnloadDaemonCicleFinishEvent =
			new DaemonFinishedHandlerEvent();
		/// <summary>
		/// Number of ShowLoading calls not yet matched by HideLoading.
		/// </summary>
		private int m_loadingCount;
		/// <summary>
		/// Cached RCC_Camera from the scene; it is searched for again whenever the cached reference
		/// is null or destroyed.
		/// </summary>
		private RCC_Camera camLogic;

		/// <summary>
		/// Paced like PreLoadDaemon, with one unload per Delay while IsReady. A still-active entry
		/// is simply dropped by UnLoadWindow, and the loop ends once the queue empties.
		/// </summary>
		private IEnumerator PostUnLoadDaemon()
		{
			if (m_postUnLoadDaemonRunning)
			{
				yield break;
			}

			m_postUnLoadDaemonRunning = true;

			bool hasUnloaded = false;

			while (m_postUnLoadDaemonRunning)
			{
				yield return new WaitForSeconds(m_unLoadManagement.Delay);

				if (m_windowsToUnload.Count > 0 && m_windowsToUnload[0] != null && IsReady)
				{
					UnLoadWindow(m_windowsToUnload[0]);
					hasUnloaded = true;
				}

				if (m_windowsToUnload.Count == 0)
				{
					m_postUnLoadDaemonRunning = false;
				}
			}

			if (hasUnloaded) {
				OnPostUnloadDaemonCicleFinishEvent.Invoke();
			}
		}

		/// <summary>
		/// Reference counted: only the first call shows the loading window, and later calls just
		/// reconfigure it. Example: Show, Show, Hide leaves the count at 1 with the window visible,
		/// and a second Hide hides it. Nothing is counted when no loading window is configured.
		/// </summary>
		public void ShowLoading(WindowConfiguration _configuration = null)
		{
			if (LoadingWindow != null)
			{
				if (m_loadingCount == 0)
				{
					LoadingWindow.Show(false, null, _configuration);
				}

				if (_configuration != null)
				{
					LoadingWindow.ReconfigureView(_configuration);
				}

				m_loadingCount++;
			}
		}

		public void HideLoading()
		{
			if (LoadingWindow != null)
			{
				// Extra HideLoading calls at zero are ignored, so the count never goes negative.
				if (m_loadingCount > 0)
				{
					m_loadingCount--;
					if (m_loadingCount == 0)
					{
						LoadingWindow.Hide();
					}
				}
			}
		}

		public bool IsLoadingWindowShown
		{
			get { return m_loadingCount > 0; }
		}

		public LoadingWindow LoadingWindow { get; private set; }

		public bool IsProcessingPopup
		{
			get { return m_isProcessingPopup; }
			set
			{
				m_isProcessingPopup = value;
				//Inform of the new state
				OnStateChangedEvent.Invoke(IsReady);
			}
		}

		/// <summary>
		/// Check if there are animations and Popups
		/// </summary>
		public bool IsReady
		{
			// Unlike IsBusy, this also waits for the navigation queue to drain; both daemons load
			// or unload only when it is true.
			get { return !IsAnimating && !IsProcessingPopup && NavigationQueue.Count == 0; }
		}

		/// <summary>
		/// Is there a Window currently in Animation, prevent user to navigate while
		/// en window is in transition
		/// </summary>
		private bool IsAnimating
		{
			get { return m_isAnimating; }
			set
			{
				m_isAnimating = value;
				//Inform of the new state
				OnStateChangedEvent.Invoke(IsReady);
			}
		}


		/// <summary>
		/// Navigate to a Route or Popup
		/// </summary>
		/// <param name="_windowId">Window to Navigate</param>
		/// <param name="_configuration">Optional configuration</param>
		/// <param name="_allowReuse">This flag is used to refresh the current window with new data</param>
		/// <param name="_navigationActionPriority">Whether to skip or enqueue the navigation while busy</param>
		public void NavigateTo(WindowId _windowId, WindowConfiguration _configuration = null,
			bool _allowReuse = false, NavigationActionPriority _navigationActionPriority = NavigationActionPriority.ExecuteIfReady)
		{
			if (!Initialized)
				return;

			// This runs before any busy or connection check, so it happens even when the
			// navigation itself is then dropped or queued.
			if (_windowId == WindowId.G001_Pause || _windowId == WindowId.G101_Pause)
			{
				//Rate
				AMenu.mInstance.showRateCenter(1);
			}

			var selectedWindow = GetWindow(_windowId);

			//The selected window is a popup
			//When a popup is shown there are diferent results
			//1) There is no Popup displayed, then the Popup is shown without issues
			//2) The same Popup is already displayed, it is only refreshed when _allowReuse is true
			//and no other action is performed
			var popup = selectedWindow as PopupWindow;
			if (popup != null)
			{
				//Check if there is a popup on Screen
				if (CurrentPopup != null)
				{
					//Allow new data in the same window
					if (CurrentPopup == popup)
					{
						if (_allowReuse)
						{
							CurrentPopup.ReconfigureView(_configuration);
						}

						return;
					}
				}

				//is busy?
				if (!IsBusy(_navigationActionPriority, () =>
				{
					//Do nothing
				},
					() =>
					{
						EnqueueNavigationAction(new WindowAndNavigationAction(NavigationAction.NavigateTo,
							new WindowAndConfiguration(GetWindow(_windowId), _configuration)));
					}
				))
				{
					SetPopup(popup, _configuration);
				}

				// A popup request never falls through to navigation handling, whether it was
				// shown, dropped or queued.
				return;
			}

			var selectedNavigationWindow = selectedWindow as NavigationWindow;
			if (selectedNavigationWindow == null)
			{
				return;
			}

			// Navigating to the current window only reconfigures it (when _allowReuse is set) and
			// never touches history.
			if (CurrentWindow == selectedNavigationWindow)
			{
				if (_allowReuse)
				{
					CurrentWindow.ReconfigureView(_configuration);
				}

				return;
			}

			// The connection check runs only when not busy, because && short-circuits. A target
			// not connected to the current window is ignored with no event. A busy request is
			// queued regardless and faces this check again when replayed.
			if (!IsBusy(_navigationActionPriority, () =>
			{
				//Do nothing
			},
					() =>
					{
						EnqueueNavigationAction(new WindowAndNavigationAction(NavigationAction.NavigateTo,
							new WindowAndConfiguration(GetWindow(_windowId), _configuration)));
					}
				)
				&& CurrentWindow.IsConnectedTo(selectedNavigationWindow))
			{
				// Targets with ClearHistory restart the history with only themselves; all others
				// go through AddToHistory.
				SetWindow(_windowId,
					selectedNavigationWindow.ClearHistory ? HistoryAction.ClearByConfiguration : HistoryAction.Add,
					_configuration);
			}
		}

		/// <summary>
		/// Returns true when a window is animating or a popup is being prepared, after running the
		/// callback that matches the priority. Priorities other than these two run neither
		/// callback. The navigation queue is not considered, so a new request can run while older
		/// queued actions still wait.
		/// </summary>
		private bool IsBusy(NavigationActionPriority _navigationActionPriority, Action _executeIfReady, Action _executeWhenReady)
		{
			if (IsAnimating || IsProcessingPopup)
			{
				switch (_navigationActionPriority)
				{
					case NavigationActionPriority.ExecuteIfReady:
						if (_executeIfReady != null)
							_executeIfReady();

						break;
					case NavigationActionPriority.ExecuteWhenReady:
						if (_executeWhenReady != null)
							_executeWhenReady();

						break;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Modify the content of a window
		/// </summary>
		/// <param name="_windowId"></param>
		/// <param name="_configuration"></param>
		public void Reconfigure(WindowId _windowId, WindowConfiguration _configuration)
		{
			if (!Initialized)
				return;

			// Only the topmost layer is reconfigured: while a popup is open, an id that matches
			// the navigation window below it is ignored.
			if (CurrentPopup != null)
			{
				if (CurrentPopup.WindowId == _windowId)
				{
					CurrentPopup.ReconfigureView(_configuration);
				}
			}
			else
			{
				if (CurrentWindow.WindowId == _windowId)
				{
					CurrentWindow.ReconfigureView(_configuration);
				}
			}
		}

		/// <summary>
		/// Go Back in the navigation or dismiss a popup
		/// </summary>
		/// <param name="_force">Force the popup to be dismissed even if it doesn't support it</param>
		/// <param name="_navigationActionPriority"></param>
		public void Back(bool _force = false,
			NavigationActionPriority _navigationActionPriority = NavigationActionPriority.ExecuteIfReady)
		{
			if (!Initialized)
				return;

			// The busy check comes first, so a queued Back is decided later against whatever is on
			// top at that time.
			var waitUntilReady = IsBusy(_navigationActionPriority, ()=>{ }, () =>
			{
				EnqueueNavigationAction(new WindowAndNavigationAction(NavigationAction.Back, null, _force));
			}
			);

			if (waitUntilReady)
				return;

			// Open popups are dismissed before the navigation history is used.
			if (PopupStack.Count != 0)
			{
				PopupBack(_force);

				return;
			}

			BackNavigation();
		}

		/// <summary>
		/// Close the given popup
		/// </summary>
		/// <param name="_windowId">The popup window you desire to close</param>
		/// <param name="_navigationActionPriority"></param>
		public void ClosePopup(WindowId _windowId, NavigationActionPriority _navigationActionPriority = NavigationActionPriority.ExecuteIfReady)
		{
			if (!Initialized)
				return;

			// Ids that aren't popups are ignored before the busy check, so they are never queued.
			var popupWindow = GetWindow(_windowId) as PopupWindow;
			if (popupWindow == null)
				return;

			var waitUntilReady = IsBusy(_navigationActionPriority, () =>
			{

			},
			() =>
			{
				EnqueueNavigationAction(new WindowAndNavigationAction(NavigationAction.ClosePopup,
					new WindowAndConfiguration(GetWindow(_windowId), null)));
			});

			if (waitUntilReady)
				return;

			// Closing a popup that isn't open only pumps the navigation queue.
			if (!PopupStack.Contains(popupWindow))
			{
				CheckNavigationQueue();
				return;
			}

			ClosePopupInternal(popupWindow);
		}

		/// <summary>
		/// Dismisses the topmost popup. Without _force, a popup that can't be dismissed stays open,
		/// and OnBackEvent reports PopupCantBeDissmissed with that popup as the window on top.
		/// </summary>
		private void PopupBack(bool _force = false)
		{
			if (PopupStack.Count == 0)
				return;

			if (_force == false)
			{
				if (!CurrentPopup.CanBeDismissed)
				{
					BackEvent(BackResult.PopupCantBeDissmissed, WindowId.None, CurrentPopup.WindowId);
					return;
				}
			}

			ClosePopupInternal(CurrentPopup);
		}

		/// <summary>
		/// Hides the popup first, then removes it from the stack, which brings the new top to the
		/// foreground. It reports the closed popup and the new top, or the navigation window when
		/// the stack is empty. CurrentPopup is recomputed last from the stack in either case.
		/// </summary>
		private void ClosePopupInternal(PopupWindow _popupWindow)
		{
			var lastWindow = _popupWindow.WindowId;
			_popupWindow.Hide();
			if (RemoveFromPopupStack(_popupWindow))
			{
				BackEvent(BackResult.PopupBack, lastWindow, PopupStack.Count == 0 ? CurrentWindow.WindowId : PopupStack[0].WindowId);
			}
			else
			{
				CheckNavigationQueue();
			}

			CurrentPopup = PopupStack.Count == 0 ? null : PopupStack[0];
		}

		/// <summary>
		/// Back windows are matched against history in history order, because Intersect keeps the
		/// first sequence's order. Example: history [D,C,B,A] with D's back windows {C,A} gives
		/// [C,A]. C equals history[1], so D is dropped and C is shown with NoAdd, leaving [C,B,A].
		/// </summary>
		private void BackNavigation()
		{
			var windows = CurrentWindow.GetInmediateBackWindows();
			// CantGoBack is checked after GetInmediateBackWindows has run, and it blocks Back even
			// when back windows exist.
			if (CurrentWindow.CantGoBack)
			{
				BackEvent(BackResult.NavigationCantGoBack, WindowId.None, CurrentWindow.WindowId);
				return;
			}

			if (windows == null || windows.Count == 0)
			{
				//Cannot go back
				OnBackEvent.Invoke(BackResult.NavigationCantGoBack, WindowId.None, CurrentWindow.WindowId);
				return;
			}

			var windowIntersect = WindowHistory.Intersect(CurrentWindow.GetBackWindowsId()).ToList();

			//No intersections, navigate to the first back window
			if (windowIntersect.Count == 0)
			{
				// When no back window is in history, the first configured back window is shown and
				// history restarts with it alone. Example: [D] with back windows {E} becomes [E].
				var backWindowId = CurrentWindow.GetBackWindowsId()[0];
				BackEvent(BackResult.NavigationBack, CurrentWindow.WindowId, backWindowId);
				SetWindow(backWindowId, HistoryAction.ClearAndAdd);
				return;
			}

			//Navigate to the inmediate back window
			if (windowIntersect[0] == WindowHistory[1])
			{
				//Remove the current history an keep the second history 
				WindowHistory.RemoveAt(0);
				BackEvent(BackResult.NavigationBack, CurrentWindow.WindowId, WindowHistory[0]);
				SetWindow(WindowHistory[0], HistoryAction.NoAdd);
				return;
			}

			//Nagigate to any other possible back window via history
			var possibleWindow = CurrentWindow.GetBackWindowByHistory(GetWindowHistory());
			BackEvent(BackResult.NavigationBack, CurrentWindow.WindowId, possibleWindow);
			SetWindow(possibleWindow, HistoryAction.Trim);
		}

		/// <summary>
		/// Ids without a navigation window map to null entries, so positions stay aligned with
		/// WindowHistory.
		/// </summary>
		private List<NavigationWindow> GetWindowHistory()
		{
			return WindowHistory.Select(_windowId => GetWindow(_windowId) as NavigationWindow).ToList();
		}

		/// <summary>
		/// Replays at most one queued action per call; later show and hide callbacks pump the rest.
		/// The head is copied and removed before processing, and replays use ExecuteIfReady, so an
		/// action that meets a busy manager is dropped, not queued again. IsReady is broadcast even
		/// when nothing was dequeued.
		/// </summary>
		private void CheckNavigationQueue()
		{
			if (IsAnimating || IsProcessingPopup)
				return;

			if (NavigationQueue.Count != 0)
			{
				var windowAndNavigationAction = new WindowAndNavigationAction(NavigationQueue[0].NavigationAction,
					NavigationQueue[0].WindowAndConfiguration, NavigationQueue[0].Force);
				NavigationQueue.RemoveAt(0);
				ProcessNavigationAction(windowAndNavigationAction);
			}

			OnStateChangedEvent.Invoke(IsReady);
		}

		/// <summary>
		/// Replays use ExecuteIfReady, and NavigateTo replays run without reuse, so a replayed
		/// action can never queue itself again.
		/// </summary>
		private void ProcessNavigationAction(WindowAndNavigationAction _windowAndNavigationAction)
		{
			switch (_windowAndNavigationAction.NavigationAction)
			{
				case NavigationAction.NavigateTo:
					NavigateTo(_windowAndNavigationAction.WindowAndConfiguration.Window.WindowId,
						_windowAndNavigationAction.WindowAndConfiguration.Configuration, false, NavigationActionPriority.ExecuteIfReady);
					break;

				case NavigationAction.Back:
					Back(_windowAndNavigationAction.Force, NavigationActionPriority.ExecuteIfReady);
					break;
				case NavigationAction.ClosePopup:
					ClosePopup(_windowAndNavigationAction.WindowAndConfiguration.Window.WindowId, NavigationActionPriority.ExecuteIfReady);
					break;
			}
		}

		/// <summary>
		/// Animation start and end events from shown windows maintain m_windowsInAnimation, which
		/// in turn drives IsAnimating.
		/// </summary>
		private void OnAnimationStartWindowManagerEventHandler(Window _window, GUIAnimationContext _animation)
		{
			AddWindowInAnimation(_window);
		}

		private void OnAnimationEndWindowManagerEventHandler(Window _window, GUIAnimationContext _animation)
		{
			RemoveWindowInAnimation(_window);
		}

		/// <summary>
		/// Runs on a window's OnShowWindowManagerEvent. It hides the covered layers if the window
		/// asks for that and applies the unload and then the preload strategy relative to the
		/// current window. Last, it replays the next queued action.
		/// </summary>
		private void OnShowWindowManagerEventHandler(Window _window)
		{
			if (_window.WillHideAllWindows)
			{
				HideAllWindows();
			}

			if (_window.WillHideAllPopups)
			{
				HideAllPopups();
			}

			CheckWindowsToKeepInMemory();
			CheckWindowsToLoad();

			CheckNavigationQueue();
		}

		/// <summary>
		/// Undoes the layer hiding done by the show handler. Windows whose type is exactly
		/// PopupWindow are unloaded on hide, and subclasses are not. Other windows with ResetAtHide
		/// are reloaded instead.
		/// </summary>
		private void OnHideWindowManagerEventHandler(Window _window)
		{
			if (_window.WillHideAllWindows)
			{
				ShowAllWindows();
			}

			if (_window.WillHideAllPopups)
			{
				ShowAllPopups();
			}

			if (_window.GetType() == typeof(PopupWindow))
			{
				UnLoadWindow(_window);
			}
			else if (_window.ResetAtHide)
			{
				ReloadWindow(_window);
				_window.PostReload();
			}

			CheckNavigationQueue();
		}

		/// <summary>
		/// Manager listeners are attached on each OnShowEvent and removed on OnHideEvent, so a
		/// window's manager events are handled only between its show and hide.
		/// </summary>
		private void OnShowEventHandler(Window _window)
		{
			_window.OnAnimationStartWindowManagerEvent.AddListener(OnAnimationStartWindowManagerEventHandler);
			_window.OnAnimationEndWindowManagerEvent.AddListener(OnAnimationEndWindowManagerEventHandler);
			_window.OnShowWindowManagerEvent.AddListener(OnShowWindowManagerEventHandler);
			_window.OnHideWindowManagerEvent.AddListener(OnHideWindowManagerEventHandler);
		}

		private void OnHideEventHandler(Window _window)
		{
			_window.OnHideWindowManagerEvent.RemoveListener(OnHideWindowManagerEventHandler);
			_window.OnShowWindowManagerEvent.RemoveListener(OnShowWindowManagerEventHandler);
			_window.OnAnimationEndWindowManagerEvent.RemoveListener(OnAnimationEndWindowManagerEventHandler);
			_window.OnAnimationStartWindowManagerEvent.RemoveListener(OnAnimationStartWindowManagerEventHandler);
		}

		private void BackEvent(BackResult _result, WindowId _lastWindow, WindowId _currentWindow)
		{
			OnBackEvent.Invoke(_result, _lastWindow, _currentWindow);
		}

		//Animation Hanling
		private void AddWindowInAnimation(Window _window)
		{
			// Duplicates are ignored, so one end event clears a window however many starts it
			// reported.
			if (!m_windowsInAnimation.Contains(_window))
			{
				m_windowsInAnimation.Add(_window);
			}

			CheckAnimationState();
		}

		private void RemoveWindowInAnimation(Window _window)
		{
			if (m_windowsInAnimation.Contains(_window))
			{
				m_windowsInAnimation.Remove(_window);
			}

			CheckAnimationState();
		}

		/// <summary>
		/// The manager counts as animating if any tracked window runs a non-Loop animation, so
		/// looping animations never block navigation. Every call assigns IsAnimating, which raises
		/// OnStateChangedEvent even when the value is unchanged.
		/// </summary>
		private void CheckAnimationState()
		{
			foreach (var window in m_windowsInAnimation)
			{
				if (window.CurrentAnimation != GUIAnimationContext.Loop)
				{
					IsAnimating = true;
					return;
				}
			}

			IsAnimating = false;
		}


		private enum HistoryAction
		{
			/// <summary>
			/// Add to history
			/// </summary>
			Add,

			/// <summary>
			/// History not modified
			/// </summary>
			NoAdd,

			/// <summary>
			/// Clear history and set the window as unique value
			/// </summary>
			ClearAndAdd,

			/// <summary>
			/// Remove inmediate history from the given window
			/// </summary>
			Trim,

			/// <summary>
			/// Clears the history because the window is configured to do so
			/// </summary>
			ClearByConfiguration
		}

		/// <summary>
		/// Updates history first, then hides the old window with the new one as reference and shows
		/// the new one. forwardContext is true only for Add and ClearByConfiguration; the paths
		/// used by BackNavigation pass false.
		/// </summary>
		private void SetWindow(WindowId _windowId, HistoryAction _historyAction, WindowConfiguration _configuration = null)
		{
			var window = GetWindow(_windowId) as NavigationWindow;
			if (window == null)
				return;
			var forwardContext = false;

			//Handle history
			switch (_historyAction)
			{
				case HistoryAction.Add:
					AddToHistory(_windowId);
					forwardContext = true;
					break;

				case HistoryAction.ClearAndAdd:
					WindowHistory.Clear();
					WindowHistory.Add(_windowId);
					break;

				case HistoryAction.Trim:
					// Trim needs the target to be in history. FindLastIndex gives its last
					// position, and everything before that is removed. Example: [D,C,B,A] to A
					// gives idx 3, which leaves [A].
					var idx = WindowHistory.FindLastIndex(_wid => _wid == _windowId);
					WindowHistory.RemoveRange(0, idx);
					break;
				case HistoryAction.ClearByConfiguration:
					WindowHistory.Clear();
					WindowHistory.Add(_windowId);
					forwardContext = true;
					break;
				case HistoryAction.NoAdd:
					//Skip history
					break;
			}


			Window prevWindow = null;
			//Hide the current window
			if (CurrentWindow != null)
			{
				CurrentWindow.Hide(forwardContext, window);
				prevWindow = CurrentWindow;
			}

			CurrentWindow = window;

			// A window shown while the windows layer is hidden re-enables that layer.
			if (!m_windowsParent.activeSelf)
			{
				ShowAllWindows();
			}

			ShowWindow(window, forwardContext, prevWindow, _configuration);
		}


		/// <summary>
		/// A popup that isn't allowed over the current window is not shown; PopupAction only pumps
		/// the navigation queue. A popup that is already current is left as it is.
		/// </summary>
		private void SetPopup(PopupWindow _popup, WindowConfiguration _configuration = null)
		{
			//First check if can be shown in window
			if (_popup.CanBeShownInWindow(CurrentWindow.WindowId))
			{
				if (_popup != CurrentPopup)
				{
					AddToPopupStack(_popup);
					CurrentPopup = _popup;

					// IsBusy sees this flag, so other navigation waits until ShowPopup clears it,
					// which happens after any effect capture.
					m_isProcessingPopup = true;

					if (!m_popupsParent.activeSelf)
					{
						ShowAllPopups();
					}

					m_owner.StartCoroutine(ShowPopup(_popup, _configuration));
				}
			}
			else
			{
				PopupAction(_popup,_configuration);
			}
		}

		/// <summary>
		/// Popup Action
		/// </summary>
		/// <param name="_popup"></param>
		/// <param name="_configuration"></param>
		private void PopupAction(PopupWindow _popup, WindowConfiguration _configuration) {
			CheckNavigationQueue();

		}

		/// <summary>
		/// Enqueue a navigation action to be executed after the current action is completed
		/// This moves should be preserved in the navigation stack the previous action was a navigation request.
		/// </summary>
		/// <param name="_windowAndNavigationAction">Window to call after the current action is finished</param>
		private void EnqueueNavigationAction(WindowAndNavigationAction _windowAndNavigationAction)
		{
			// A NavigateTo that is equal (by ==) to the last queued entry is not added again; Back
			// and ClosePopup are always appended.
			if (NavigationQueue.Count != 0 
				&& _windowAndNavigationAction.NavigationAction == NavigationAction.NavigateTo
				&& NavigationQueue.Last() == _windowAndNavigationAction)
			{
				return;
			}

			NavigationQueue.Add(_windowAndNavigationAction);
		}

		/// <summary>
		/// Loads the window on demand if no preload happened and takes it off the unload queue so a
		/// pending unload can't target it. If the loading window is open, it stays above the shown
		/// window.
		/// </summary>
		private void ShowWindow(Window _window, bool _forwardContext, Window _referenceWindow, WindowConfiguration _configuration = null)
		{
			//Sanity Check in case the window is not alive
			if (!m_windowsLoaded.Contains(_window))
			{
				LoadWindow(_window);
			}

			//Remove from unload queue
			if (m_windowsToUnload.Contains(_window))
			{
				m_windowsToUnload.Remove(_window);
			}

			_window.Show(_forwardContext, _referenceWindow, _configuration);

			if (IsLoadingWindowShown)
			{
				LoadingWindow.SetForeground();
			}
		}

		/// <summary>
		/// When EffectPath isn't null, this waits for the screenshot before clearing
		/// m_isProcessingPopup and showing the popup, so navigation stays blocked during the
		/// capture. An empty EffectPath passes this check, but TakeScreenToTexture then returns at
		/// once.
		/// </summary>
		private IEnumerator ShowPopup(PopupWindow _popup, WindowConfiguration _configuration = null)
		{
			if (_popup.EffectPath != null)
			{
				yield return m_owner.StartCoroutine(TakeScreenToTexture(_popup));
			}

			m_isProcessingPopup = false;
			ShowWindow(_popup, true, null, _configuration);
			if (IsLoadingWindowShown)
			{
				LoadingWindow.SetForeground();
			}
		}

		/// <summary>
		/// Instantiates the effect prefab, which must carry a Camera, aligns that camera with the
		/// gameplay camera and points the canvas at it. It waits for end of frame so rendering is
		/// complete, stores the captured texture on the popup, restores the canvas and destroys the
		/// effect.
		/// </summary>
		private IEnumerator TakeScreenToTexture(PopupWindow _popup)
		{
			if (string.IsNullOrEmpty(_popup.EffectPath))
				yield break;

			//Grab the old camera
			var oldWorldCamera = Canvas.worldCamera;

			//Instance Effect
			var effectInstance = Object.Instantiate(Resources.Load(_popup.EffectPath)) as GameObject;
			//Now configure the canvas to use a new camera to read the other scene
			var effectCamera = effectInstance.GetComponent<Camera>();
			ConfigureCanvasScreenShoot(effectCamera);

			//Take the screeshot
			yield return new WaitForEndOfFrame();
			// m_effectDownsampleFactor is passed through to ScreenUtils.ScreenToTexture.
			_popup.SetRenderedEffect(ScreenUtils.ScreenToTexture(effectCamera, m_effectDownsampleFactor));
			//Configure the canvas again as it was and continue with the work
			ConfigureCanvasDefault(oldWorldCamera);
			Object.Destroy(effectInstance);
		}

		/// <summary>
		/// Copies the gameplay camera's projection, culling mask and near plane. It then puts the
		/// effect camera under the same parent with the same local pose, so both see the same view.
		/// </summary>
		private void ConfigureCanvasScreenShoot(Camera _effectCamera)
		{
			var mainCamera = GetCurrentGameplayCamera();

			_effectCamera.fieldOfView = mainCamera.fieldOfView;
			_effectCamera.orthographic = mainCamera.orthographic;
			_effectCamera.orthographicSize = mainCamera.orthographicSize;
			_effectCamera.cullingMask = mainCamera.cullingMask;
			_effectCamera.nearClipPlane = mainCamera.nearClipPlane;
			//sync camera
			_effectCamera.transform.parent = mainCamera.transform.parent;
			_effectCamera.transform.localPosition = mainCamera.transform.localPosition;
			_effectCamera.transform.localRotation = mainCamera.transform.localRotation;
			Canvas.worldCamera = _effectCamera;
			Canvas.renderMode = RenderMode.ScreenSpaceCamera;
		}

		/// <summary>
		/// The ! test uses Unity's null check, so a destroyed cached camera leads to a new scene
		/// search. With no RCC_Camera in the scene, the search repeats on every call and
		/// Camera.main is returned.
		/// </summary>
		internal Camera GetCurrentGameplayCamera() {
			if (!camLogic) {
				camLogic = Object.FindObjectOfType<RCC_Camera>();
			}

			if (camLogic != null) {
				return camLogic.currentCameraReference;
			} else {
				return Camera.main;
			}
		}

		/// <summary>
		/// Does nothing when no RCC_Camera can be found.
		/// </summary>
		internal void ActivateCurrentGameplayCamera(bool activate) {
			if (!camLogic) {
				camLogic = Object.FindObjectOfType<RCC_Camera>();
			}

			if (camLogic != null) {
				camLogic.ActivateCurrentCamera(activate);
			}
		}

		/// <summary>
		/// Restores the saved world camera, resets the canvas position and rotation, and leaves the
		/// render mode as ScreenSpaceCamera.
		/// </summary>
		private void ConfigureCanvasDefault(Camera _oldWorldCamera)
		{
			Canvas.worldCamera = _oldWorldCamera;
			Canvas.transform.position = Vector3.zero;
			Canvas.transform.rotation = Quaternion.identity;
			Canvas.renderMode = RenderMode.ScreenSpaceCamera;
		}
	}
}
