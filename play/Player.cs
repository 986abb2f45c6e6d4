// The host's frame loop and typed input: `click NAME`, `press NAME`, `release NAME`, `drag NAME DX DY`,
// `type NAME TEXT`, `set NAME VALUE`, `wait SECONDS`, `tilt X Y Z` (the device's tilt), `quit`. Each acts on the active
// object of that name (`NAME#N`: the Nth of several).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    string shownScene;
    bool quit;

    public bool Quit { get { return quit || Application.quitting; } }

    /// <summary>A new run: every scene registered, scene 0 loaded and its first frame run.</summary>
    public void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs one typed command, then a frame; returns what the command itself has to say.</summary>
    public string Run(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        string verb = parts[0].ToLowerInvariant();
        if (verb == "quit") { quit = true; return ""; }
        if (verb == "wait")
        {
            Engine.RunFor(parts.Length > 1 ? Number(parts[1]) : 1f);
            return "";
        }
        if (verb == "tilt")
        {
            var a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length < 4) return "usage: tilt X Y Z";
            Input.acceleration = new Vector3(Number(a[1]), Number(a[2]), Number(a[3]));
            Engine.Step();
            return "";
        }
        if (parts.Length < 2) return "usage: " + verb + " NAME";
        var target = Find(parts[1]);
        if (target == null) return "no active object named " + parts[1];
        string rest = parts.Length > 2 ? parts[2] : "";
        string answer = Act(verb, target, rest);
        Engine.Step();
        return answer;
    }

    /// <summary>The active object of that name; `NAME#N` is the Nth of several that share the name.</summary>
    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out var n)) return GameObject.Find(name);
        name = name.Substring(0, hash);
        var all = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();
        return n >= 1 && n <= all.Length ? all[n - 1].gameObject : null;
    }

    static string Act(string verb, GameObject target, string rest)
    {
        var pointer = new PointerEventData(null) { position = target.transform.position };
        switch (verb)
        {
            case "click":
                var button = target.GetComponent<Button>();
                if (button != null)
                {
                    if (!button.interactable || !button.enabled) return target.name + " is not interactable";
                    button.onClick.Invoke();
                    return "";
                }
                return Send<IPointerClickHandler>(target, h => h.OnPointerClick(pointer));
            case "press":
                return Send<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
            case "release":
                var ended = Send<IEndDragHandler>(target, h => h.OnEndDrag(pointer));
                var up = Send<IPointerUpHandler>(target, h => h.OnPointerUp(pointer));
                return ended == "" ? "" : up;
            case "drag":
                var d = rest.Split(' ');
                if (d.Length < 2) return "usage: drag NAME DX DY";
                pointer.delta = new Vector2(Number(d[0]), Number(d[1]));
                pointer.position = (Vector2)target.transform.position + pointer.delta;
                return Send<IDragHandler>(target, h => h.OnDrag(pointer));
            case "type":
                var input = target.GetComponent<InputField>();
                if (input == null) return target.name + " is no input field";
                input.text = rest;
                input.onEndEdit.Invoke(rest);
                return "";
            case "set":
                var slider = target.GetComponent<Slider>();
                if (slider != null) { slider.value = Number(rest); return ""; }
                var toggle = target.GetComponent<Toggle>();
                if (toggle != null) { toggle.isOn = rest == "1" || rest.ToLowerInvariant() == "true" || rest.ToLowerInvariant() == "on"; return ""; }
                var dropdown = target.GetComponent<Dropdown>();
                if (dropdown != null) { dropdown.value = (int)Number(rest); return ""; }
                return target.name + " has no value to set";
        }
        return "unknown command " + verb;
    }

    static string Send<T>(GameObject target, Action<T> call)
    {
        var handlers = target.GetComponents<T>();
        if (handlers.Length == 0) return target.name + " does not take that";
        foreach (var h in handlers) call(h);
        return "";
    }

    static float Number(string s)
    {
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var value);
        return value;
    }

    /// <summary>The active scene, then each active Text whose text changed since the last screen, as `name: text`.</summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        var scene = SceneManager.GetActiveScene().name;
        if (scene != shownScene) { shown.Clear(); shownScene = scene; }
        sb.Append("scene: ").Append(scene).Append('\n');
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (shown.TryGetValue(text, out var old) && old == text.text) continue;
            shown[text] = text.text;
            if (!string.IsNullOrEmpty(text.text)) sb.Append(text.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>Runs the frames for the given game seconds.</summary>
    public void Wait(float seconds) { Engine.RunFor(seconds); }
}
