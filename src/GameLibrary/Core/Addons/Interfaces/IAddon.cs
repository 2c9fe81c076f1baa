/*
 * Contract of an addon: an Initialize coroutine run with the app, teardown, app-level data set
 * from outside and per-user data. Backend addons can also create fresh data.
 */
using System.Collections;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.SaveGame.Data;

namespace GameLibrary.Core.Addons.Interfaces
{
    public interface IAddon
    {
        bool IsInitialized { get; }
        AddonData AddonData { get; }
        AddonConfig AddonConfig { get; }

        IEnumerator Initialize(GameApp _theApp);
        void Deinitialize();
        void SetData(AddonData _addonData);
        AddonUserData GetAddonUserData();
    }

    public interface IBackendAddon : IAddon
    {
        AddonData CreateAddonData();
    }
}
