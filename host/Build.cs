// Small helpers the scene builders use to lay out objects the way Unity's scene files would.
using System.Reflection;
using UnityEngine;

static class Build
{
    // A new object, under parent when given, at a local position, with tag and layer.
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        g.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null)
        {
            g.tag = tag;
        }
        g.layer = layer;
        return g;
    }

    // A prefab: an asset root that Instantiate clones into the scene.
    public static GameObject Prefab(string name, string tag = null, int layer = 0)
    {
        GameObject g = EngineHost.Prefab(name);
        if (tag != null)
        {
            g.tag = tag;
        }
        g.layer = layer;
        return g;
    }

    // Sets a field the way the inspector does, private serialized fields included.
    public static void Set(object target, string field, object value)
    {
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        f.SetValue(target, value);
    }

}
