using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scenes as the game's scenes hold them, and steps them.</summary>
public abstract class Scene : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));

    protected Scene()
    {
        Host.Reset();
        Application.dataPath = data;
    }

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    protected static GameObject Make(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    protected static void Run(float seconds, float dt = 1 / 60f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += dt) Host.Step(dt);
    }

    protected static void Press(params KeyCode[] keys)
    {
        Host.Hold(keys);
        Host.Step();
        Host.Hold();
    }
}
