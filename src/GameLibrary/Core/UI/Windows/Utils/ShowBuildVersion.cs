/*
 * Clears a TextMeshPro label on Awake and can turn the executing assembly's version into a
 * timestamp string using DisplayFormat.
 */
using UnityEngine;
using TMPro;
using System;

namespace GameLibrary.Core.UI.Windows.Utils
{
    public class ShowBuildVersion : MonoBehaviour
    {
        public TMP_Text VersionLabel;

        public string DisplayFormat = "yyMMdd_HHmm";

        private void Awake()
        {
            if (VersionLabel != null)
            {
                VersionLabel.text = string.Empty;
            }
        }

        private string GetAppVersion()
        {
            var _startDate = new DateTime(2000, 1, 1, 0, 0, 0);
            var _versionInfo = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Build counts days and Revision counts two-second steps from the start date. For
            // example, Build 3 and Revision 1800 add three days and one hour before the result is
            // formatted.
            var _timeSpan = new TimeSpan(_versionInfo.Build, 0, 0, _versionInfo.Revision * 2);

            return _startDate.Add(_timeSpan).ToString(DisplayFormat);
        }
    }
}
