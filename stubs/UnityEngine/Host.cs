// Stand-in for the Unity engine (UnityEngine): the host side of the player (scenes, prefabs, frames, input) used by example/ and tests/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static HashSet<string> guiClicks = new HashSet<string>(), guiSeen = new HashSet<string>(), guiNow = new HashSet<string>();
        static Color[] pixels;
        public static event Action Updating;
        public static event Action Resetting;

        public static void Reset(string dataPath)
        {
            Engine.Clear();
            Resources.assets.Clear();
            SceneManager.ClearEvents();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            SystemInfo.memory = 0;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            QualitySettings.Load();
            PlayerPrefs.Load();
            guiClicks.Clear();
            guiSeen.Clear();
            guiNow.Clear();
            pixels = null;
            Resetting?.Invoke();
        }

        public static void AddScene(string name, Action build) => Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));

        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name, true) { asset = true };
            Resources.Add(name, g);
            return g;
        }

        public static void AddAsset(string name, Object asset)
        {
            asset.name = name;
            Resources.Add(name, asset);
        }

        public static void LoadFirstScene()
        {
            SceneManager.LoadScene(0);
            Step();
        }

        public static void Step() => Engine.Step();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--)
                Step();
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void PressMouse(int button) => Input.Press(KeyCode.Mouse0 + button);
        public static void PressButton(string name) => Input.Press(name);

        static GameObject[] Live(string name) => Engine.objects.Where(g => !g.dead && g.name == name && g.activeInHierarchy).ToArray();

        static IEnumerable<T> Named<T>(string name) where T : Behaviour => Live(name).Select(g => g.GetComponent<T>()).Where(c => c != null && c.enabled);

        public static bool Click(string name)
        {
            foreach (var g in Live(name))
            {
                var b = g.GetComponent<Button>();
                if (b != null && b.enabled && b.interactable)
                {
                    b.onClick.Invoke();
                    return true;
                }
                var t = g.GetComponent<Toggle>();
                if (t != null && t.enabled && t.interactable)
                {
                    t.isOn = !t.isOn;
                    return true;
                }
            }
            if (!guiSeen.Contains(name))
                return false;
            guiClicks.Add(name);
            return true;
        }

        public static bool Type(string name, string text)
        {
            var f = Named<InputField>(name).FirstOrDefault();
            if (f == null)
                return false;
            f.text = text;
            f.onEndEdit.Invoke(f.text);
            return true;
        }

        public static bool Slide(string name, float value)
        {
            var s = Named<Slider>(name).FirstOrDefault();
            if (s == null)
                return false;
            s.value = value;
            return true;
        }

        public static void SetMemory(int mb) => SystemInfo.memory = mb;
        public static string SceneName => SceneManager.GetActiveScene().name ?? "";

        public static List<string> Texts()
        {
            var r = new List<string>();
            foreach (var g in Engine.objects)
                if (!g.dead && g.activeInHierarchy)
                    foreach (var t in g.GetComponents<Text>())
                        if (t.enabled)
                            r.Add(g.path + ": " + t.text);
            return r;
        }

        public static Color[] ScreenPixels
        {
            get
            {
                if (pixels == null || pixels.Length != Screen.width * Screen.height)
                    pixels = new Color[Screen.width * Screen.height];
                return pixels;
            }
        }

        internal static bool TakeGuiClick(string label)
        {
            guiNow.Add(label);
            return guiClicks.Remove(label);
        }

        internal static void RaiseUpdating() => Updating?.Invoke();

        internal static void EndGui()
        {
            guiSeen = guiNow;
            guiNow = new HashSet<string>();
            guiClicks.Clear();
        }
    }
}
