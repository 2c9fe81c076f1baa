// Stand-in for UnityEngine.GUI (part of the plain Unity engine stand-in, see README): immediate-mode GUI draws
// nothing and its buttons are never pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect _position, string _text)
        {
            return false;
        }

        public static void Label(Rect _position, string _text)
        {
        }
    }
}
