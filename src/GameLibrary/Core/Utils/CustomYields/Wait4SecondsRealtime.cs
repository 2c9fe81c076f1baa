using UnityEngine;

namespace GameLibrary.Core.Utils.CustomYields
{
    /// Waits the given seconds of real time, whatever Time.timeScale is.
    public sealed class Wait4SecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_endTime;

        public Wait4SecondsRealtime(float _seconds)
        {
            m_endTime = Time.realtimeSinceStartup + _seconds;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_endTime; }
        }
    }
}
