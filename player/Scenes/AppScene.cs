using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.App;
using UnityEngine;

namespace ECDS2017.Player
{
    /// Scene 0: the GameApp with every addon config asset and the game manager.
    public static class AppScene
    {
        public static void Build()
        {
            GameApp app = new GameObject("GameApp").AddComponent<GameApp>();
            app.Addons.AddRange(AddonAssets.All());
            app.UserDataClassName = "DRATAVIO.ECDS2017.SaveGame.Data.ECDS2017User";
            app.AppDataClassName = "DRATAVIO.ECDS2017.Config.ECDS2017AppConfig";
            app.SerializerName = "Dual";
            AudioScene.Build(app);
            ToolScenes.AddAndroidHelpers();
        }
    }
}
