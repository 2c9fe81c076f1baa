/*
 * Plugs challenges into the addon system. Constructing it registers the challenges user-data type,
 * initializing it creates the ChallengesManager, and deinitializing it drops that manager.
 */
using System.Collections;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Challenges.Addons.Config;
using GameLibrary.Gameplay.Challenges.Addons.Data;
using GameLibrary.Gameplay.Challenges.SaveGame.Data;

namespace GameLibrary.Gameplay.Challenges.Addons
{
    public sealed class ChallengesBackendAddon : BackendAddon
    {
        /// <summary>
        /// Challenge.ChallengeData looks this addon up by this token.
        /// </summary>
        public static string ADDON_TOKEN = "Challenges";

        public ChallengesManager ChallengesMgr { get; private set; }

        public ChallengesBackendAddon(ChallengesBackendAddonConfig _config) : base(_config)
        {
            PlugableUserData.RegisterAddonUserData(typeof(ChallengesAddonUserData));
        }

        protected override string AddonName => ADDON_TOKEN;

        public override AddonData CreateAddonData()
        {
            return new ChallengesBackendAddonData();
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            // Initialization finishes in one step: the manager is created and the addon is marked
            // initialized before the coroutine ends.
            ChallengesMgr = new ChallengesManager();
            IsInitialized = true;
            yield break;
        }

        protected override void DeinitializedImpl()
        {
            // After deinitialization, readers of ChallengesMgr get null.
            ChallengesMgr = null;
        }
    }
}
