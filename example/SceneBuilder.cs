// The host's part of a Unity scene: builds the objects a scene would hold from an indented outline,
// fills the scripts' empty object fields with the objects named after them and wires buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// Cache from a component type's simple name to its type, built on the first FindType call from
    /// three assemblies. On a name clash, the type met first in assembly order is kept.
    /// </summary>
    static Dictionary<string, Type> types;
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static Type FindType(string name)
    {
        if (types == null)
        {
            types = new Dictionary<string, Type>();
            foreach (var asm in new[] { typeof(Component).Assembly, typeof(Text).Assembly, typeof(GameManager).Assembly })
                foreach (var t in asm.GetTypes())
                    if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !types.ContainsKey(t.Name))
                        types[t.Name] = t;
        }
        // An unknown name throws instead of returning null, so a misspelled outline or click
        // target fails when the scene is built.
        if (!types.TryGetValue(name, out var type))
            throw new Exception("unknown component type " + name);
        return type;
    }

    // One object a line, two spaces a level: "Name :Comp,Comp - "text" > Type.Method, Type.Method(arg)".
    // '-' builds it inactive; "text" fills its Text; '>' adds click listeners; '!' leaves its fields alone.
    public static GameObject Build(string outline, Transform parent = null)
    {
        // stack[i] is the latest object at depth i, and the parent of the next line at depth i +
        // 1.
        var stack = new List<Transform>();
        // Only the first object built is returned; later depth-0 objects are built but not
        // returned.
        GameObject first = null;
        foreach (var raw in outline.Split('\n'))
        {
            // Blank and '#' lines are skipped and leave the stack as it is.
            if (raw.Trim().Length == 0 || raw.Trim().StartsWith("#"))
                continue;
            // Leading whitespace counted in pairs: four spaces give depth 2, three give depth 1.
            int depth = (raw.Length - raw.TrimStart().Length) / 2;
            string line = raw.Trim();
            string clicks = null, text = null;
            // The click list is cut off first, then the text from the first to the last quote. For
            // example, `SolveButton :Button "SOLVE" > LevelCreator.SolvePuzzle` gives clicks
            // "LevelCreator.SolvePuzzle", text "SOLVE" and parts ["SolveButton", ":Button"].
            int gt = line.IndexOf(" > ");
            if (gt >= 0) { clicks = line.Substring(gt + 3); line = line.Substring(0, gt); }
            int q = line.IndexOf('"');
            if (q >= 0) { text = line.Substring(q + 1, line.LastIndexOf('"') - q - 1); line = line.Substring(0, q).Trim(); }
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var go = new GameObject(parts[0]);
            // Each line may be at most one level deeper than the line before; otherwise
            // stack[depth - 1] is out of range.
            Transform p = depth == 0 ? parent : stack[depth - 1];
            if (p != null)
                go.transform.SetParent(p, false);
            // The stack is cut to this depth before pushing, so a sibling replaces the previous
            // one and that branch's deeper entries go.
            stack.RemoveRange(depth, stack.Count - depth);
            stack.Add(go.transform);
            // Options after the name may come in any order; unknown tokens are ignored.
            foreach (var part in parts.Skip(1))
            {
                if (part.StartsWith(":"))
                    foreach (var c in part.Substring(1).Split(','))
                        Add(go, FindType(c));
                else if (part == "-")
                    go.SetActive(false);
                else if (part == "!")
                    go.tag = "NoWire";
            }
            // Reuses a Text already added by the component list, otherwise adds one.
            if (text != null)
                (go.GetComponent<Text>() ?? go.AddComponent<Text>()).text = text;
            // Run after the components, so a Button from the list is reused rather than
            // duplicated.
            if (clicks != null)
                OnClick(go, clicks);
            if (first == null)
                first = go;
        }
        return first;
    }

    /// <summary>
    /// Returns the existing component of type t or adds one. Both transform types return the
    /// object's own transform, since every GameObject already has one.
    /// </summary>
    static Component Add(GameObject go, Type t)
    {
        if (t == typeof(Transform) || t == typeof(RectTransform))
            return go.transform;
        var c = go.GetComponent(t);
        if (c != null)
            return c;
        // Button, Toggle, Slider and InputField get an Image first. Add reuses an existing Image.
        if (t == typeof(Button) || t == typeof(Toggle) || t == typeof(Slider) || t == typeof(InputField))
            Add(go, typeof(Image));
        return go.AddComponent(t);
    }

    /// <summary>
    /// Adds one listener for each ", "-separated "Type.Method" or "Type.Method(args)". Find
    /// resolves the target when the button is clicked, so the listener reaches whichever instance
    /// is live then.
    /// </summary>
    public static void OnClick(GameObject go, string clicks)
    {
        var button = go.GetComponent<Button>() ?? (Button)Add(go, typeof(Button));
        foreach (var call in clicks.Split(", "))
        {
            string c = call.Trim();
            string args = null;
            int open = c.IndexOf('(');
            // The text between '(' and the last character becomes the arguments. For example,
            // "LevelCreatorUI.ChoosePuzzle(3)" gives args "3" and name
            // "LevelCreatorUI.ChoosePuzzle".
            if (open >= 0) { args = c.Substring(open + 1, c.Length - open - 2); c = c.Substring(0, open); }
            int dot = c.LastIndexOf('.');
            // The part before the last dot is looked up by simple type name.
            Type type = FindType(c.Substring(0, dot));
            string method = c.Substring(dot + 1);
            string a = args;
            button.onClick.AddListener(() => Call(Find(type), method, a));
        }
    }

    // Calls a method of a script (a button's: of the live script of its type), and starts it when it is a coroutine.
    public static void Call(MonoBehaviour target, string method, string args, BindingFlags flags = All)
    {
        // Picks the first method with that name whose parameter count equals the number of
        // comma-separated arguments, with null or empty args meaning none. If nothing matches,
        // First throws.
        var m = target.GetType().GetMethods(flags).First(x => x.Name == method && x.GetParameters().Length == (string.IsNullOrEmpty(args) ? 0 : args.Split(',').Length));
        // With no parameters the selector never runs, so null args is never split.
        object[] values = m.GetParameters().Select((p, i) => Convert(args.Split(',')[i].Trim(), p.ParameterType)).ToArray();
        var result = m.Invoke(m.IsStatic ? null : target, values);
        // A returned IEnumerator is started as a coroutine on the target; otherwise a coroutine
        // method would only create the enumerator.
        if (result is IEnumerator e)
            target.StartCoroutine(e);
    }

    static object Convert(string s, Type t)
    {
        // Enums are parsed by member name. Other types go through ChangeType with the invariant
        // culture, so "0.5" parses the same on any locale; surrounding quotes are stripped first.
        if (t.IsEnum)
            return Enum.Parse(t, s);
        return System.Convert.ChangeType(s.Trim('"'), t, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static MonoBehaviour Find(Type type)
    {
        // A non-null public static "instance" field wins; Unity's null check also treats a
        // destroyed instance as missing. Otherwise the first component of the type found in
        // depth-first scene order is used, or null if there is none.
        var field = type.GetField("instance", BindingFlags.Public | BindingFlags.Static);
        var inst = field?.GetValue(null) as MonoBehaviour;
        if (inst != null)
            return inst;
        return AllObjects().Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null) as MonoBehaviour;
    }

    /// <summary>
    /// Yields each root's objects parent first, inactive ones included.
    /// </summary>
    public static IEnumerable<GameObject> AllObjects()
    {
        foreach (var root in Host.Roots())
            foreach (var t in Walk(root.transform))
                yield return t.gameObject;
    }

    /// <summary>
    /// Recursive and lazy, so children added while enumerating are still visited if reached later.
    /// </summary>
    public static IEnumerable<Transform> Walk(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (var c in Walk(t.GetChild(i)))
                yield return c;
    }

    // Fills every empty object field of the scripts under these roots with the object named after it,
    // made under the script's own object when the outline has none; empty lists and strings start empty, as Unity's serializer leaves them.
    public static void Wire(params GameObject[] roots)
    {
        // Wiring with no assets to search.
        Wire(new GameObject[0], roots);
    }

    // Assets (prefabs) are found by their own names, not by what they hold.
    public static void Wire(GameObject[] assets, params GameObject[] roots)
    {
        // The object list is taken once. Objects made for missing fields aren't added to it, so
        // Named can't find them and their own scripts aren't wired.
        var scene = roots.SelectMany(r => Walk(r.transform)).Select(t => t.gameObject).ToList();
        var made = new List<GameObject>();
        foreach (var go in scene)
        {
            if (go.tag == "NoWire")
                continue;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                // Only scripts from the game's assembly are filled; Unity's own components keep
                // their fields.
                if (mb.GetType().Assembly != typeof(GameManager).Assembly)
                    continue;
                // Only public instance fields are filled.
                foreach (var f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type ft = f.FieldType;
                    // Null strings become "", null one-dimensional arrays become empty arrays, and
                    // null List<T> becomes a new empty list.
                    if (f.GetValue(mb) == null && (ft == typeof(string) || (ft.IsArray && ft.GetArrayRank() == 1) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))))
                        f.SetValue(mb, ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    if ((ft.IsArray && ft.GetArrayRank() == 1) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        // A collection is filled only if its element type is a GameObject or
                        // Component and it is still empty. For example, `List<Text> labels` with a
                        // "labels" object holding three children becomes three Texts, added where
                        // missing.
                        if (!IsObject(et) || (f.GetValue(mb) is IList l && l.Count > 0))
                            continue;
                        // With no object of the field's name, the collection stays empty; nothing
                        // is made for it.
                        var holder = Named(scene, go, f.Name);
                        if (holder == null)
                            continue;
                        var items = Enumerable.Range(0, holder.transform.childCount).Select(i => Pick(holder.transform.GetChild(i).gameObject, et)).ToList();
                        // Arrays are created at full length and filled by index; lists are created
                        // empty and appended to.
                        var list = (IList)Activator.CreateInstance(ft.IsArray ? et.MakeArrayType() : ft, ft.IsArray ? new object[] { items.Count } : new object[0]);
                        for (int i = 0; i < items.Count; i++)
                            if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
                        f.SetValue(mb, list);
                        continue;
                    }
                    // Skipped unless the field holds a GameObject or Component and is unset; a
                    // destroyed reference counts as unset.
                    if (!IsObject(ft) || (f.GetValue(mb) as UnityEngine.Object) != null)
                        continue;
                    // Looks first for an object of that name in the scene (a descendant of the
                    // script's object before any other), then for an asset of that name. Only if
                    // both fail is a new child made.
                    var target = Named(scene, go, f.Name) ?? assets.FirstOrDefault(a => a.name == f.Name);
                    if (target == null)
                    {
                        target = new GameObject(f.Name);
                        target.transform.SetParent(go.transform, false);
                        made.Add(target);
                    }
                    f.SetValue(mb, Pick(target, ft));
                }
            }
        }
        // Each Button, made ones included, with no Text anywhere below it (inactive included) gets
        // a child "Text" object.
        foreach (var b in scene.Concat(made).Where(g => g.GetComponent<Button>() != null && g.GetComponentInChildren<Text>(true) == null))
            Build("Text :Text", b.transform);
    }

    /// <summary>
    /// GameObject and every Component subtype count as object references; other types don't.
    /// </summary>
    static bool IsObject(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

    static GameObject Named(List<GameObject> scene, GameObject near, string name)
    {
        // IsChildOf is true for the object itself, hence g != near; with no descendant match, the
        // first match anywhere wins.
        return scene.FirstOrDefault(g => g.name == name && g != near && g.transform.IsChildOf(near.transform))
            ?? scene.FirstOrDefault(g => g.name == name);
    }

    static object Pick(GameObject go, Type t)
    {
        if (t == typeof(GameObject))
            return go;
        // An abstract type reuses an existing component, and Graphic falls back to adding an
        // Image, since an abstract type can't be added.
        if (t.IsAbstract)
            return go.GetComponent(t) ?? Add(go, t == typeof(Graphic) ? typeof(Image) : t);
        return Add(go, t);
    }
}
