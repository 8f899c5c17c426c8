// Stand-in for the Unity engine (UnityEngine): Rect and immediate-mode GUI that draws nothing; Button answers the host's clicks.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => Host.TakeGuiClick(text);
    }

    public static class GUILayout
    {
        public static bool Button(string text) => Host.TakeGuiClick(text);
    }
}
