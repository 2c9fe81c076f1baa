/*
 * Drives the countdown UI of a time-limited offer; subclasses supply the pending time, the
 * claimability check and the last-chance action. When enabled it computes the remaining time. If
 * the offer can still be claimed, it subscribes to the revenue addon's product-expired event and
 * starts a coroutine that refreshes the time label every second. Start destroys an offer that
 * cannot be claimed, first calling LastChance when OfferLastChanceOnTimeExpired is set. The
 * expired event for this Product stops the timer, re-translates the labels, optionally calls
 * LastChance and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using TMPro;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Revenue.IAP.Addons.Data;
using GameLibrary.Revenue.IAP.Addons.Config;
using GameLibrary.OnLine.Time.Utils;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;

namespace DRATAVIO.ECDS2017.UI.Components {

	public abstract class EntryPointOffer : LocalizableMonoBehaviour {
		#region Public Settings
		[Tooltip("Set this flag if you want to show a Last Chance window when the time expired")]
		public bool OfferLastChanceOnTimeExpired;

		[Tooltip("Grab the Time label")]
		public TMP_Text TimeLabel;
		

		[Tooltip("Grab the Offer label")]
		public TMP_Text OfferLabel;
		
		[Tooltip("Grab the Discount label")]
		public TMP_Text DiscountLabel;
		
		[Tooltip("FIll this Field to check when you should destroy yourself")]
		public TimeLimitedInAppPurchaseItem Product;
		#endregion

		#region External READ/WRITE Properties
		protected TimeSpan PendingTime { get { return this.m_time2Display; } }
		#endregion
		#region Runtime var
		protected TimeSpan m_time2Display;
		protected abstract bool CanBeClaim { get; }

		#endregion

		#region Behaviour Logic
		
		private RevenueInAppBackendAddonConfig m_AddonCfg;
		
		protected override bool AutoTranslateOnEnable { get { return true; } }

		protected override void DoTranslateImpl() {
			this.OfferLabel.text =  TranslationMgr.GetString("STR_BEST_OFFER");
			if(this.Product != null) {
				this.DiscountLabel.text = TranslationMgr.GetString("STR_DISCOUNT", this.Product.Discount);
			}
			
			// The last-chance text replaces the countdown only once the pending time has reached
			// zero or gone negative; while time remains, UpdateTimer owns this label.
			if(this.m_time2Display.TotalSeconds <= 0) {
				this.TimeLabel.text = TranslationMgr.GetString("STR_LAST_CHANCE");
			}
		}
		
		protected override void OnEnable() {
			base.OnEnable ();
			// The time is computed before CanBeClaim is read, so a subclass may base CanBeClaim on
			// m_time2Display.
			this.m_time2Display = this.ComputePendingTime();
			if(this.CanBeClaim) {
				GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon _addon = (GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon)Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon.ADDON_TOKEN);
				this.m_AddonCfg = (RevenueInAppBackendAddonConfig)_addon.AddonConfig;
				this.m_AddonCfg.OnTimeLimitedProductExpiredEvent.AddListener(this.OnTimeLimitedProductExpiredEventHandler);

				// The coroutine is started by name because Unity's StopCoroutine(string) only
				// stops coroutines that were started with the same string.
				this.StartCoroutine("UpdateTimer");
			}
		}

		/// <summary>
		/// Unity calls Start once, after the first OnEnable, so an expired offer has already run
		/// OnEnable before it is destroyed here.
		/// </summary>
		private void Start() {
			if(!this.CanBeClaim) {
				if(this.OfferLastChanceOnTimeExpired) {
					this.LastChance();
				}
				Destroy(this.gameObject);
			}
		}

		protected override void OnDisable() {
			if(this.CanBeClaim) {
				this.StopCoroutine("UpdateTimer");
			}
			if(this.m_AddonCfg != null) {
				this.m_AddonCfg.OnTimeLimitedProductExpiredEvent.RemoveListener(this.OnTimeLimitedProductExpiredEventHandler);
			}
			base.OnDisable();
		}

		private IEnumerator UpdateTimer() {
			WaitForSeconds _helper = new WaitForSeconds(1.0f);
			// CanBeClaim is re-read on every tick; when it turns false the loop ends, and
			// DoTranslateImpl writes the last-chance text if the time has run out.
			while(this.CanBeClaim) {
				this.m_time2Display = this.ComputePendingTime();
				// At zero or negative time the label is not touched, so the last countdown text
				// stays until DoTranslateImpl replaces it.
				if(this.m_time2Display.TotalSeconds > 0) {
					this.TimeLabel.text = TimeUtils.GetDisplayTime(this.m_time2Display, true);
				}
				yield return _helper;
			}
			this.DoTranslateImpl();
		}
		#endregion

		#region Component Logic
		protected abstract TimeSpan ComputePendingTime();
		protected abstract void LastChance();
		#endregion

		#region Event Handlers
		/// <summary>
		/// Products are compared by reference, so only the exact item assigned to Product triggers
		/// the teardown.
		/// </summary>
		private void OnTimeLimitedProductExpiredEventHandler(TimeLimitedInAppPurchaseItem _product) {
			if(_product == this.Product) {
				this.StopCoroutine("UpdateTimer");
				this.DoTranslateImpl();
				if(this.OfferLastChanceOnTimeExpired) {
					this.LastChance();
				}
				Destroy(this.gameObject);
			}
		}
		#endregion
	}
}
