/*
 * Empty addon data for the downloader; DownloaderBackendAddon returns a new instance from
 * CreateAddonData.
 */
namespace GameLibrary.OnLine.Downloader.Addons.Data
{
    using GameLibrary.Core.Addons.Data;
    using GameLibrary.Core.Data.Attributes;

    [DataClass(_desc: "Downloader Addon Data")]
    public sealed class DownloaderAddonData : AddonData
    {
        public DownloaderAddonData()
        {
        }
    }
}
