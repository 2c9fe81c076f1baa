/*
 * Models a navigation window placed at a numeric level in a graph of connected windows, which is
 * built through AddConnection and read to decide where back navigation goes. A connected window
 * counts as a back window when its level is not above this one's. Back windows are ranked from the
 * highest level down, so the first entry is the nearest step back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.ViewController;

namespace GameLibrary.Core.UI.Windows.WindowModel
{
	[Serializable]
	public class NavigationWindow : Window
	{
		
		#region Public properties

		public int Level { get; private set; }
		
		public bool CantGoBack { get; private set; }
		
		public bool ClearHistory { get; private set; }

		public List<WindowId> SpecificPreload { get; private set; }
		
		public List<WindowId> SpecificUnload { get; private set; }

		public List<NavigationWindow> ConnectedWindows
		{ get { return m_connectedWindows; } private set { m_connectedWindows = value; } }
		
		/// <summary>
		/// True only when going back is allowed and the second entry of the owner's window history
		/// is among the connected windows. It is false whenever no GameApp instance is valid.
		/// </summary>
		public bool CanReturnToPreviousWindow
		{
			get
			{
				if (!GameApp.IsInstanceValid) return false;
				return !CantGoBack && m_connectedWindows
					       .Any(navigationWindow => navigationWindow.WindowId == m_owner.WindowHistory[1]);
			}
		}

		#endregion
		#region Private fields

		[NonSerialized]
		private List<NavigationWindow> m_connectedWindows = new List<NavigationWindow>();

		#endregion
		#region Public methods

		internal NavigationWindow(WindowManager _owner, WindowData _windowData) : base(_owner, _windowData)
		{
			Level = _windowData.Level;
			CantGoBack = _windowData.CantGoBack;
			ClearHistory = _windowData.ClearHistory;
			SpecificPreload = _windowData.SpecificPreload;
			SpecificUnload = _windowData.SpecificUnload;
		}

		internal void AddConnection(NavigationWindow _connectedWindow)
		{
			ConnectedWindows.Add(_connectedWindow);
		}

		internal void ReorderConnectedWindows()
		{
			ConnectedWindows =
				ConnectedWindows.OrderByDescending(w => w.Level)
					.ToList();
		}

		internal bool IsConnectedTo(NavigationWindow _getWindow)
		{
			return ConnectedWindows.Contains(_getWindow);
		}

		/// <summary>
		/// Counts connected windows at this level or above, and two or more means the flow
		/// branches. For example, at level 2 with connected levels 1, 2 and 3, the count is 2.
		/// </summary>
		internal bool BranchesFlow()
		{
			int windows =
				ConnectedWindows.OrderByDescending(w => w.Level)
					.Count(window => window.Level >= Level);

			return windows >= 2;
		}

		/// <summary>
		/// Returns the ids of the back windows that share the highest back level, or null when
		/// there are none. For example, at level 3 with connected levels 1, 2, 2 and 4, the back
		/// windows rank as 2, 2, 1, so both level-2 ids are returned.
		/// </summary>
		internal List<WindowId> GetInmediateBackWindows()
		{
			if (GetBackWindows().Count != 0)
			{
				int levelThreshold = GetBackWindows()[0].Level;
				
				return GetBackWindows().Where(backWindow => backWindow.Level == levelThreshold).
					Select(backWindow => backWindow.WindowId).ToList();
			}

			return null;
		}
		
		internal List<WindowId> GetBackWindowsId()
		{
			return GetBackWindows().Select(window => window.WindowId).ToList();
		}

		/// <summary>
		/// Scans forward from this window's last position in the history for the first back window.
		/// When none follows, it falls back to the earliest back window anywhere in the history.
		/// </summary>
		internal WindowId GetBackWindowByHistory(List<NavigationWindow> _history)
		{
			int startIndex = _history.FindLastIndex(window => window.WindowId == WindowId);

			for (int i = startIndex; i < _history.Count; ++i)
			{
				WindowId backWindow = _history[i].WindowId;
				if (GetBackWindows().Any(
					navigationWindow =>
						navigationWindow.WindowId == backWindow))
				{
					return backWindow;
				}
			}

			List<NavigationWindow> backWindowsInHistory = _history.Where(
				windowHistory => IsBackWindow(windowHistory.WindowId)).ToList();

			return backWindowsInHistory[0].WindowId;
		}

		#endregion
		#region Private methods

		private List<NavigationWindow> GetBackWindows()
		{
			List<NavigationWindow> backWindows
				= ConnectedWindows.Where(window => window.Level <= Level).ToList();
			
			if (backWindows.Count != 0)
				backWindows = backWindows.OrderByDescending(w => w.Level).ToList();

			return backWindows;
		}

		private bool IsBackWindow(WindowId _windowToCheck)
		{
			return GetBackWindows().Any(window => window.WindowId == _windowToCheck);
		}

		#endregion
	}
}
