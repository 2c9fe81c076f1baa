/*
 * An asset created from the editor menu to configure challenges. The addon system gets from it
 * both the addon type and a new ChallengesBackendAddon bound to this config.
 */
using System;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using UnityEngine;

namespace GameLibrary.Gameplay.Challenges.Addons.Config
{
    [CreateAssetMenu(menuName = "Game Library/Addons/Challenges/Backend")]
    public sealed class ChallengesBackendAddonConfig : BackendAddonConfig
    {
        public override Type GetAddonType
        {
            get { return typeof(ChallengesBackendAddon); }
        }

        public override Addon CreateAddon()
        {
            return new ChallengesBackendAddon(this);
        }
    }
}
