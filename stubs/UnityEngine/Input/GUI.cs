// Stand-in for UnityEngine.GUI (part of the plain Unity engine stand-in, see README): the frame loop calls OnGUI
// once a frame; the buttons and labels drawn in that pass are kept for the screen (the player's `show`), and a
// button that the player pressed (by its text) returns true in the next pass that draws it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static List<KeyValuePair<string, bool>> s_drawing = new List<KeyValuePair<string, bool>>();
        static List<KeyValuePair<string, bool>> s_drawn = new List<KeyValuePair<string, bool>>();
        static string s_pressed;

        public static bool Button(Rect _position, string _text)
        {
            s_drawing.Add(new KeyValuePair<string, bool>(_text, true));
            if (s_pressed != null && string.Equals(s_pressed, _text, StringComparison.OrdinalIgnoreCase))
            {
                s_pressed = null;
                return true;
            }
            return false;
        }

        public static void Label(Rect _position, string _text)
        {
            s_drawing.Add(new KeyValuePair<string, bool>(_text, false));
        }

        // stand-in: what the last OnGUI pass drew, in order: each text, and whether it is a button
        public static IList<KeyValuePair<string, bool>> Drawn
        {
            get { return s_drawn.AsReadOnly(); }
        }

        // stand-in: a touch on the button of that text drawn in the last pass; the next pass's GUI.Button answers true
        public static bool Press(string _text)
        {
            bool drawn = s_drawn.Exists(d => d.Value && string.Equals(d.Key, _text, StringComparison.OrdinalIgnoreCase));
            s_pressed = drawn ? _text : s_pressed;
            return drawn;
        }

        internal static void BeginPass()
        {
            s_drawing = new List<KeyValuePair<string, bool>>();
        }

        // a press that no button of the pass took is lost, as a touch's event is
        internal static void EndPass()
        {
            s_drawn = s_drawing;
            s_pressed = null;
        }
    }
}
