using System;
using System.IO;
using System.Linq;
using UnityEngine;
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

    public static void Click(string name)
    {
        Assert.True(Host.Click(name), "nothing named " + name);
        Host.Step();
    }
}
