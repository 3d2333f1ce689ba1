// The host's part: boots the game as a built game starts (scene 0) and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Frames, and through it Seconds, always advances Engine by this fixed step.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// Keyed by the name given in "net join"; "leave" and "spawn" look names up here, and an
    /// unknown name throws KeyNotFoundException.
    /// </summary>
    readonly Dictionary<string, PhotonPlayer> others = new Dictionary<string, PhotonPlayer>();

    /// <summary>A fresh start of the game: scene 0, no connection, the clock at zero.</summary>
    public Host()
    {
        // Scenes.Register must run before LoadNow(0), since it adds the builder for scene 0; the
        // resets come first so the new start shares no clock, connection or prefs with an earlier
        // one.
        Engine.Reset();
        PhotonNetwork.ResetStandIn();
        PlayerPrefs.Reload();
        Scenes.Register();
        SceneManager.LoadNow(0);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(FrameTime);
    }

    /// <summary>
    /// Rounds to whole frames: 2 seconds is 60 frames, and anything under half a frame rounds to 0
    /// and steps nothing.
    /// </summary>
    public void Seconds(float seconds) { Frames((int)Math.Round(seconds / FrameTime)); }

    /// <summary>An object of the scene by name, active ones first.</summary>
    public static GameObject Find(string name)
    {
        // GameObject.Find sees only active objects, so inactive ones come from
        // Engine.SceneObjects; when names repeat, an active object wins over an inactive one.
        GameObject found = GameObject.Find(name);
        if (found) return found;
        found = Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        if (found) return found;
        throw new ArgumentException("No object named " + name);
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped so extra spaces never shift the arguments; a missing argument
        // raises IndexOutOfRangeException, which the command loop in Program prints as an error
        // line.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return string.Empty;
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1])); return string.Empty;
            case "seconds": Seconds(F(w[1])); return string.Empty;
            // Words after the method name are rejoined as one argument, so "press Panel Say hello
            // world" passes "hello world"; with none, a parameterless method is sought.
            case "press": return Press(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
            case "set": Set(w[1], w[2], string.Join(" ", w.Skip(3))); return string.Empty;
            // "enter" and "exit" pick their own message; any other first word sends OnTriggerStay.
            case "trigger": Engine.Contact(Find(w[2]), Find(w[3]), w[1] == "enter" ? "OnTriggerEnter" : w[1] == "exit" ? "OnTriggerExit" : "OnTriggerStay"); return string.Empty;
            case "collide": Engine.Contact(Find(w[1]), Find(w[2]), "OnCollisionEnter"); return string.Empty;
            // The button counts as down only when the fourth word is exactly "down".
            case "pointer": Input.SetPointer(new Vector3(F(w[1]), F(w[2]), 0), w.Length > 3 && w[3] == "down"); return string.Empty;
            case "key": Input.PressKey(w[1]); return string.Empty;
            case "focus": Engine.Broadcast("OnApplicationFocus", w[1] == "true"); return string.Empty;
            case "memory": SystemInfo.systemMemorySize = int.Parse(w[1]); SystemInfo.graphicsMemorySize = int.Parse(w[2]); return string.Empty;
            case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); return string.Empty;
            case "net": return Net(w);
            case "show": return Show(Find(w[1]), 0);
            // Uses the same lookup as Set, so private fields can be read; arrays print as "[a,
            // b]".
            case "field": return w[1] + " " + w[2] + " = " + Format(Member(Find(w[1]), w[2], out object owner).GetValue(owner));
            case "prefs": return string.Join("\n", PlayerPrefs.All().Select(p => p.Key + " = " + p.Value[1]));
            case "scene": return SceneManager.GetActiveScene().name;
            default: throw new ArgumentException("Unknown command: " + w[0]);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any machine locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>A UI event: a public method by name on the object, as a Button's OnClick calls it.</summary>
    public static string Press(string objectName, string method, string argument)
    {
        // Components are tried in GetComponents order, and the first public instance method
        // matching both name and parameter count is invoked. Invoke wraps any exception the method
        // throws in a TargetInvocationException, which is why the command loop prints the inner
        // exception's message.
        GameObject g = Find(objectName);
        foreach (Component m in g.GetComponents<Component>())
        {
            MethodInfo info = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
            if (info == null) continue;
            object[] args = argument == null ? new object[0] : new[] { Convert(argument, info.GetParameters()[0].ParameterType) };
            info.Invoke(m, args);
            return string.Empty;
        }
        throw new ArgumentException(objectName + " has no public " + method);
    }

    /// <summary>
    /// For component types the value names another object, and the first component of that type on
    /// it is passed, or null if it has none. Vectors are written without spaces, as "1,2.5,0"; any
    /// other type goes through Convert.ChangeType.
    /// </summary>
    static object Convert(string value, Type type)
    {
        if (typeof(Component).IsAssignableFrom(type)) return Find(value).GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
        if (type == typeof(Vector3))
        {
            string[] p = value.Split(',');
            return new Vector3(F(p[0]), F(p[1]), F(p[2]));
        }
        if (type == typeof(Vector2))
        {
            string[] p = value.Split(',');
            return new Vector2(F(p[0]), F(p[1]));
        }
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Sets a UI value or an inspector value: "Component.member".</summary>
    public static void Set(string objectName, string member, string value)
    {
        MemberAccess access = Member(Find(objectName), member, out object owner);
        access.SetValue(owner, Convert(value, access.Type));
    }

    /// <summary>
    /// Lets callers read and write a field or a property through one shape; Field wins when both
    /// are set. If neither was found, Property is null and the first use throws
    /// NullReferenceException.
    /// </summary>
    class MemberAccess
    {
        public FieldInfo Field;
        public PropertyInfo Property;
        public Type Type { get { return Field != null ? Field.FieldType : Property.PropertyType; } }
        public object GetValue(object o) { return Field != null ? Field.GetValue(o) : Property.GetValue(o); }
        public void SetValue(object o, object v) { if (Field != null) Field.SetValue(o, v); else Property.SetValue(o, v); }
    }

    /// <summary>
    /// The path is "Component.member": the first part is compared with each component's short type
    /// name and the first match is the owner; the second is looked up as a field, then as a
    /// property, public or not. For example, "ControlObject.LeftTime" reaches the canvas script's
    /// field. A path without a dot throws at parts[1], and parts after the second are ignored.
    /// </summary>
    static MemberAccess Member(GameObject g, string path, out object owner)
    {
        string[] parts = path.Split('.');
        owner = g.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (owner == null) throw new ArgumentException(g.name + " has no " + parts[0]);
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo f = owner.GetType().GetField(parts[1], flags);
        return f != null ? new MemberAccess { Field = f } : new MemberAccess { Property = owner.GetType().GetProperty(parts[1], flags) };
    }

    static string Format(object value)
    {
        // Arrays are formatted element by element, recursively, so nested arrays nest brackets.
        if (value is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>An object's UI: its active state, texts, fills and colours, and those of its children.</summary>
    public static string Show(GameObject g, int depth)
    {
        // Indents two spaces per level. activeSelf is the object's own flag, so a child of an
        // inactive parent is not marked inactive. Fills print with at most two decimals: 0.333
        // shows as 0.33 and 1 shows as 1.
        string line = new string(' ', depth * 2) + g.name + (g.activeSelf ? "" : " (inactive)");
        foreach (Component m in g.GetComponents<Component>())
        {
            if (m is Text t) line += " text=\"" + t.text + "\"" + (t.enabled ? "" : " disabled");
            if (m is Image i) line += " fill=" + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            if (m is RawImage r) line += " color=" + r.color + (r.texture ? " texture=" + r.texture.name : "");
            if (m is InputField f) line += " input=\"" + f.text + "\"";
        }
        // Children follow depth first, each on its own line under its parent.
        for (int c = 0; c < g.transform.childCount; c++) line += "\n" + Show(g.transform.GetChild(c).gameObject, depth + 1);
        return line;
    }

    /// <summary>What only another client could cause.</summary>
    string Net(string[] w)
    {
        switch (w[1])
        {
            // Joining with a name already present replaces the stored player.
            case "join": others[w[2]] = PhotonNetwork.OtherJoins(w[2]); return string.Empty;
            case "leave": PhotonNetwork.OtherLeaves(others[w[2]]); others.Remove(w[2]); return string.Empty;
            case "drop": PhotonNetwork.Disconnect(); return string.Empty;
            case "spawn":
                // Form: net spawn <other> <prefab> x y z <name>; the object is renamed so later
                // commands can Find it.
                GameObject spawned = PhotonNetwork.InstantiateAsOther(w[3], new Vector3(F(w[4]), F(w[5]), F(w[6])), others[w[2]]);
                spawned.name = w[7];
                return string.Empty;
            case "rpc":
                object[] args = w.Skip(4).Select(a => (object)Parse(a)).ToArray();
                Find(w[2]).GetComponent<PhotonView>().RPC(w[3], PhotonTargets.All, args);
                return string.Empty;
            case "stream":
                // Form: net stream <source> <target>; the source view's serialized state is fed to
                // the target as if sent by the first joined other, or null when none has joined.
                Find(w[3]).GetComponent<PhotonView>().Deserialize(Find(w[2]).GetComponent<PhotonView>().Serialize(), others.Values.FirstOrDefault());
                return string.Empty;
            default: throw new ArgumentException("Unknown net command: " + w[1]);
        }
    }

    /// <summary>
    /// Tried in order: a quoted word becomes the text without quotes, then an int, then a Vector3
    /// if it has a comma, else a float. So "3" arrives as an int and a float parameter needs "3.0";
    /// quoted text cannot hold spaces, because the line was split on them.
    /// </summary>
    static object Parse(string a)
    {
        if (a.StartsWith("\"")) return a.Trim('"');
        if (int.TryParse(a, out int i)) return i;
        if (a.Contains(',')) return Convert(a, typeof(Vector3));
        return F(a);
    }
}

