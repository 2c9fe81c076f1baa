// Stand-in for UnityEngine.Screen, SystemInfo and Handheld (part of the plain Unity engine stand-in, see README):
// a 1280x720 screen on a 4 GB device that does not vibrate.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize = 4096;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }
}
