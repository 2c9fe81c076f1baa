using GameLibrary.Core.Data;

namespace GameLibrary.Core.SaveGame.Data
{
    /// An addon's data kept in each user's save.
    public abstract class AddonUserData : DataContainer
    {
    }
}
