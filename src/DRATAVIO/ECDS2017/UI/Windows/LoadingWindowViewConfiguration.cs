/*
 * Asset settings for the loading window: whether to load the next level's substances first, and
 * which loader then starts that level.
 */
using GameLibrary.Core.App.Utils;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu( menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/Loading" )]
    public class LoadingWindowViewConfiguration : WindowConfiguration
    {
        public bool LoadSubstances4Level;
        public WaitForNextLevel NextLevelLoader;
    }
}
