using AmplitudeNS;
using ECDS2017.Player;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.Data;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.OnLine.Analytics.Amplitude.Addons;
using GameLibrary.OnLine.Analytics.Amplitude.SaveGame.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class AnalyticsTests : EngineTest
    {
        // ECDS2017User waits for its slot's other types: a plain user carries the addons' user data meanwhile.
        public sealed class User : UserData
        {
            protected override DataContainer CreateSaveSlot() { return null; }
        }

        [Fact]
        public void AmplitudeStartsFromItsAssetAndTheUsersAmplitudeDataSetsItsProperties()
        {
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            GameApp app = GameApp.Instance;
            app.UserDataClassName = typeof(User).AssemblyQualifiedName;
            Assert.True(EngineLoop.RunUntil(() => app.IsReady, 10f));
            Assert.Equal(("ecds2017-player", true), (Amplitude.Instance.ApiKey, Amplitude.Instance.logging));

            app.RequestNewGame();
            Assert.True(EngineLoop.RunUntil(() => app.UserMgr.GetCurrentUser != null, 5f));
            AddonUserData data = app.GetAddon<IBackendAddon>(AmplitudeBackendAddon.ADDON_TOKEN).GetAddonUserData();
            ((AmplitudeAddonUserData)data).SetUserProperty("TestGroup", 5);
            Assert.Equal(5, Amplitude.Instance.UserProperties["TestGroup"]);
        }
    }
}
