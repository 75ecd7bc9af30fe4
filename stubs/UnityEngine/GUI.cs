// Stand-in for the Unity engine: immediate-mode GUI that records what it draws, GUI elements, text meshes and input.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = "", tooltip = "";
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
    }

    public static class GUI
    {
        internal class Control
        {
            public string kind, text, tooltip;
            public Rect rect;
            public bool on;
        }

        internal static List<Control> drawn = new List<Control>();
        internal static bool clickUsed;
        public static GUISkin skin;
        public static int depth;
        public static string tooltip = "";

        static Vector3 Mouse { get { return new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0); } }

        static bool Draw(string kind, Rect r, GUIContent c)
        {
            // Unlike Unity, nothing is rendered: the control is only recorded in drawn, where
            // PrintScreen prints it and the click command looks it up.
            drawn.Add(new Control { kind = kind, rect = r, text = c.text ?? "", tooltip = c.tooltip ?? "" });
            bool over = r.Contains(Mouse);
            if (over && !string.IsNullOrEmpty(c.tooltip)) tooltip = c.tooltip;
            return over;
        }

        static bool Clicked(string kind, Rect r, GUIContent c)
        {
            // Here a click counts on the frame the left button goes down, and only for the first
            // control under the mouse that frame; Unity's GUI.Button reports it on release.
            if (!Draw(kind, r, c) || clickUsed || !Input.GetMouseButtonDown(0)) return false;
            return clickUsed = true;
        }

        public static bool Button(Rect r, string text) { return Clicked("Button", r, new GUIContent(text)); }
        public static bool Button(Rect r, GUIContent c) { return Clicked("Button", r, c); }
        public static bool Toggle(Rect r, bool value, string text)
        {
            if (Clicked("Toggle", r, new GUIContent(text))) value = !value;
            return drawn[drawn.Count - 1].on = value;
        }
        public static void Box(Rect r, GUIContent c) { Draw("Box", r, c); }
        public static void Label(Rect r, string text) { Draw("Label", r, new GUIContent(text)); }
        public static void DrawTexture(Rect r, Texture t) { Draw("Texture", r, new GUIContent(t == null ? "" : t.name)); }

        public static string TextField(Rect r, string text, int maxLength)
        {
            if (Draw("TextField", r, new GUIContent(text)))
            {
                // Typing reaches the field whenever the mouse is over it, unlike Unity, which
                // gives keys only to the field with keyboard focus.
                foreach (char ch in Input.inputString)
                    if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
                    else if (text.Length < maxLength) text += ch;
                if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
                drawn[drawn.Count - 1].text = text;
            }
            return text;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public bool HitTest(Vector3 p) { return ScreenRect().Contains(p); }

        // Bottom-left screen rect: viewport position, plus localScale times the screen.
        internal Rect ScreenRect()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w / 2, p.y * Screen.height - h / 2, w, h);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Escape = 27, UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static bool[] mouseDown = new bool[2], mouseUp = new bool[2];
        public static Vector3 mousePosition;
        public static string inputString = "";

        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }

        // Called after each frame: what was pressed or released is no longer new.
        internal static void EndFrame()
        {
            down.Clear();
            mouseDown[0] = mouseDown[1] = mouseUp[0] = mouseUp[1] = false;
            inputString = "";
        }
    }
}
