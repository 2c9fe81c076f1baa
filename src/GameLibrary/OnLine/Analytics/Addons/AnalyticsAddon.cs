/*
 * Base class for analytics addons. Once the base backend-dependent initialization has finished, it
 * subscribes to the app's new-game and game-loaded events. Each new game or successful load adds
 * one to the persisted TotalSessions counter in the addon's user data. Deinitialization removes
 * both listeners, but only while the GameApp instance is still valid, and then runs the base
 * teardown. Concrete subclasses implement the two SendEvent overloads, which AnalyticsAction.Send
 * calls on every registered IAnalyticsAddon.
 */
namespace GameLibrary.OnLine.Analytics.Addons
{
    using System.Collections;
    using System.Collections.Generic;
    using GameLibrary.Core.Addons;
    using GameLibrary.Core.Addons.Config;
    using GameLibrary.Core.Addons.Data;
    using GameLibrary.Core.Addons.Interfaces;
    using GameLibrary.Core.App;
    using GameLibrary.OnLine.Analytics.Addons.Config;
    using GameLibrary.OnLine.Analytics.Addons.Data.Implementation;
    using GameLibrary.OnLine.Analytics.Addons.Interfaces;
    using GameLibrary.OnLine.Analytics.Addons.Tools;
    using GameLibrary.OnLine.Analytics.SaveGame.Data;
    using UnityEngine;

    public abstract class AnalyticsAddon : BackendDependantAddon, IAnalyticsAddon
    {
        protected AnalyticsAddon(AnalyticsAddonConfig _config) : base(_config)
        {
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            // Runs the base initialization to completion first, so the listeners are added only
            // after it finishes.
            yield return base.InitializeImpl(_theApp);
            _theApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
            _theApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
        }

        protected override void DeinitializedImpl()
        {
            // Listener removal is skipped when the app instance is no longer valid, for example
            // during shutdown; the base teardown still runs.
            if (GameApp.IsInstanceValid)
            {
                var app = GameApp.Instance;
                app.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
                app.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
            }

            base.DeinitializedImpl();
        }

        public abstract void SendEvent(string _eventName);

        public abstract void SendEvent(string _eventName, Dictionary<string, object> _params);

        /// <summary>
        ///     Static helper to allow the backend to use this to fire an analytics event
        /// </summary>
        public static void RevenueConfirmedFireAnalytics(string _productId)
        {
            new RevenueConfirmedAnalyticsAction(_productId).Send();
        }

        /// <summary>
        /// Precondition: GetAddonUserData must return an AnalyticsAddonUserData, because the result
        /// of the as-cast is dereferenced directly.
        /// </summary>
        private void OnGameNewEventHandler()
        {
            (GetAddonUserData() as AnalyticsAddonUserData).TotalSessions++;
        }

        /// <summary>
        /// A failed load is not counted, while a successful load counts as one session, the same as
        /// a new game.
        /// </summary>
        private void OnGameLoadedEventHandler(bool _sucess)
        {
            if (_sucess)
                OnGameNewEventHandler();
        }
    }
}
