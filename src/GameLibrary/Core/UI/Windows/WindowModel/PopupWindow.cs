/*
 * Models a popup window that adds display rules, a priority and an optional rendered effect
 * texture to the base window. Everything except the texture is read from WindowData; the texture
 * is pushed in later and forwarded to a popup view controller when one is bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace GameLibrary.Core.UI.Windows.WindowModel
{
	[Serializable]
	public class PopupWindow : Window
	{

		#region Public properties

		public bool CanBeDismissed { get; private set; }

		public int Priority { get; private set; }

		public List<WindowId> AllowedWindows { get; private set; }
		
		public List<WindowId> ForbiddenWindows { get; private set; }
		
		public NavigationQueueAction NavigationQueueAction { get; private set; }

		public string EffectPath { get; private set; }
		
		public Texture2D RenderedEffect { get; private set; }

		#endregion
		#region Public methods

		internal PopupWindow(WindowManager _owner, WindowData _windowData) : base(_owner, _windowData)
		{
			AllowedWindows = new List<WindowId>();
			ForbiddenWindows = new List<WindowId>();
			Priority = _windowData.Priority;
			
			// The data lists are adopted only when they are non-empty; otherwise the fresh empty
			// lists created above remain.
			if (_windowData.AllowedWindows.Count != 0)
			{
				AllowedWindows = _windowData.AllowedWindows;
			}
			
			if (_windowData.ForbiddenWindows.Count != 0)
			{
				ForbiddenWindows = _windowData.ForbiddenWindows;
			}

			NavigationQueueAction = _windowData.NavigationQueueAction;
			
			CanBeDismissed = _windowData.CanBeDismissed;
			EffectPath = _windowData.Effect;
		}

		/// <summary>
		/// Destroys the previously held texture before replacing it, so this model keeps only the
		/// latest one alive.
		/// </summary>
		internal void SetRenderedEffect(Texture2D _renderedEffect)
		{
			if (RenderedEffect != null)
			{
				UnityEngine.Object.Destroy(RenderedEffect);
			}

			RenderedEffect = _renderedEffect;

			if (ViewController is PopupWindowViewController)
			{
				(ViewController as PopupWindowViewController).UpdateEffect(RenderedEffect);
			}
		}

		/// <summary>
		/// A popup controller is initialized directly with the current effect texture instead of
		/// through the base path.
		/// </summary>
		internal override void InitializeComponents(TranslationManager _translationMgr)
		{
			var popupController = ViewController as PopupWindowViewController;

			if (popupController != null)
			{
				popupController.Initialize(m_owner, _translationMgr, this, RenderedEffect);
			}
			else
			{
				base.InitializeComponents(_translationMgr);
			}
		}

		internal override void TerminateComponents(bool _stopAllCoroutines, bool _cancelAllInvokes)
		{
			if (ViewController is PopupWindowViewController)
			{
				(ViewController as PopupWindowViewController).DestroyRenderedEffect(RenderedEffect);
			}
			
			base.TerminateComponents(_stopAllCoroutines, _cancelAllInvokes);
		}

		/// <summary>
		/// Filling both lists blocks the popup everywhere. Otherwise a filled allowed list acts as
		/// a whitelist and the forbidden list acts as a blacklist. For example, with allowed empty
		/// and forbidden {A}, the result is true for B and false for A.
		/// </summary>
		internal bool CanBeShownInWindow(WindowId _window)
		{
			if (AllowedWindows.Count != 0 && ForbiddenWindows.Count != 0)
			{
				return false;
			}
			
			if (AllowedWindows.Count != 0)
			{
				return AllowedWindows.Contains(_window);
			}

			if (ForbiddenWindows.Count == 0 || !ForbiddenWindows.Contains(_window))
			{
				return true;
			}

			return false;
		}

		#endregion
	}
}
