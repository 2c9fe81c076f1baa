using GameLibrary.Core.Data;

namespace GameLibrary.Core.Addons.Data
{
    /// An addon's own data, kept with the application data (not with a user).
    public abstract class AddonData : DataContainer
    {
    }
}
