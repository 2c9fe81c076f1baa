using System;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.ViewController;

namespace GameLibrary.Core.UI.Windows.WindowModel
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    [Serializable]
    public class LoadingWindow : Window
    {
        //-----------------------------------------------------------------------
        // Constructor
        //-----------------------------------------------------------------------
        internal LoadingWindow(WindowManager _owner, WindowData _windowData) :
            base(_owner, _windowData)
        {
        }
    }
}
