using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new world with its own save folder, then drives the example's scenes.
static class World
{
    public static string Start(Action<string> before = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Host.Reset(dir);
        before?.Invoke(dir);
        Scenes.Register();
        Host.LoadFirstScene();
        return dir;
    }

    public static string Text(string pathEnd)
    {
        string line = Host.Texts().LastOrDefault(t => t.Split(": ")[0].EndsWith(pathEnd));
        return line?.Substring(line.IndexOf(": ") + 2);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    // A room made in the lobby, with these remote players ("ID|name") in it, starts its match.
    public static PhotonPlayer[] Online(params string[] names)
    {
        Start(d => PlayerPrefs.SetInt("Mode", 5));
        Click("Play");
        Click("CreateRoom");
        var r = names.Select(PhotonHost.AddRemotePlayer).ToArray();
        Click("StartMatch");
        return r;
    }

    public static void Click(string name)
    {
        Assert.True(Host.Click(name), "nothing named " + name);
        Host.Step();
    }
}
