/*
 * A navigation window controller that adds nothing to its base class.
 */
using UnityEngine;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;


namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class M400_GamePlayWindowViewController : ECDS2017NavigationWindowViewController
    {
    }//EndClass

}//EndNamesapce
