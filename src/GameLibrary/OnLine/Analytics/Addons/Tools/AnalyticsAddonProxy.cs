/*
 * MonoBehaviour type that declares no fields or methods of its own.
 */
namespace GameLibrary.OnLine.Analytics.Addons.Tools
{
    using UnityEngine;

    public sealed class AnalyticsAddonProxy : MonoBehaviour
    {
    }
}
