using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. Loads "Menu", then reads one command a line (down, up, axis,
/// wait, click, show), runs frames and prints what the screen shows.
/// </summary>
public static class Program
{
    private static readonly string[] Axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };
    private static readonly string[] Keys = { "Space", "Q", "Mouse0", "Mouse1" };

    public static void Main()
    {
        Scenes.Add();
        SceneManager.LoadScene("Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !Run(words)) Console.WriteLine($"cannot read: {line.Trim()}");
        }
    }

    private static bool Run(string[] words)
    {
        string command = words[0], rest = string.Join(" ", words.Skip(1));
        int count = 1;
        switch (command)
        {
            case "down":
            case "up":
                if (words.Length != 2 || !Keys.Contains(words[1])) return false;
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), command == "down");
                return true;
            case "axis":
                string axis = string.Join(" ", words.Skip(1).SkipLast(1));
                if (!Axes.Contains(axis) || !float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return false;
                Input.SetAxis(axis, value);
                return true;
            case "wait":
                if (words.Length > 2 || words.Length == 2 && (!int.TryParse(words[1], out count) || count < 0)) return false;
                for (int i = 0; i < count; i++) Engine.RunFrame();
                return true;
            case "click":
                if (words.Length < 2) return false;
                if ( int.TryParse(words[^1], out count) && words.Length > 2) rest = string.Join(" ", words.Skip(1).SkipLast(1));
                else count = 1;
                var button = Active().Where(o => o.name == rest).Select(o => o.GetComponent<Button>()).Where(b => b != null && b.enabled).Skip(count - 1).FirstOrDefault();
                if (button == null) Console.WriteLine($"no active button {rest} ({count})");
                else Click(button);
                return true;
            case "show":
                Console.WriteLine($"time {Time.time:F2} s, cursor {Cursor.lockState}, {(Cursor.visible ? "visible" : "hidden")}");
                var roots = SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.activeSelf);
                if (rest.Length > 0)
                {
                    roots = Active().Where(o => o.name == rest).Take(1);
                    if (!roots.Any()) Console.WriteLine($"no active object {rest}");
                }
                foreach (var root in roots) Show(root.transform, 0);
                return true;
        }
        return false;
    }

    private static void Click(Button button)
    {
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>The active objects, depth first in scene order.</summary>
    private static IEnumerable<GameObject> Active()
    {
        IEnumerable<GameObject> Tree(Transform t) =>
            new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).SelectMany(Tree));
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.activeSelf).SelectMany(o => Tree(o.transform));
    }

    private static void Show(Transform t, int depth)
    {
        var line = new string(' ', depth * 2) + t.name;
        if (t.localPosition.sqrMagnitude > 1e-8f) line += " pos " + t.localPosition;
        var angles = t.localRotation.eulerAngles;
        angles = new Vector3(Angle(angles.x), Angle(angles.y), Angle(angles.z));
        if (angles.sqrMagnitude > 1e-4f) line += " rot " + angles;
        if ((t.localScale - Vector3.one).sqrMagnitude > 1e-8f) line += " scale " + t.localScale;
        var text = t.GetComponent<TextMeshProUGUI>();
        if (text != null) line += $" text \"{text.text}\"";
        var image = t.GetComponent<Image>();
        if (image != null) line += $" alpha {image.color.a:F2}";
        var raw = t.GetComponent<RawImage>();
        if (raw != null && raw.texture) line += $" texture {raw.texture.width}x{raw.texture.height}";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), depth + 1);
        }
    }

    private static float Angle(float degrees)
    {
        float rounded = MathF.Round(degrees, 2);
        return rounded >= 360 ? 0 : rounded;
    }
}
