// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands of the host, one a line (see README.md). Each command prints its own line
/// first ("> ..."), then its outcome; a command it cannot carry out prints why and the game goes on.
/// </summary>
public static class Commands
{
    /// <summary>
    /// One host frame; wait counts whole frames of this length, 60 to a second.
    /// </summary>
    public const float Frame = 1f / 60f;

    /// <summary>Set by `quit`; the host stops reading.</summary>
    public static bool Quit { get; private set; }

    static readonly HashSet<string> held = new HashSet<string>();

    /// <summary>
    /// Blank lines print nothing; any exception from a command is printed as "error: ..." rather
    /// than ending the host, and the flush keeps each command's output in order.
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        // A null separator array splits on any white space, and dropping empty entries folds runs
        // of spaces, so the echo is single-spaced.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        output.WriteLine("> " + string.Join(" ", words));
        try
        {
            output.WriteLine(Do(words));
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + Message(e));
        }
        output.Flush();
    }

    static string Do(string[] w)
    {
        switch (w[0].ToLowerInvariant())
        {
            case "wait": return Wait(w);
            case "press": return Key(w, true);
            case "release": return Key(w, false);
            case "click": return Call(w, false);
            case "send": return Call(w, true);
            case "state": return State(w);
            case "spawn": return Spawn(w);
            case "set": return SetControl(w);
            case "show": return Show(w);
            case "text": return Texts(w);
            case "quit":
                Quit = true;
                return "bye";
            default:
                return "unknown command: " + w[0] + " (wait, press, release, click, send, state, spawn, set, show, text, quit)";
        }
    }

    // ---------- wait ----------
    static string Wait(string[] w)
    {
        if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
            return "usage: wait <seconds>";
        // Rounded to the nearest frame: 0.01 s gives 1 frame (0.6 rounded), 0.005 s gives none.
        int frames = Mathf.RoundToInt(seconds * 60f);
        for (int i = 0; i < frames; i++)
        {
            try
            {
                // A throw inside Step ends that frame early, so its remaining passes, a pending
                // scene switch included, wait for the next frame; the later frames still run.
                Engine.Step(Frame);
            }
            catch (Exception e)
            {
                // A frame that throws is reported like Unity's console would, and the frames go on.
                Console.Out.WriteLine("exception in frame: " + Message(e));
            }
        }
        return "waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s (" + frames + " frames), scene " + SceneManager.ActiveSceneName;
    }

    // ---------- press / release ----------
    static readonly string[] keys = { "Left", "Right", "Up", "Down", "A", "B", "C", "D" };

    static string Key(string[] w, bool down)
    {
        string key = w.Length < 2 ? null : keys.FirstOrDefault(k => string.Equals(k, w[1], StringComparison.OrdinalIgnoreCase));
        if (key == null) return "usage: " + w[0] + " <Left|Right|Up|Down|A|B|C|D>";
        // held changes before Axis reads it, so a released key never counts as still held.
        if (down) held.Add(key); else held.Remove(key);
        switch (key)
        {
            case "Left":
            case "Right":
                float h = Axis(key, down, "Left", "Right");
                Input.SetAxis("Horizontal", h);
                Input.SetButton("Horizontal", h != 0f);
                return (down ? "pressed " : "released ") + key + ": Horizontal " + h;
            case "Up":
            case "Down":
                float v = Axis(key, down, "Down", "Up");
                Input.SetAxis("Vertical", v);
                Input.SetButton("Vertical", v != 0f);
                return (down ? "pressed " : "released ") + key + ": Vertical " + v;
            default:
                Input.SetButton(key, down);
                return (down ? "pressed " : "released ") + key;
        }
    }

    // The key just pressed wins; on release the other key of the pair takes over if it is still held.
    static float Axis(string key, bool down, string minus, string plus)
    {
        if (down) return key == minus ? -1f : 1f;
        // Hold Left, press Right: 1; release Right: -1 from the still held Left; release Left too:
        // 0.
        if (held.Contains(minus)) return -1f;
        if (held.Contains(plus)) return 1f;
        return 0f;
    }

    // ---------- click / send ----------
    static string Call(string[] w, bool anyVisibility)
    {
        // All words after the method form one argument, rejoined with single spaces, so at most
        // one argument can be passed.
        if (w.Length < 3) return "usage: " + w[0] + " <Type> <Method> [arg]";
        if (!Target(w[1], out Type type, out List<Component> found, out string error)) return error;
        Component c = found[0];
        string arg = w.Length > 3 ? string.Join(" ", w.Skip(3)) : null;

        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (anyVisibility ? BindingFlags.NonPublic : 0);
        var methods = new List<MethodInfo>();
        // DeclaredOnly on each class of the chain, because reflection otherwise leaves out private
        // methods of base classes; the runtime type comes first, so its methods are tried before
        // its bases'.
        for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
            methods.AddRange(t.GetMethods(flags | BindingFlags.DeclaredOnly).Where(m => m.Name == w[2] && !m.IsGenericMethod));
        if (methods.Count == 0)
            return "no " + (anyVisibility ? "" : "public ") + "method " + type.Name + "." + w[2];
        int argc = arg == null ? 0 : 1;
        // The first method whose required parameters fit the 0 or 1 given: with one argument M()
        // is skipped, while M(int) and M(int, bool b = false) both fit.
        MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Count(p => !p.IsOptional) <= argc && m.GetParameters().Length >= argc);
        if (method == null)
            return type.Name + "." + w[2] + " takes " + string.Join(" or ", methods.Select(m => "(" + string.Join(", ", m.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)) + ")"));

        ParameterInfo[] ps = method.GetParameters();
        var args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            // Only the first parameter gets the typed value; the others take their defaults, which
            // the choice above ensures exist.
            if (i == 0 && arg != null)
            {
                if (!Parse(arg, ps[0].ParameterType, out args[0]))
                    return "cannot read \"" + arg + "\" as " + ps[0].ParameterType.Name + " for " + type.Name + "." + method.Name;
            }
            else args[i] = ps[i].DefaultValue;
        }

        string call = type.Name + "." + method.Name + "(" + (arg ?? "") + ") on " + Describe(c, found.Count);
        // Unity's UI takes no click on a control that is not interactable
        string wired = type.Name + " " + w[2] + (arg == null ? "" : " " + arg);
        // Only for click: wiring is matched as exact text, the resolved type name plus method and
        // argument as typed, and any non-interactable control wired that way refuses the call,
        // even if an interactable one is wired the same.
        UiCall off = anyVisibility ? null : UnityEngine.Object.FindObjectsOfType<UiCall>()
            .FirstOrDefault(u => u.call == wired && !u.GetComponent<Selectable>().interactable);
        if (off != null) return "refused: \"" + off.name + "\" is not interactable";
        object result;
        try
        {
            result = method.Invoke(c, args);
        }
        catch (TargetInvocationException e)
        {
            return call + ": exception: " + Message(e.InnerException ?? e);
        }
        if (method.ReturnType == typeof(void)) return call + ": done";
        // Only a method declared to return IEnumerator is started; any other return value is just
        // printed, enumerator or not.
        if (result is IEnumerator routine && method.ReturnType == typeof(IEnumerator))
        {
            // An animation event can name a coroutine; Unity would start it, so does the host.
            ((MonoBehaviour)c).StartCoroutine(routine);
            return call + ": coroutine started";
        }
        return call + ": returned " + Value(result);
    }

    static bool Parse(string s, Type t, out object value)
    {
        value = null;
        var inv = CultureInfo.InvariantCulture;
        if (t == typeof(string)) { value = s; return true; }
        if (t == typeof(int) && int.TryParse(s, NumberStyles.Integer, inv, out int i)) { value = i; return true; }
        if (t == typeof(float) && float.TryParse(s, NumberStyles.Float, inv, out float f)) { value = f; return true; }
        if (t == typeof(bool))
        {
            if (bool.TryParse(s, out bool b)) { value = b; return true; }
            if (s == "1" || s == "0") { value = s == "1"; return true; }
        }
        if (t.IsEnum)
        {
            try { value = Enum.Parse(t, s, true); return true; } catch (ArgumentException) { }
        }
        return false;
    }

    // ---------- state ----------
    static string State(string[] w)
    {
        if (w.Length < 3) return "usage: state <Type> <State>";
        if (!Target(w[1], out Type type, out List<Component> found, out string error)) return error;
        Component c = found[0];
        Animator anim = AnimatorOf(c);
        if (anim == null) return "no Animator on " + Describe(c, found.Count);
        // Play enters at once when no frame is running, so the after-state shows the change;
        // within a frame it waits for the animator pass.
        string before = anim.CurrentState;
        anim.Play(w[2]);
        return "Animator of " + Describe(c, found.Count) + ": \"" + before + "\" -> \"" + anim.CurrentState + "\"";
    }

    // ---------- spawn ----------
    static string Spawn(string[] w)
    {
        var inv = CultureInfo.InvariantCulture;
        if (w.Length < 4 || !float.TryParse(w[2], NumberStyles.Float, inv, out float x) || !float.TryParse(w[3], NumberStyles.Float, inv, out float y))
            return "usage: spawn <Type> <x> <y>";
        Type type = FindType(w[1]);
        if (type == null) return "unknown type: " + w[1];
        if (!typeof(MonoBehaviour).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            return "cannot spawn " + w[1] + ": not a concrete MonoBehaviour";
        Component c = Build.Spawn(type, new Vector3(x, y, 0f));
        return "spawned " + type.Name + " as \"" + c.gameObject.name + "\" at " + c.transform.position;
    }

    // ---------- set ----------
    // The player moves a Slider or flips a Toggle, found by its object's name; then what the scene
    // wires to that change runs.
    static string SetControl(string[] w)
    {
        if (w.Length < 3) return "usage: set <Slider or Toggle object> <value>";
        GameObject go = GameObject.Find(w[1]);
        Selectable control = go == null ? null : go.GetComponent<Selectable>();
        if (!(control is Slider) && !(control is Toggle)) return "no active Slider or Toggle \"" + w[1] + "\" in scene " + SceneManager.ActiveSceneName;
        if (!control.interactable) return "refused: \"" + go.name + "\" is not interactable";
        if (!Parse(w[2], control is Slider ? typeof(float) : typeof(bool), out object value))
            return "cannot read \"" + w[2] + "\" for " + control.GetType().Name + " \"" + go.name + "\"";
        if (control is Slider slider) slider.value = (float)value;
        else ((Toggle)control).isOn = (bool)value;
        string done = control.GetType().Name + " \"" + go.name + "\" set to " + w[2];
        UiCall wired = go.GetComponent<UiCall>();
        // The wiring runs as a click of its stored call text, so the interactable check applies
        // again and the method gets the wired argument, not the new value; it must read the
        // control itself.
        return wired == null ? done : done + "\n" + Call(("click " + wired.call).Split(' '), false);
    }

    // ---------- show ----------
    static string Show(string[] w)
    {
        if (w.Length < 2) return "usage: show <Type>";
        if (!Target(w[1], out Type type, out List<Component> found, out string error)) return error;
        var sb = new StringBuilder();
        for (int i = 0; i < found.Count; i++)
        {
            if (i > 0) sb.Append('\n');
            sb.Append(ShowOne(found[i]));
        }
        return sb.ToString();
    }

    static string ShowOne(Component c)
    {
        var parts = new List<string>();
        var types = new List<Type>();
        // Stops at the engine base classes so only game fields show; inserting at the front lists
        // base-class fields before derived ones.
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
            types.Insert(0, t);
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // "<Speed>k__BackingField" shows as "Speed", the property's name.
                if (f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) && f.Name.Contains("k__BackingField"))
                    parts.Add(f.Name.Substring(1, f.Name.IndexOf('>') - 1) + "=" + Value(f.GetValue(c)));
                else
                    parts.Add(f.Name + "=" + Value(f.GetValue(c)));
            }
        var sb = new StringBuilder();
        sb.Append(c.GetType().Name).Append(" \"").Append(c.gameObject.name).Append("\" at ").Append(c.transform.position);
        Unit unit = c as Unit ?? c.GetComponent<Unit>();
        if (unit != null) sb.Append(" HP ").Append(unit.CurrentHP).Append('/').Append(unit.MaximumHP);
        Animator anim = AnimatorOf(c);
        if (anim != null) sb.Append(" animator state \"").Append(anim.CurrentState).Append("\" last trigger \"").Append(anim.LastTrigger).Append('"');
        if (parts.Count > 0) sb.Append(": ").Append(string.Join(", ", parts));
        return sb.ToString();
    }

    // ---------- text ----------
    // every active Text; with a Type, those in the children of that type's active components
    static string Texts(string[] w)
    {
        IEnumerable<Text> texts = UnityEngine.Object.FindObjectsOfType<Text>();
        if (w.Length > 1)
        {
            if (!Target(w[1], out Type type, out List<Component> found, out string error)) return error;
            texts = found.SelectMany(c => ActiveTexts(c.transform)).Distinct();
        }
        var lines = texts.Select(t => t.gameObject.name + ": " + OneLine(t.text)).ToList();
        if (lines.Count == 0) return "no active Text";
        return string.Join("\n", lines);
    }

    static IEnumerable<Text> ActiveTexts(Transform t)
    {
        // An inactive object hides its whole subtree; Text components are not checked for enabled.
        if (!t.gameObject.activeInHierarchy) yield break;
        foreach (Text text in t.GetComponents<Text>()) yield return text;
        for (int i = 0; i < t.childCount; i++)
            foreach (Text text in ActiveTexts(t.GetChild(i))) yield return text;
    }

    // ---------- helpers ----------

    /// <summary>A component type of the game or of the engine stand-in, by its class name.</summary>
    public static Type FindType(string name)
    {
        Type best = null;
        // The game's assembly is searched first, so its class wins over an engine class of the
        // same name.
        foreach (Assembly a in new[] { typeof(Unit).Assembly, typeof(GameObject).Assembly })
            foreach (Type t in SafeTypes(a))
            {
                if (!typeof(Component).IsAssignableFrom(t)) continue;
                if (t.Name == name) return t;
                if (best == null && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)) best = t;
            }
        return best;
    }

    static IEnumerable<Type> SafeTypes(Assembly a)
    {
        try { return a.GetTypes(); }
        catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
    }

    static bool Target(string typeName, out Type type, out List<Component> found, out string error)
    {
        found = null;
        error = null;
        type = FindType(typeName);
        if (type == null)
        {
            error = "unknown type: " + typeName;
            return false;
        }
        found = UnityEngine.Object.FindObjectsOfType(type).OfType<Component>().ToList();
        if (found.Count == 0)
        {
            error = "no active " + type.Name + " in scene " + SceneManager.ActiveSceneName;
            return false;
        }
        return true;
    }

    static string Describe(Component c, int count)
    {
        return "\"" + c.gameObject.name + "\"" + (count > 1 ? " (the first of " + count + ")" : "");
    }

    // its own Animator, else one in its children
    static Animator AnimatorOf(Component c)
    {
        if (c is Animator a) return a;
        return c.GetComponent<Animator>() ?? c.GetComponentInChildren<Animator>();
    }

    /// <summary>A short form of a value: Unity objects by name, arrays by length and first items.</summary>
    public static string Value(object v)
    {
        // Before the plain null test, so the object's own == decides; in Unity a destroyed object
        // equals null though the reference is not null.
        if (v is UnityEngine.Object uo) return uo == null ? "null" : "\"" + uo.name + "\"";
        if (v == null) return "null";
        if (v is string s) return "\"" + OneLine(s) + "\"";
        if (v is float f) return f.ToString(CultureInfo.InvariantCulture);
        if (v is double d) return d.ToString(CultureInfo.InvariantCulture);
        if (v is bool b) return b ? "true" : "false";
        // Count plus at most three items: ints 1 to 5 give "[5]{1, 2, 3, ...}"; nested lists show
        // as "[..]".
        if (v is IList list)
        {
            var items = new List<string>();
            for (int i = 0; i < list.Count && i < 3; i++) items.Add(list[i] is IList ? "[..]" : Value(list[i]));
            return "[" + list.Count + "]{" + string.Join(", ", items) + (list.Count > 3 ? ", ..." : "") + "}";
        }
        if (v is Delegate) return "delegate";
        return OneLine(Convert.ToString(v, CultureInfo.InvariantCulture));
    }

    static string OneLine(string s)
    {
        return s.Replace("\r", "").Replace("\n", "\\n");
    }

    static string Message(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        // where it was thrown, with the file name only
        string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
        if (at != null && at.Contains(" in ")) at = at.Substring(0, at.IndexOf(" in ") + 4) + Path.GetFileName(at.Substring(at.IndexOf(" in ") + 4));
        return e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : "");
    }
}
