using System;
using System.Reflection;
using UnityEngine;

// The scene that the engine would load: its objects, with the game's own components and the fields a
// scene would set. Components are found by name, so a class not in the build yet is skipped (and said).
public static class Scene
{
    public static void Build()
    {
    }

    // an object with the named game component (null where the class is not in the build)
    static GameObject Make(string name, string component, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (component != null && go.AddComponent(component) == null)
            Console.WriteLine("player: " + component + " is not in the build; " + name + " has no component");
        return go;
    }

    // sets a field or property that a scene would set on a component
    static void Set(GameObject go, string component, string field, object value)
    {
        Component c = go.GetComponent(component);
        if (c == null) return;
        Type t = c.GetType();
        FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (f != null) { f.SetValue(c, value); return; }
        PropertyInfo p = t.GetProperty(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (p != null) p.SetValue(c, value);
    }
}
