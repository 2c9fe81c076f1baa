namespace DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool
{
    /// Tells whether the player may respawn the car now.
    public delegate void ReSpawnEnabled(bool _enabled);
}
