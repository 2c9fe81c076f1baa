namespace GameLibrary.Core.Logging
{
    /// The framework's log helper; its callers only name it (through an alias they do not use).
    public static class DebugLogManager
    {
    }
}
