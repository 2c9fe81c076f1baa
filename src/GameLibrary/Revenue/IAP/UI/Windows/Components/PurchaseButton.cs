/*
 * Base for buttons that start a store action. Awake caches the required Button. OnEnable
 * subscribes the subclass's OnClickHandler and fetches the in-app backend addon from the GameApp
 * singleton, and OnDisable undoes both. Subclasses read m_theAddon, which is null while the button
 * is disabled, before the app exists, or if the addon under that token is of another type.
 */
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Revenue.IAP.Addons;
using UnityEngine;
using UnityEngine.UI;

namespace GameLibrary.Revenue.IAP.UI.Windows.Components
{
   [RequireComponent(typeof(Button))]
   public abstract class PurchaseButton : MonoBehaviour
   {
      private Button m_theButton;
      protected RevenueInAppBackendAddon m_theAddon;

      protected abstract void OnClickHandler();

      protected virtual void Awake()
      {
         // Unity runs Awake before OnEnable, so the button is cached by the time the listener is
         // added.
         m_theButton = GetComponent<Button>();
      }

      protected virtual void OnEnable()
      {
         if(Singleton<GameApp>.IsInstanceValid)
         {
            m_theButton.onClick.AddListener(OnClickHandler);
            m_theAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(RevenueInAppBackendAddon.ADDON_TOKEN) as RevenueInAppBackendAddon;
         }
      }

      protected virtual void OnDisable()
      {
         if (Singleton<GameApp>.IsInstanceValid)
         {
            m_theButton.onClick.RemoveListener(OnClickHandler);
            m_theAddon = null;
         }
      }
   }
}
