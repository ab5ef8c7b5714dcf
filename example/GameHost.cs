// The start: plays the Unity player's part. It loads scene 0 and turns commands into touches,
// taps and key presses on the stand-in's Input, runs frames, and prints what a player would see
// and what is saved. Tests drive the game through the same methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>Frames of a swipe between its first and its last touch.</summary>
    const int SwipeFrames = 6;
    const float SwipeLength = 400f;

    static int errorsSeen;

    public static bool HasQuit { get { return Engine.HasQuit; } }

    /// <summary>Starts afresh: resets the engine, optionally points PlayerPrefs at prefsFile,
    /// registers the scenes and loads scene 0.</summary>
    public static void Start(string prefsFile = null)
    {
        if (prefsFile != null)
            PlayerPrefs.FilePath = prefsFile;
        Engine.Reset();
        errorsSeen = Engine.Errors.Count;
        Scenes.Register();
        SceneManager.LoadScene(0);
        while (SceneManager.GetActiveScene().buildIndex != 0 && !Engine.HasQuit)
            Engine.Step();
        // One frame more: the scene's Start and first Update have run, as on the first shown frame.
        Engine.Step();
    }

    /// <summary>Runs one command line; returns what it prints (errors of the game included).</summary>
    public static string Execute(string line)
    {
        var output = new StringBuilder();
        Camera cameraBefore = Camera.main;
        string[] words = (line ?? "").Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "tap": output.Append(Tap(arg)); break;
                case "swipe": output.Append(Swipe(arg)); break;
                case "draw": output.Append(Draw(arg)); break;
                case "touch": Touch(); break;
                case "back": Back(); break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                        output.Append("error: wait needs a number of seconds\n");
                    else
                        Wait(seconds);
                    break;
                case "show": output.Append(Show()); break;
                case "prefs": output.Append(Prefs()); break;
                default: output.Append("error: unknown command '" + words[0] + "' (tap, swipe, draw, touch, back, wait, show, prefs)\n"); break;
            }
        }
        catch (Exception ex)
        {
            output.Append("error: " + ex.GetType().Name + ": " + ex.Message + "\n");
        }
        // A scene loaded at the end of the command's last frame: one frame more, so that its
        // Start has run, as on the first frame a player sees.
        if (!Engine.HasQuit && Camera.main != cameraBefore)
            Engine.Step();
        for (; errorsSeen < Engine.Errors.Count; errorsSeen++)
            output.Append("game error: " + Engine.Errors[errorsSeen] + "\n");
        if (Engine.HasQuit)
            output.Append("the game quit\n");
        return output.ToString();
    }

    // ---- gestures -------------------------------------------------------------------------------

    /// <summary>A finger down on the active UI object name, up on the next frame, then the
    /// button's click. Returns an error line when there is no such active object.</summary>
    public static string Tap(string name)
    {
        GameObject target = FindActive(name);
        if (target == null)
            return "error: no active object named '" + name + "'\n";
        Vector2 at = ScreenPosition(target);
        Pointer(target);
        Input.SetTouches(Finger(at, TouchPhase.Began));
        Engine.Step();
        Pointer(target);
        Input.SetTouches(Finger(at, TouchPhase.Ended));
        Button button = target.GetComponent<Button>();
        string result = "";
        if (button != null)
        {
            if (!button.IsActive() || !button.IsInteractable())
                result = "'" + name + "' is not interactable\n";
            button.Press();
        }
        Engine.Step();
        Release();
        return result;
    }

    /// <summary>A one-finger drag of 400 px across the middle of the screen; "left" moves the
    /// finger to the left.</summary>
    public static string Swipe(string direction)
    {
        float sign;
        switch (direction.ToLowerInvariant())
        {
            case "left": sign = -1; break;
            case "right": sign = 1; break;
            default: return "error: swipe left or swipe right\n";
        }
        float cx = Screen.width / 2f, cy = Screen.height / 2f;
        var points = new Vector2[SwipeFrames + 1];
        for (int i = 0; i <= SwipeFrames; i++)
            points[i] = new Vector2(cx - sign * SwipeLength / 2 + sign * SwipeLength * i / SwipeFrames, cy);
        Stroke(points);
        return "";
    }

    /// <summary>A stroke through points "X,Y X,Y ..." in screen pixels, one point a frame.</summary>
    public static string Draw(string points)
    {
        var list = new List<Vector2>();
        foreach (string p in points.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] xy = p.Split(',');
            float x, y;
            if (xy.Length != 2
                || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return "error: bad point '" + p + "' (draw X,Y X,Y ...)\n";
            list.Add(new Vector2(x, y));
        }
        if (list.Count == 0)
            return "error: draw needs points X,Y ...\n";
        Stroke(list.ToArray());
        return "";
    }

    /// <summary>One tap on the screen off any button (its centre).</summary>
    public static void Touch()
    {
        var at = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Pointer(null);
        Input.SetTouches(Finger(at, TouchPhase.Began));
        Engine.Step();
        Input.SetTouches(Finger(at, TouchPhase.Ended));
        Engine.Step();
        Release();
    }

    /// <summary>The Android Back key, for one frame.</summary>
    public static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>A stroke in screen pixels: Began at the first point, Moved through the others
    /// (one a frame), Ended at the last.</summary>
    static void Stroke(Vector2[] points)
    {
        Pointer(null);
        Input.SetTouches(Finger(points[0], TouchPhase.Began));
        Engine.Step();
        for (int i = 1; i < points.Length && !Engine.HasQuit; i++)
        {
            Input.SetTouches(Finger(points[i], TouchPhase.Moved));
            Engine.Step();
        }
        Input.SetTouches(Finger(points[points.Length - 1], TouchPhase.Ended));
        Engine.Step();
        Release();
    }

    /// <summary>The one finger that every gesture uses; the host has no mouse.</summary>
    const int FingerId = 0;

    static Touch Finger(Vector2 position, TouchPhase phase)
    {
        var t = new Touch();
        t.fingerId = FingerId;
        t.position = position;
        t.phase = phase;
        return t;
    }

    static void Pointer(GameObject over)
    {
        EventSystem current = EventSystem.current;
        if (current != null)
        {
            current.pointerOverObject = over;
            current.pointerOverId = FingerId;
        }
    }

    static void Release()
    {
        Input.SetTouches();
        Pointer(null);
    }

    /// <summary>The active object named name: a button first, else any UI object.</summary>
    static GameObject FindActive(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        return button != null ? button.gameObject : GameObject.Find(name);
    }

    /// <summary>Where a UI object is on screen: the centre of its rect (rects laid out from the
    /// top of the screen have negative y), else the middle of the screen.</summary>
    static Vector2 ScreenPosition(GameObject go)
    {
        var rt = go.transform as RectTransform;
        if (rt == null || rt.sizeDelta == Vector2.zero)
            return new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 c = rt.anchoredPosition;
        if (c.y < 0) c.y += Screen.height;
        return new Vector2(Mathf.Clamp(c.x, 0, Screen.width), Mathf.Clamp(c.y, 0, Screen.height));
    }

    // ---- what the player sees and what is saved ---------------------------------------------

    /// <summary>
    /// The scene; each visible Text/TMP text as "NAME: text"; the buttons that can be pressed
    /// and those that cannot; the stars under mission buttons; in a mission, the plane and the
    /// coins, magnets, obstacles and border in view, in screen pixels.
    /// </summary>
    public static string Show()
    {
        var s = new StringBuilder();
        s.Append("scene: ").Append(SceneManager.GetActiveScene().name).Append('\n');

        foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>())
        {
            string text = g is Text ? ((Text)g).text : g is TMP_Text ? ((TMP_Text)g).text : null;
            if (string.IsNullOrEmpty(text) || g.color.a <= 0.01f)
                continue;
            s.Append(g.name).Append(": ").Append(text.Replace("\n", "\\n")).Append('\n');
        }

        var on = new List<string>();
        var off = new List<string>();
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            (b.IsActive() && b.IsInteractable() ? on : off).Add(b.name);
        s.Append("buttons: ").Append(string.Join(", ", on)).Append('\n');
        if (off.Count > 0)
            s.Append("disabled: ").Append(string.Join(", ", off)).Append('\n');

        var stars = new List<string>();
        foreach (SubMenuManager m in UnityEngine.Object.FindObjectsOfType<SubMenuManager>())
        {
            Transform status = m.transform.Find("Mission_Status(Clone)");
            if (status == null) continue;
            int filled = 0;
            foreach (Transform star in status)
            {
                Image img = star.GetComponent<Image>();
                if (img != null && img.sprite != null && img.sprite.name == "propler_01") filled++;
            }
            stars.Add(m.name + "=" + filled);
        }
        if (stars.Count > 0)
            s.Append("stars: ").Append(string.Join(" ", stars)).Append('\n');

        MissionManager mission = MissionManager.Instance;
        if (mission != null && mission.propellersInTheEnd != null && mission.finalScore != null && mission.finalScore.gameObject.activeInHierarchy)
            s.Append("propellers: ").Append(mission.propellersInTheEnd.Count(p => p != null && p.activeInHierarchy)).Append('\n');

        GameObject player = GameObject.Find("Player");
        Camera cam = Camera.main;
        if (player != null)
        {
            Vector3 p = player.transform.position;
            s.Append(string.Format(CultureInfo.InvariantCulture, "plane: x={0:0.00} y={1:0.00} angle={2:0} speed={3:0.0}",
                p.x, p.y, player.transform.rotation.eulerAngles.z, player.GetComponent<FollowWaypointsScript>().movementSpeed));
            if (cam != null)
                s.Append(" screen=").Append(Pixels(cam, p));
            s.Append('\n');
        }
        if (cam != null && SceneManager.GetActiveScene().buildIndex != 0)
        {
            InView(s, cam, "coins", UnityEngine.Object.FindObjectsOfType<CoinDestroyer>().Where(c => c.gameObject.layer != 1));
            InView(s, cam, "magnets", UnityEngine.Object.FindObjectsOfType<MagnetDestroyer>());
            InView(s, cam, "obstacles", UnityEngine.Object.FindObjectsOfType<Edge>().Where(e => e.transform.parent != cam.transform));
            InView(s, cam, "border", GameObject.FindGameObjectsWithTag("EndMission").Select(g => g.transform));
        }
        return s.ToString();
    }

    static void InView(StringBuilder s, Camera cam, string label, IEnumerable<Component> things)
    {
        var seen = things.Select(c => cam.WorldToScreenPoint(c.transform.position))
            .Where(v => v.x >= 0 && v.x <= Screen.width && v.y >= 0 && v.y <= Screen.height)
            .OrderBy(v => v.x)
            .Select(v => string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", v.x, v.y))
            .ToList();
        if (seen.Count > 0)
            s.Append(label).Append(": ").Append(string.Join(" ", seen)).Append('\n');
    }

    static string Pixels(Camera cam, Vector3 world)
    {
        Vector3 v = cam.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", v.x, v.y);
    }

    /// <summary>Every saved PlayerPrefs key as key=value, in key order.</summary>
    public static string Prefs()
    {
        var s = new StringBuilder();
        foreach (KeyValuePair<string, string> p in PlayerPrefs.All())
            s.Append(p.Key).Append('=').Append(p.Value.Replace("\n", "\\n")).Append('\n');
        return s.ToString();
    }
}
