// The host's part: one scene, the commands listed in the README, and `show`.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Host
{
    static Dictionary<FieldInfo, object> staticStart;
    readonly TextWriter output, error;
    public int Errors;

    public Host(string scene, TextWriter output, TextWriter error)
    {
        this.output = output;
        this.error = error;
        Engine.Reset();
        Engine.Out = output;
        ResetStatics();
        Scenes.Build(scene);
    }

    // A new play session starts the scripts' static fields from their first values, as Unity's domain reload does.
    static void ResetStatics()
    {
        if (staticStart == null)
        {
            staticStart = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) staticStart[f] = f.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> pair in staticStart) pair.Key.SetValue(null, pair.Value);
    }

    public void Execute(string line)
    {
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            Run(w);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException || e is InvalidCastException)
        {
            error.WriteLine("cannot do '" + line.Trim() + "': " + e.Message);
            Errors++;
        }
    }

    void Run(string[] w)
    {
        int n = w.Length;
        switch (w[0])
        {
            case "hold" when n == 2: Input.SetKey(Input.ToKeyCode(w[1]), true); break;
            case "release" when n == 2: Input.SetKey(Input.ToKeyCode(w[1]), false); break;
            case "tap" when n == 2: Input.TapKey(Input.ToKeyCode(w[1])); break;
            case "click" when n == 3: Input.Click(Number(w[1]), Number(w[2])); break;
            case "touch" when n == 5 || n == 7:
                Input.AddTouch(new Touch
                {
                    fingerId = int.Parse(w[1], CultureInfo.InvariantCulture),
                    phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), w[2], true),
                    position = new Vector2(Number(w[3]), Number(w[4])),
                    deltaPosition = n == 7 ? new Vector2(Number(w[5]), Number(w[6])) : Vector2.zero
                });
                break;
            case "press" when n == 2: Find("Character").SendMessage("OnSendMessage", Find(w[1])); break;
            case "unpress" when n == 2: Find("Character").SendMessage("OnSendMessageRelease", Find(w[1])); break;
            case "set" when n == 5: Set(w[1], w[2], w[3], w[4]); break;
            case "place" when n == 5 || n == 6:
                Transform t = Find(w[1]).transform;
                t.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                if (n == 6) t.rotation = Quaternion.Euler(0, Number(w[5]), 0);
                break;
            case "screen" when n == 3: Screen.SetResolution((int)Number(w[1]), (int)Number(w[2]), true); break;
            case "seed" when n == 2: UnityEngine.Random.seed = (int)Number(w[1]); break;
            case "run" when n == 2: Engine.Run(Number(w[1])); break;
            case "show" when n == 1: Show(); break;
            default: throw new FormatException("unknown command or wrong number of words");
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // The first active object of that name, else (for an inspector edit of a prefab) the first of that name.
    static GameObject Find(string name, bool prefabs = false)
    {
        GameObject go = GameObject.Find(name);
        if (go == null && prefabs)
            foreach (GameObject o in Engine.Objects) if (o.name == name) return o;
        return go ?? throw new ArgumentException("no object " + name);
    }

    static void Set(string objectName, string componentName, string fieldName, string value)
    {
        Component c = Array.Find(Find(objectName, true).GetComponents(typeof(Component)), x => x.GetType().Name == componentName)
            ?? throw new ArgumentException("no component " + componentName + " on " + objectName);
        FieldInfo f = c.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            ?? throw new ArgumentException("no field " + fieldName + " on " + componentName);
        f.SetValue(c, f.FieldType == typeof(string) ? value : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
    }

    void Show()
    {
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.active) continue;
            string path = go.name;
            for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
            output.WriteLine(path + " " + go.transform.position + " " + go.transform.rotation.eulerAngles);
            foreach (Component c in go.GetComponents(typeof(Component)))
                if (!(c is Transform)) output.WriteLine("  " + c.GetType().Name + Describe(c));
        }
    }

    static string Describe(Component c)
    {
        string s = "";
        if (c is Animation a)
            foreach (AnimationState st in a) if (st.enabled) s += " " + st.name + "=" + st.weight.ToString("F2", CultureInfo.InvariantCulture);
        if (c is Rigidbody r) s = " velocity=" + r.velocity;
        if (c is Renderer rd) s = " offset=" + rd.material.mainTextureOffset;
        if (c is GUITexture g) s = " pixelInset=" + g.pixelInset;
        if (c is ParticleEmitter e) s = " emit=" + e.emit;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            if (f.DeclaringType.Assembly != typeof(Component).Assembly) s += " " + f.Name + "=" + Format(f.GetValue(c));
        return s;
    }

    static string Format(object v)
    {
        if (v is UnityEngine.Object o) return o ? o.name : "null";
        if (v == null) return "null";
        if (v is IEnumerable list && !(v is string))
        {
            List<string> items = new List<string>();
            foreach (object item in list) items.Add(Format(item));
            return "[" + string.Join(", ", items) + "]";
        }
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
