namespace GameLibrary.Core.UI.Windows.Controller.MemoryManagement
{
    /// Which windows a strategy applies to.
    public enum WindowCategory
    {
        None,
        Specific,
        Connected,
        All
    }

    /// A preload or unload strategy: its windows, and the seconds between two steps (-1: all at once).
    public class MemoryManager
    {
        public WindowCategory Category { get; private set; }
        public float Delay { get; private set; }

        public MemoryManager(WindowCategory _category, float _delay)
        {
            Category = _category;
            Delay = _delay;
        }
    }
}
