/*
 * Defines the parts of a navigation request: the kind of action, how it behaves while the manager
 * is busy, and the window with its configuration that it targets. WindowAndNavigationAction
 * bundles these into one value whose properties are set only by its constructor.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Core.UI.Windows.WindowModel;

namespace GameLibrary.Core.UI.Windows.Controller
{
    /// While the window manager is busy, an action is dropped (ExecuteIfReady) or queued (ExecuteWhenReady).
    public enum NavigationActionPriority
    {
        ExecuteIfReady,
        ExecuteWhenReady
    }

    public enum NavigationAction
    {
        NavigateTo,
        Back,
        ClosePopup
    }

    public class WindowAndConfiguration
    {
        public Window Window { get; private set; }
        public WindowConfiguration Configuration { get; private set; }

        public WindowAndConfiguration(Window _window, WindowConfiguration _configuration)
        {
            Window = _window;
            Configuration = _configuration;
        }
    }

    public class WindowAndNavigationAction
    {
        public NavigationAction NavigationAction { get; private set; }
        public WindowAndConfiguration WindowAndConfiguration { get; private set; }
        public bool Force { get; private set; }

        /// <summary>
        /// Force defaults to false, so callers pass it only when they need it.
        /// </summary>
        public WindowAndNavigationAction(NavigationAction _navigationAction, WindowAndConfiguration _windowAndConfiguration, bool _force = false)
        {
            NavigationAction = _navigationAction;
            WindowAndConfiguration = _windowAndConfiguration;
            Force = _force;
        }
    }
}
