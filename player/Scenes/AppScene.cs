using DRATAVIO.ECDS2017.Logic;
using GameLibrary.Core.App;
using UnityEngine;

namespace ECDS2017.Player
{
    /// Scene 0: the GameApp with every addon config asset and the game manager (the UI backend's window database
    /// starts on Splash), ManagerAudio and the Android helpers.
    public static class AppScene
    {
        public static void Build()
        {
            GameApp app = new GameObject("GameApp").AddComponent<GameApp>();
            app.Addons.AddRange(AddonAssets.All());
            app.GameManager = ScriptableObject.CreateInstance<ECDS2017GameManager>();
            app.UserDataClassName = "DRATAVIO.ECDS2017.SaveGame.Data.ECDS2017User";
            app.AppDataClassName = "DRATAVIO.ECDS2017.Config.ECDS2017AppConfig";
            app.SerializerName = "Dual";
            app.OnGameNewEvent.AddListener(() => Debug.Log("GameApp: new game"));
            app.OnGameLoadedEvent.AddListener(_ok => Debug.Log("GameApp: game loaded: " + _ok));
            app.OnGameSavedEvent.AddListener(_ok => Debug.Log("GameApp: game saved: " + _ok));
            AudioScene.Build(app);
            ToolScenes.AddAndroidHelpers();
            RewardWindows.RenderToTexturePool();
        }
    }
}
