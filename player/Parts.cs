using UnityEngine;

/// <summary>
/// Small helpers that make the level's objects: positions and scales are given in world (or, for
/// GUI elements, viewport) units and kept when the object is parented. Art is blank placeholders.
/// </summary>
public static partial class Level
{
    public const int Buildings = 8, Blueprints = 9, Triggers = 10, Ground = 11;

    static GameObject Obj(string name, Transform parent, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.transform.localScale = new Vector3(sx, sy, sz);
        g.transform.parent = parent;
        return g;
    }

    static GameObject Obj(string name, Transform parent, Vector3 p)
    {
        return Obj(name, parent, p.x, p.y, p.z);
    }

    /// <summary>An object shown by a renderer (a unit cube scaled to its size).</summary>
    static GameObject Solid(string name, Transform parent, float x, float y, float z, float sx, float sy, float sz)
    {
        GameObject g = Obj(name, parent, x, y, z, sx, sy, sz);
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static BoxCollider Box(GameObject g, int layer, bool trigger)
    {
        g.layer = layer;
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>A shown, solid box on a layer.</summary>
    static GameObject Block(string name, Transform parent, float x, float y, float z, float sx, float sy, float sz, int layer)
    {
        GameObject g = Solid(name, parent, x, y, z, sx, sy, sz);
        Box(g, layer, false);
        return g;
    }

    /// <summary>A trigger zone; with tag, a Trigger that passes on what carries that tag.</summary>
    static GameObject Zone(string name, Transform parent, float x, float y, float z, float sx, float sy, float sz, string tag)
    {
        GameObject g = Obj(name, parent, x, y, z, sx, sy, sz);
        Box(g, Triggers, true);
        if (tag != null)
            g.AddComponent<Trigger>().tagToCheck = tag;
        return g;
    }

    static Texture2D Tex(string name)
    {
        Texture2D t = new Texture2D(1, 1);
        t.name = name;
        return t;
    }

    static GUIText Text(string name, Transform parent, float x, float y, string text)
    {
        GUIText t = Obj(name, parent, x, y, 0).AddComponent<GUIText>();
        t.text = text;
        return t;
    }

    static GUITexture Pic(string name, Transform parent, float x, float y, float w, float h, Texture tex)
    {
        GUITexture t = Obj(name, parent, x, y, 0, w, h).AddComponent<GUITexture>();
        t.texture = tex;
        return t;
    }

    /// <summary>A moving unit: shown, with a box (a trigger with a Rigidbody for the FBI) and a PathFinder.</summary>
    static GameObject Unit(string name, float sx, float sy, float sz, bool fbi, float speed)
    {
        GameObject g = Solid(name, null, 0, 1, 0, sx, sy, sz);
        if (fbi)
        {
            Box(g, 0, true);
            g.AddComponent<Rigidbody>();
        }
        if (speed > 0)
            g.AddComponent<PathFinder>().speed = speed;
        return g;
    }

    static T Prefab<T>(T c) where T : Component
    {
        Host.Prefab(c.gameObject);
        return c;
    }
}
