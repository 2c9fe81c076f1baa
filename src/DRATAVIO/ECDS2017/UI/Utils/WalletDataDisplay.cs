/*
 * Keeps a TextMeshPro label showing one number from the current user's wallet, with each subclass
 * choosing the number through GetData2Display. OnEnable resolves the GameApp singleton and
 * subscribes to its new-game, load and save events, to in-app purchase success and to the wallet's
 * currency change event. Every handler just calls UpdateLabel. OnDisable removes the same
 * listeners and drops the references, so each enable and disable cycle leaves no subscriptions
 * behind. No text is written until a wallet of the expected type is found.
 */
using TextMeshProUGUI = TMPro.TMP_Text;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.Wallet.Events;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.Addons.Config;
using GameLibrary.Revenue.IAP.Addons.Data;
using DRATAVIO.ECDS2017.SaveGame.Data;

namespace DRATAVIO.ECDS2017.UI.Utils
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public abstract class WalletDataDisplay : LocalizableMonoBehaviour
	{
		protected ECDS2017Wallet				m_theWallet;
		private TextMeshProUGUI					m_displayLabel;
		private GameApp							m_theApp;
		private RevenueInAppBackendAddon		m_theInAppAddon;

		/// <summary>
		/// Returns false so the base class does not translate on enable; OnEnable refreshes the
		/// label itself once the wallet is resolved.
		/// </summary>
		protected override bool AutoTranslateOnEnable { get { return false; } }

		/// <summary>
		/// Translation only re-renders the number, because the label holds no translatable text.
		/// </summary>
		protected override void DoTranslateImpl()
		{
			UpdateLabel();
		}

		private void Awake()
		{
			// RequireComponent guarantees this lookup finds a text component.
			m_displayLabel = GetComponent<TextMeshProUGUI>();
		}

		private void Start()
		{
			// UpdateLabel does nothing while no wallet is held, so this call is harmless before
			// OnEnable has found one.
			UpdateLabel();
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// When the singleton is not valid, nothing is subscribed and the wallet stays null, so
			// the label is never written.
			if(Singleton<GameApp>.IsInstanceValid)
			{
				m_theApp = Singleton<GameApp>.Instance;
				m_theApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
				m_theApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
				m_theApp.OnGameSavedEvent.AddListener(OnGameSavedEventHandler);
				// The cast yields null if the addon under this token is of another type, and
				// purchase events are then not subscribed.
				m_theInAppAddon = m_theApp.GetAddon<IBackendAddon>(RevenueInAppBackendAddon.ADDON_TOKEN) as RevenueInAppBackendAddon;
				if(m_theInAppAddon != null)
				{
					(m_theInAppAddon.AddonConfig as RevenueInAppBackendAddonConfig).OnInAppPurchaseSuccessEvent.AddListener(OnInAppPurchaseEventHandler);
				}
			
				UserData	userData = m_theApp.UserMgr.GetCurrentUser;
				if(userData != null)
				{
					// A wallet of any other type yields null here, which leaves the label
					// unchanged.
					m_theWallet = userData.Wallet as ECDS2017Wallet;

					if(m_theWallet != null)
					{
						m_theWallet.OnCurrencyChangeEvent.AddListener(OnCurrencyChangeEventHandler);
					}
					UpdateLabel();
				}
			}
		}

		protected override void OnDisable()
		{
			// Listeners are removed here so that a disabled display gets no callbacks.
			if(m_theWallet != null)
			{
				m_theWallet.OnCurrencyChangeEvent.RemoveListener(OnCurrencyChangeEventHandler);
				// Clearing the wallet makes any later UpdateLabel a no-op until the next OnEnable.
				m_theWallet = null;
			}
			if(m_theApp != null)
			{
				if(m_theInAppAddon != null)
				{
					(m_theInAppAddon.AddonConfig as RevenueInAppBackendAddonConfig).OnInAppPurchaseSuccessEvent.RemoveListener(OnInAppPurchaseEventHandler);
				}
				m_theApp.OnGameSavedEvent.RemoveListener(OnGameSavedEventHandler);
				m_theApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
				m_theApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
				m_theApp = null;
			}

			// The base call comes last, mirroring OnEnable, where it comes first.
			base.OnDisable();
		}

		// Event Handlers
		private void OnCurrencyChangeEventHandler(string _currencyName)
		{
			UpdateLabel();
		}

		// Events Management
		private void OnGameNewEventHandler()
		{
			UpdateLabel();
		}

		/// <summary>
		/// The success flag is ignored; the label is refreshed whether or not the load succeeded.
		/// </summary>
		private void OnGameLoadedEventHandler(bool _bOk)
		{
			UpdateLabel();
		}

		private void OnGameSavedEventHandler(bool _bOk)
		{
			UpdateLabel();
		}

		private void OnInAppPurchaseEventHandler(InAppPurchaseItem _item)
		{
			UpdateLabel();
		}

		// Protected Virtual Methods
		protected abstract uint GetData2Display();

		// Private And Protected methods
		private void UpdateLabel()
		{
			// "N0" adds group separators and no decimals, so 1234567 shows as "1,234,567" under an
			// English culture.
			if(m_theWallet != null)
			{
				m_displayLabel.text = GetData2Display().ToString("N0");
			}
		}

	}
}
