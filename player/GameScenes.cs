/*
 * Maps each build index to a scene name and a builder that creates that scene's contents in code.
 * Program registers these before it loads index 0, which is App. The driving levels share one
 * builder that receives its own index. The game's menu is given the scene names for driving and
 * for leaving it.
 */
using UnityEngine.SceneManagement;

namespace ECDS2017.Player
{
    /// The scenes of the build, as Unity's build settings list them, each built by code.
    public static class GameScenes
    {
        /// <summary>
        /// Index 0 must stay App, since Program starts by loading scene 0. The tool scenes sit
        /// apart, from 20 on.
        /// </summary>
        public const int APP = 0;
        public const int EMPTY_LEVEL = 1;
        public const int GARAGE = 2;
        public const int CITY = 3;
        public const int OFFROAD = 4;
        public const int AIRPORT = 5;
        public const int ACTION_PHASE = 6;
        public const int FORCE_TOUCH = 20;
        public const int REPLAY_KIT = 21;
        public const int SAVE_GAME_TEST = 22;

        public static void Register()
        {
            SceneManager.Register(APP, "App", AppScene.Build);
            SceneManager.Register(EMPTY_LEVEL, "Empty", () => { });
            SceneManager.Register(GARAGE, "Garage", GarageScene.Build);
            // City, Offroad and Airport share DrivingScenes.Level, and each passes its own index.
            SceneManager.Register(CITY, "City", () => DrivingScenes.Level(CITY));
            SceneManager.Register(OFFROAD, "Offroad", () => DrivingScenes.Level(OFFROAD));
            SceneManager.Register(AIRPORT, "Airport", () => DrivingScenes.Level(AIRPORT));
            SceneManager.Register(ACTION_PHASE, "ActionPhase", DrivingScenes.ActionPhase);
            // These strings must match the names registered for ACTION_PHASE and GARAGE.
            AMenu.mInstance.DrivingScene = "ActionPhase";
            AMenu.mInstance.ExitDrivingScene = "Garage";
            SceneManager.Register(FORCE_TOUCH, "ForceTouch", ToolScenes.ForceTouchExample);
            SceneManager.Register(REPLAY_KIT, "ReplayKit", ToolScenes.ReplayKitExample);
            SceneManager.Register(SAVE_GAME_TEST, "SaveGameTest", ToolScenes.SaveGameTest);
        }
    }
}
