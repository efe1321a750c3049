// Stand-in for the Unity engine's immediate-mode GUI and GUIStyle (UnityEngine), written for this project from its callers.
// Nothing is drawn: texts are collected in Host.GuiLabels, and a Button is pressed by the host (Host.PressGui).

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
            Host.GuiLabels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Host.GuiLabels.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            Host.GuiLabels.Add(text);
            return Host.pressedGui != null && Host.pressedGui == text;
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Button(position, text);
        }
    }
}
