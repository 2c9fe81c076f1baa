using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade
{
    /// The requisites of one level of a stat, and the ranks the car gains with it.
    [DataClass("Car Upgrade Level")]
    public sealed class UpgradeLevel : DataContainer
    {
        [Data("Rank Increment")]
        public int RankIncrement;

        [Child("Requirements")]
        public List<Requirement> Requirements;

        public bool IsFullFilled(ECDS2017Wallet _wallet, CarData _carData, bool _notifyIfShort)
        {
            return Requirements.All(_requirement => _requirement.IsFullFilled(_wallet, _carData, _notifyIfShort));
        }

        /// Pays the level when every requisite is met.
        public bool Consume(ECDS2017Wallet _wallet, CarData _carData)
        {
            if (!IsFullFilled(_wallet, _carData, true))
            {
                return false;
            }
            foreach (Requirement requirement in Requirements)
            {
                requirement.Consume(_wallet, _carData);
            }
            return true;
        }
    }
}
