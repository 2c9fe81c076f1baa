/*
 * Base config for analytics addons: it derives the addon name from the concrete class name and
 * fixes the ring at 1.
 */
namespace GameLibrary.OnLine.Analytics.Addons.Config
{
    using GameLibrary.Core.Addons.Config;

    public abstract class AnalyticsAddonConfig : AddonConfig
    {
        protected AnalyticsAddonConfig()
        {
        }

        /// <summary>
        /// Example: a class named FooAnalyticsAddonConfig gets the name Foo.
        /// </summary>
        public override string AddonName => GetType().Name.Replace("AnalyticsAddonConfig", string.Empty);
        public override int Ring => 1;
    }
}
