using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Compass.Interfaces
{
    /// What a compass points at.
    public interface ICompassTarget
    {
        Vector3 TargetPosition { get; }
    }
}
