namespace GameLibrary.OnLine.Time.Addons.Interfaces
{
    /// Receives the periodic ticks of the TimeManagerBackendAddon (see AddNotifier).
    public interface ITimeTickNotifier
    {
        /// <summary>
        /// _elapsedTime is the ticker's configured interval in seconds. It is not the measured time
        /// since the previous tick.
        /// </summary>
        void Tick(float _elapsedTime);
    }
}
