using UnityEngine.SceneManagement;

namespace ECDS2017.Player
{
    /// The scenes of the build, as Unity's build settings list them, each built by code.
    public static class GameScenes
    {
        public const int APP = 0;

        public static void Register()
        {
            SceneManager.Register(APP, "App", AppScene.Build);
        }
    }
}
