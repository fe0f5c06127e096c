using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

/// <summary>
/// Stands where the engine would: loads the forest scene, plays a play file of pad and stick
/// input frame by frame, and writes what a player would see as lines stamped with the time.
/// </summary>
public static class Program
{
    private static readonly Dictionary<object, string> seen = new Dictionary<object, string>();
    private static ForestScene shown;

    public static int Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <play file>");
            return 2;
        }

        List<(float time, Action apply)> events;
        float end;
        try
        {
            events = Read(File.ReadAllLines(args[0]), out end);
        }
        catch (FormatException e)
        {
            Console.Error.WriteLine(args[0] + ":" + e.Message);
            return 1;
        }

        GamePad.Connected[0] = true;
        ForestScene.Register();
        SceneManager.LoadScene(ForestScene.Name);
        int next = 0;
        while (Time.time < end)
        {
            while (next < events.Count && events[next].time <= Time.time + Time.deltaTime)
            {
                events[next++].apply();
            }
            Engine.Frame();
            Show();
        }
        return 0;
    }

    /// <summary>
    /// One event a line: "&lt;seconds&gt; axis Horizontal|Vertical &lt;value&gt;",
    /// "&lt;seconds&gt; press|release A|B|X|Y [pad 1-4]" or "&lt;seconds&gt; end"; # begins a comment.
    /// </summary>
    private static List<(float time, Action apply)> Read(string[] lines, out float end)
    {
        var events = new List<(float time, Action apply)>();
        end = -1f;
        for (int n = 0; n < lines.Length; n++)
        {
            string[] w = lines[n].Split('#')[0].Split(' ', '\t').Where(s => s.Length > 0).ToArray();
            if (w.Length == 0)
            {
                continue;
            }

            int pad = w.Length == 5 && w[3] == "pad" && int.TryParse(w[4], out int p) && p >= 1 && p <= 4 ? p - 1 : w.Length == 3 ? 0 : -1;
            if (w.Length < 2 || !float.TryParse(w[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float time))
            {
                throw new FormatException((n + 1) + ": cannot read \"" + lines[n].Trim() + "\"");
            }
            else if (w[1] == "axis" && w.Length == 4 && (w[2] == "Horizontal" || w[2] == "Vertical") && float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                string axis = w[2];
                events.Add((time, () => (axis == "Vertical" ? GamePad.LeftStickY : GamePad.LeftStickX)[0] = value));
            }
            else if ((w[1] == "press" || w[1] == "release") && pad >= 0 && "ABXY".Contains(w[2]) && w[2].Length == 1)
            {
                string button = w[2];
                bool down = w[1] == "press";
                events.Add((time, () => { if (down) GamePad.Held[pad].Add(button); else GamePad.Held[pad].Remove(button); }));
            }
            else if (w[1] == "end" && w.Length == 2)
            {
                end = time;
            }
            else
            {
                throw new FormatException((n + 1) + ": cannot read \"" + lines[n].Trim() + "\"");
            }
        }

        events = events.OrderBy(e => e.time).ToList();
        if (end < 0f)
        {
            end = events.Count > 0 ? events[^1].time : 0f;
        }
        return events;
    }

    /// <summary>
    /// Writes what changed on screen this frame, and the player UI once a second.
    /// </summary>
    private static void Show()
    {
        ForestScene scene = ForestScene.Current;
        if (scene != shown)
        {
            seen.Clear();
            shown = scene;
        }

        foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
        {
            var panel = (GameObject)ForestScene.Get(enemy, "comboPanel");
            if (Changed(enemy, panel.activeSelf.ToString(), "False") && panel.activeSelf)
            {
                Debug.Log(enemy.gameObject.name + " shows its combo " + panel.GetComponent<TextMeshProUGUI>().text);
            }
        }
        if (Changed(scene.cityCamera, scene.cityCamera.activeSelf.ToString(), ""))
        {
            Debug.Log(scene.cityCamera.activeSelf ? "camera: the city" : "camera: play");
        }
        foreach (AudioSource theme in scene.themes.Where(t => Changed(t, t.enabled.ToString(), "False")))
        {
            Debug.Log(theme.gameObject.name + (theme.enabled ? " on" : " off"));
        }
        string heart = scene.heart == null ? "gone" : scene.heart.activeSelf ? "appears" : "hidden";
        if (Changed(scene.heart, heart, "hidden"))
        {
            Debug.Log("heart " + heart);
        }
        if (Changed("rumble", GamePad.LeftMotor[0] + "/" + GamePad.RightMotor[0], "0/0"))
        {
            Debug.Log(GamePad.LeftMotor[0] == 0f && GamePad.RightMotor[0] == 0f ? "rumble off" : "rumble " + GamePad.LeftMotor[0] + "/" + GamePad.RightMotor[0]);
        }

        string combo = scene.comboText.gameObject.activeSelf ? scene.comboText.text : "x1";
        string ui = "score " + scene.scoreText.text + " | combo " + combo + " | hearts " + scene.hearts.Count(h => h.sprite == scene.heartFull) + "/" + scene.hearts.Length;
        bool second = Time.frameCount % 60 == 0;
        if (Changed("ui", ui, "") || second)
        {
            Debug.Log(ui + " | city " + scene.cityLife.fillAmount.ToString("0.00") + " | distance " + scene.distanceCity.fillAmount.ToString("0.00")
                + (second ? " | player at " + scene.player.transform.position : ""));
        }
    }

    /// <summary>
    /// Whether the value differs from the one seen last for this key (at first, from the one given).
    /// </summary>
    private static bool Changed(object key, string value, string before)
    {
        bool changed = (seen.TryGetValue(key, out string old) ? old : before) != value;
        seen[key] = value;
        return changed;
    }
}
