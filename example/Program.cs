// The start: builds the level (or, given "models", the models scene), then reads stdin a line at a
// time: "KEY[+KEY...] [N]" holds those keys for N frames, "wait N" runs N frames, "show" prints the scene.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture keeps '.' as the decimal point in printed numbers and in the count,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Contains("models"))
            Level.BuildModels();
        else
            Level.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "show")
            {
                Console.Write(Show());
                continue;
            }
            // "wait" holds no keys, so its frames run with every key released.
            string[] names = words[0] == "wait" ? new string[0] : words[0].Split('+');
            // Unknown names are dropped, so fewer keys than names means a bad name.
            KeyCode[] keys = names.Select(n => Enum.TryParse(n, out KeyCode key) ? key : (KeyCode?)null).OfType<KeyCode>().ToArray();
            if (keys.Length < names.Length || words.Length > 1 && !int.TryParse(words[1], out _))
            {
                Console.WriteLine($"? {line}: keys are {string.Join(", ", Enum.GetNames<KeyCode>())}; a count follows");
                continue;
            }
            // Keys are held even when the count is 0 or negative, though then no frame runs.
            Host.Hold(keys);
            // The count defaults to 1; words after it are ignored.
            for (int frames = words.Length > 1 ? int.Parse(words[1]) : 1; frames > 0; frames--)
                Host.Frame();
        }
    }

    /// <summary>
    /// Values under 0.005 print as 0, so -0.001 shows 0.00, not -0.00.
    /// </summary>
    static string Text(params float[] values) => string.Join(" ", values.Select(f => (Math.Abs(f) < 0.005f ? 0 : f).ToString("F2")));

    static string Text(Vector3 v) => Text(v.x, v.y, v.z);

    static string Text(Color c) => Text(c.r, c.g, c.b);

    /// <summary>The time, then one line per live object: path, position and what it shows.</summary>
    public static string Show()
    {
        var text = new StringBuilder($"time {Time.time:F2}\n");
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
        {
            Transform t = go.transform;
            string path = go.name;
            for (Transform p = t.parent; p != null; p = p.parent)
                path = p.name + "/" + path;
            text.Append($"{path} at {Text(t.position)}");
            // q and -q are the same turn, so |w| near 1 means no rotation either way.
            if (Math.Abs(t.rotation.w) < 0.99999f)
                text.Append($" rotation {Text(t.rotation.eulerAngles)}");
            if ((t.localScale - Vector3.one).magnitude > 1e-4f)
                text.Append($" scale {Text(t.localScale)}");
            if (go.GetComponent<Image>() is Image image)
                text.Append($" image {(image.sprite != null ? image.sprite.name : "none")} alpha {Text(image.color.a)}"
                    + (image.rectTransform != null ? $" at {Text(image.rectTransform.anchoredPosition.x, image.rectTransform.anchoredPosition.y)}" : ""));
            if (go.GetComponent<Light>() is Light light)
                text.Append($" light {Text(light.color)}");
            if (go.GetComponent<ParticleSystem>() is ParticleSystem system)
                text.Append($" particles {system.particleCount} {(system.enableEmission && system.emissionRate > 0 ? "emitting" : "stopped")} {Text(system.startColor)}");
            text.AppendLine();
        }
        return text.ToString();
    }
}
