// Stand-in for Control Freak 2 (ControlFreak2): touch input passing through to the engine's Input and Cursor.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
        public static bool GetMouseButtonDown(int button) { return Input.GetMouseButtonDown(button); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }

    public static class CFCursor
    {
        public static CursorLockMode lockState { get { return Cursor.lockState; } set { Cursor.lockState = value; } }
        public static bool visible { get { return Cursor.visible; } set { Cursor.visible = value; } }
    }
}
