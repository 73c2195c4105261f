// The player's side of the example: typed commands become clicks, touches, keys and frames on the
// engine stand-in, and "show" prints what the screen holds.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public const string Usage = "Commands: click NAME [N], tap X Z, drag X1 Z1 X2 Z2, key escape, wait SECONDS, show, quit";

    /// <summary>Runs one command line; false when the program should end.</summary>
    public static bool Run(string line)
    {
        // Runs of spaces and tabs count as one separator, so a blank or empty line leaves no words
        // and is ignored.
        var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // n[i] holds the number in words[i + 1]. A word that is not a number becomes NaN instead
        // of being dropped, so positions stay aligned. For "click LoadMenu 2", n is [NaN, 2] and
        // n[1] is the count. Numbers are read in the invariant culture, so the decimal mark is a
        // dot.
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
        // Matching on the lower-cased first word makes command names case-insensitive. Each when
        // clause checks the argument count before the case is taken.
        switch (words[0].ToLowerInvariant())
        {
            case "click" when words.Length >= 2:
                Click(words[1], words.Length > 2 ? (int)n[1] : 1);
                return true;
            case "tap" when n.Length == 2:
                Tap(n[0], n[1]);
                return true;
            case "drag" when n.Length == 4:
                Drag(n[0], n[1], n[2], n[3]);
                return true;
            case "key" when words.Length == 2 && words[1].ToLowerInvariant() == "escape":
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return true;
            case "wait" when n.Length == 1:
                Engine.Run(n[0]);
                return true;
            case "show":
                Console.Write(Show());
                return true;
            case "quit":
                return false;
        }
        // Reached by unknown commands and by known ones with the wrong argument count. It returns
        // true, so the input loop keeps running.
        Console.WriteLine(Usage);
        return true;
    }

    /// <summary>Clicks the Nth active, interactable button named NAME, then runs one frame.</summary>
    public static bool Click(string name, int nth = 1)
    {
        // Matches are taken in SceneObjects order, so buttons that share a name are told apart by
        // nth. With nth 2, the first match is skipped and the second is returned.
        var button = Engine.SceneObjects()
            .Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<Button>())
            .Where(b => b != null && b.enabled && b.interactable)
            .Skip(nth - 1).FirstOrDefault();
        if (button == null)
        {
            Console.WriteLine("No active, interactable button named " + name + (nth > 1 ? " #" + nth : ""));
            return false;
        }
        try
        {
            // A listener that throws is recorded in Engine.Exceptions and printed instead of
            // ending the program, and the frame below still runs.
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Engine.Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }
        Engine.Step();
        return true;
    }

    /// <summary>
    /// Projects the ground point (x, 0, z) through the camera tagged MainCamera. Only the x and y
    /// screen coordinates of the Vector3 result are kept.
    /// </summary>
    static Vector2 ScreenPoint(float x, float z)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
    }

    static Touch Finger(Vector2 position, TouchPhase phase)
    {
        return new Touch { position = position, phase = phase, tapCount = 1 };
    }

    /// <summary>A touch down and up without moving at the ground point (x, 0, z).</summary>
    public static void Tap(float x, float z)
    {
        var p = ScreenPoint(x, z);
        // Began and Ended each get their own frame, so input code sees the press and the release
        // on separate frames.
        Engine.SetTouches(Finger(p, TouchPhase.Began));
        Engine.Step();
        Engine.SetTouches(Finger(p, TouchPhase.Ended));
        Engine.Step();
        Engine.Step();
    }

    /// <summary>A touch down at the first ground point that moves to the second over several frames.</summary>
    public static void Drag(float x1, float z1, float x2, float z2)
    {
        var from = ScreenPoint(x1, z1);
        var to = ScreenPoint(x2, z2);
        // The frame count comes from ground distance: one frame per 0.4 units, with at least 10. A
        // drag from (0, 0) to (8, 6) covers 10 units and takes 25 Moved frames. A 2-unit drag
        // still takes 10.
        int frames = Math.Max(10, (int)Math.Ceiling(new Vector2(x2 - x1, z2 - z1).magnitude / 0.4f));
        Engine.SetTouches(Finger(from, TouchPhase.Began));
        Engine.Step();
        for (int i = 1; i <= frames; i++)
        {
            // Because i runs from 1 to frames, the first Moved touch is already one step past the
            // start and the last lands exactly on the end point. Interpolation happens in screen
            // space.
            Engine.SetTouches(Finger(from + (to - from) * (i / (float)frames), TouchPhase.Moved));
            Engine.Step();
        }
        Engine.SetTouches(Finger(to, TouchPhase.Ended));
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Each active text, button (with each active text under it) and partly filled image, then the aircraft.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        // Objects are listed in SceneObjects order; inactive ones, and anything under them, are
        // skipped.
        foreach (var go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            var button = go.GetComponent<Button>();
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            if (button != null && button.enabled)
            {
                var labels = go.GetComponentsInChildren<Text>().Select(t => " " + t.text);
                sb.AppendLine("[" + go.name + "]" + string.Concat(labels) + (button.interactable ? "" : " (off)"));
            }
            else if (text != null && text.enabled && go.transform.parent?.GetComponent<Button>() == null)
            {
                // A text whose direct parent is a button was already printed beside that button,
                // so it is left out here.
                sb.AppendLine(go.name + ": " + text.text);
            }
            // This check is separate from the button/text choice, so one object can produce two
            // lines. Full images are left out, while a half-empty water meter shows as "WaterFill
            // fill 0.50".
            if (image != null && image.fillAmount < 1)
            {
                sb.AppendLine(go.name + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        // Everything tagged Airplane is listed. In a level, that includes the three AircraftSpawn
        // markers as well as the aircraft.
        foreach (var plane in GameObject.FindGameObjectsWithTag("Airplane"))
        {
            var p = plane.transform.position;
            sb.AppendLine(plane.name + " at " + p.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + p.z.ToString("0.0", CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }
}
