// The host's part (Unity's role): registers the scenes, loads the first one and runs typed commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Maps each scene name to the method that builds it; Reset reuses the loading build, Ingame 1
/// reuses the match build, and hudlayoutTool builds nothing. The prefabs are registered after the
/// scenes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.AddScene("Menu", MenuScenes.BuildMenu);
        Host.AddScene("Lobby", MenuScenes.BuildLobby);
        Host.AddScene("Loading", MenuScenes.BuildLoading);
        Host.AddScene("Ingame", IngameScene.Build);
        Host.AddScene("Reset", MenuScenes.BuildLoading);
        Host.AddScene("Ingame 1", IngameScene.Build);
        Host.AddScene("hudlayoutTool", () => { });
        MenuScenes.RegisterPrefabs();
        IngameScene.RegisterPrefabs();
    }
}

public static class Program
{
    public static void Main()
    {
        // The save folder is GAME_DATA when set, otherwise a "save" folder beside the executable.
        Host.Reset(Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(AppContext.BaseDirectory, "save"));
        Scenes.Register();
        // Runs after Register, so the first scene's builder is already known.
        Host.LoadFirstScene();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // The line splits into a command and its argument, and the argument splits again into
            // a name and the rest: "type RoomName my room" gives the name "RoomName" and the text
            // "my room". Click takes the whole argument, so only click can name something with
            // spaces.
            string[] a = line.Trim().Split(' ', 2);
            string arg = a.Length > 1 ? a[1].Trim() : "";
            string[] b = arg.Split(' ', 2);
            string rest = b.Length > 1 ? b[1] : "";
            bool ok = true;
            try
            {
                switch (a[0])
                {
                    case "": break;
                    case "show":
                        Console.WriteLine("scene: " + Host.SceneName);
                        foreach (string t in Host.Texts()) Console.WriteLine("  " + t);
                        break;
                    // Each UI command is followed by one Step so its effects show up before the
                    // next line is read.
                    case "click": ok = Host.Click(arg); Host.Step(); break;
                    case "type": ok = Host.Type(b[0], rest); Host.Step(); break;
                    case "slide": ok = Host.Slide(b[0], Num(rest)); Host.Step(); break;
                    // Enum.Parse ignores case, and an unknown key name throws, which the catch
                    // below reports.
                    case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Host.Step(); break;
                    case "wait": Host.Run(Num(arg)); break;
                    case "scene": SceneManager.LoadScene(arg); Host.Step(); break;
                    default: Console.WriteLine("unknown command: " + a[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            // Only click, type and slide can clear ok; click names its whole argument, the others
            // their first word.
            if (!ok) Console.WriteLine("nothing named " + (a[0] == "click" ? arg : b[0]));
        }
        Application.Quit();
    }

    static float Num(string s)
    {
        // The invariant culture makes "0.5" parse the same under any locale; bad input throws and
        // is reported as an error.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
