using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is global: one test at a time, each on a freshly built scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Run(int frames, params KeyCode[] keys)
    {
        Host.Hold(keys);
        for (int i = 0; i < frames; i++)
            Host.Frame();
    }

    public static GameObject[] All(string name) => Host.Objects.Where(o => o.name == name).ToArray();

    public static T Get<T>(string name) => All(name).Single().GetComponent<T>();

    public static Vector3 At(string name) => All(name).Single().transform.position;

    public static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.01f);

    /// <summary>The level, with these runes typed one frame after another.</summary>
    public static void Type(params KeyCode[] runes)
    {
        Level.Build();
        Run(1);
        foreach (KeyCode rune in runes)
            Run(1, rune);
    }

    /// <summary>Types the runes, casts, and waits out summonDuration.</summary>
    public static void Summon(params KeyCode[] runes)
    {
        Type(runes);
        Run(1, KeyCode.Tab);
        Run(105);
    }
}
