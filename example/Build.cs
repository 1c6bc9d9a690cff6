// The host's small helpers for building scene objects and prefabs in code, the way Unity loads
// them from its scene and prefab files. Art and sound are blank placeholders.
using System;
using UnityEngine;

public static class Build
{
    /// <summary>An object with these components, under a parent when one is given.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Obj(string name, params Type[] components) { return Obj(name, null, components); }

    /// <summary>The component of type T on the object, set up by init.</summary>
    public static T With<T>(this GameObject go, Action<T> init) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        init(c);
        return c;
    }

    public static GameObject Layer(this GameObject go, string layer)
    {
        go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    public static T Prefab<T>(T obj) where T : UnityEngine.Object { return Engine.MakePrefab(obj); }

    public static Camera MainCamera(params Type[] components)
    {
        GameObject cam = Obj("Main Camera", components);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return cam.GetComponent<Camera>() ?? cam.AddComponent<Camera>();
    }

    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }
}
