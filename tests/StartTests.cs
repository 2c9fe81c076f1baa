using System.Collections.Generic;
using ECDS2017.Player;
using GameLibrary.Core.App;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void AppSceneInitialisesAddonsRingByRingThenIsReady()
        {
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            GameApp app = GameApp.Instance;
            List<string> order = new List<string>();
            app.OnAppProgressEvent.AddListener((_progress, _addon) => order.Add(_addon));
            bool ready = false;
            app.OnAppReadyEvent.AddListener(() => ready = true);

            Assert.True(EngineLoop.RunUntil(() => app.IsReady, 10f));
            Assert.True(ready);
            Assert.Equal(new[] { "BinaryStream", "Dual" }, order.FindAll(a => a == "BinaryStream" || a == "Dual"));
        }
    }
}
