using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs frames and the typed commands: show, click, type, toggle, wait, mouse, quit. Paths are
/// object names joined by '/'; a name shared by siblings takes "#2", "#3"... after the first.
/// </summary>
public class HostShell
{
    public const float FrameTime = 1f / 60f;
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private double nextFrame;
    private bool quit;

    /// <summary>True: 60 frames a real second. False: frames run back to back (tests).</summary>
    public bool Paced { get; set; } = true;
    public TextWriter Out { get; set; } = Console.Out;
    public bool Quit { get { return quit || EngineHost.QuitRequested; } }

    public void Frame()
    {
        if (Paced)
        {
            double wait = nextFrame - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            nextFrame = Math.Max(nextFrame + FrameTime, clock.Elapsed.TotalSeconds - FrameTime);
        }
        else
        {
            // Unpaced, game time waits for the replies of web requests in flight (at most 10 s each frame).
            var until = clock.Elapsed.TotalSeconds + 10;
            do Thread.Sleep(1);
            while (EngineHost.WebRequestsInFlight > 0 && clock.Elapsed.TotalSeconds < until);
        }
        EngineHost.RunFrame(FrameTime);
    }

    public void Wait(float seconds)
    {
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
        for (int i = 0; i < frames && !Quit; i++) Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds (then one more, so what just appeared has started) or
    /// the game time runs out; says whether it held.
    /// </summary>
    public bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !Quit; t += FrameTime)
        {
            Frame();
            if (condition()) { Frame(); return true; }
        }
        return condition();
    }

    /// <summary>Runs one command line; the output goes to Out and is also returned.</summary>
    public string Execute(string line)
    {
        var sb = new StringWriter();
        try
        {
            Run((line ?? "").Trim(), sb);
        }
        catch (Exception e)
        {
            sb.WriteLine("error: " + e.Message);
        }
        var text = sb.ToString();
        Out.Write(text);
        Out.Flush();
        return text;
    }

    private void Run(string line, TextWriter o)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string cmd = parts[0].ToLowerInvariant();
        switch (cmd)
        {
            case "show":
                o.Write(Show());
                return;
            case "quit":
                quit = true;
                return;
            case "wait":
                Wait(float.Parse(parts[1], CultureInfo.InvariantCulture));
                return;
            case "mouse":
                Mouse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), o);
                return;
        }
        if (parts.Length < 2) { o.WriteLine("usage: " + cmd + " PATH"); return; }
        var go = Find(parts[1]);
        if (go == null) { o.WriteLine("not found or not active: " + parts[1]); return; }
        switch (cmd)
        {
            case "click":
                Click(go, o);
                break;
            case "type":
                var input = go.GetComponent<InputField>();
                if (input == null) { o.WriteLine("no InputField: " + parts[1]); return; }
                string text = parts.Length > 2 ? parts[2] : "";
                input.text = text;
                input.onEndEdit.Invoke(text);
                break;
            case "toggle":
                var toggle = go.GetComponent<Toggle>();
                if (toggle == null) { o.WriteLine("no Toggle: " + parts[1]); return; }
                toggle.isOn = parts.Length > 2 && parts[2].Trim().ToLowerInvariant() == "on";
                break;
            default:
                o.WriteLine("unknown command: " + cmd);
                return;
        }
        Frame();
    }

    private void Click(GameObject go, TextWriter o)
    {
        var selectable = go.GetComponent<Selectable>();
        if (selectable != null && !(selectable.IsActive() && selectable.IsInteractable()))
        {
            o.WriteLine("not interactable: " + PathOf(go.transform));
            return;
        }
        var handlers = go.GetComponents<IPointerClickHandler>();
        if (handlers.Length == 0) { o.WriteLine("nothing to click: " + PathOf(go.transform)); return; }
        var data = new PointerEventData(EventSystem.current) { position = go.transform.position };
        foreach (var h in handlers) h.OnPointerClick(data);
    }

    private void Mouse(string[] a, TextWriter o)
    {
        if (a.Length < 4) { o.WriteLine("usage: mouse X Y left|right [alt]"); return; }
        bool alt = a.Length > 4 && a[4].ToLowerInvariant() == "alt";
        EngineHost.SetMouse(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
        EngineHost.SetKey(KeyCode.LeftAlt, alt);
        EngineHost.ClickMouse(a[3].ToLowerInvariant() == "right" ? 1 : 0);
        Frame();
        Frame();
        EngineHost.SetKey(KeyCode.LeftAlt, false);
        Frame();
    }

    /// <summary>Each active object: its path, text, toggle state and whether its button can be pressed.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (var root in EngineHost.RootObjects())
            if (root && root.activeInHierarchy) ShowTree(root.transform, Name(root.transform), sb);
        return sb.ToString();
    }

    private static void ShowTree(Transform t, string path, StringBuilder sb)
    {
        var go = t.gameObject;
        sb.Append(path);
        var input = go.GetComponent<InputField>();
        var text = go.GetComponent<Text>();
        var toggle = go.GetComponent<Toggle>();
        var button = go.GetComponent<Button>();
        var image = go.GetComponent<Image>();
        if (input != null) sb.Append(" input \"").Append(input.text).Append('"');
        else if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]").Append(toggle.IsActive() && toggle.IsInteractable() ? "" : " (locked)");
        if (button != null) sb.Append(button.IsActive() && button.IsInteractable() ? " [button]" : " [button, disabled]");
        if (image != null && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
        if (image != null && image.color != Color.white) sb.Append(image.color == Color.gray ? " (grey)" : " (tinted)");
        sb.Append('\n');
        foreach (Transform ch in t)
            if (ch.gameObject.activeSelf) ShowTree(ch, path + "/" + Name(ch), sb);
    }

    // The name a path uses: siblings that share a name get "#2", "#3"... after the first.
    private static string Name(Transform t)
    {
        IEnumerable<Transform> siblings = t.parent != null ? t.parent.Cast<Transform>() : EngineHost.RootObjects().Select(g => g.transform);
        int n = 0;
        foreach (var s in siblings)
        {
            if (s.name != t.name) continue;
            n++;
            if (s == t) break;
        }
        return n <= 1 ? t.name : t.name + "#" + n;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? Name(t) : PathOf(t.parent) + "/" + Name(t);
    }

    /// <summary>The active object at a path, or null.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> level = EngineHost.RootObjects().Where(g => g).Select(g => g.transform);
        Transform found = null;
        foreach (var part in path.Trim().Trim('/').Split('/'))
        {
            string name = part;
            int index = 1;
            int hash = part.LastIndexOf('#');
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index)) name = part.Substring(0, hash);
            else index = 1;
            found = level.Where(x => x.name == name).Skip(index - 1).FirstOrDefault();
            if (found == null) return null;
            level = found.Cast<Transform>();
        }
        return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
    }
}
