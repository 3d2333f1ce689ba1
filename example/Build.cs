// The host's part: small helpers that build objects as a scene file would hold them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Builds a plain object, parents it through Under, sets the tag only when one is given and
    /// deactivates it last, so an inactive object still gets its parent and tag first.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject g = new GameObject(name);
        Under(g, parent);
        if (tag != null) g.tag = tag;
        if (!active) g.SetActive(false);
        return g;
    }

    public static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        // Passing typeof(RectTransform) gives the object a RectTransform in place of a plain
        // Transform, which the UI components added to it expect.
        GameObject g = new GameObject(name, typeof(RectTransform));
        Under(g, parent);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Assigning transform.parent keeps the world pose, so local position, rotation and scale are
    /// reset afterwards; without that, a moved or scaled parent would leave the child offset
    /// instead of at its origin. With no parent the object stays at the root untouched.
    /// </summary>
    static void Under(GameObject g, GameObject parent)
    {
        if (parent == null) return;
        g.transform.parent = parent.transform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns the same object so calls chain, as in Obj("DropPos", Chopper).At(0, -3,
    /// 0).transform.
    /// </summary>
    public static GameObject At(this GameObject g, float x, float y, float z)
    {
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static T Add<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }

    public static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Ui(name, parent, active).Add<Text>();
        t.text = text;
        return t;
    }

    public static Image Picture(string name, GameObject parent, bool active = true) { return Ui(name, parent, active).Add<Image>(); }
    public static RawImage Raw(string name, GameObject parent, bool active = true) { return Ui(name, parent, active).Add<RawImage>(); }

    /// <summary>Missing art: a named placeholder with nothing in it.</summary>
    public static T Blank<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

    /// <summary>
    /// Names are the prefix plus the index, so Blanks&lt;AudioClip&gt;("Door", 2) gives "Door0" and
    /// "Door1"; a count of zero gives an empty array.
    /// </summary>
    public static T[] Blanks<T>(string prefix, int count) where T : UnityEngine.Object, new()
    {
        T[] all = new T[count];
        for (int i = 0; i < count; i++) all[i] = Blank<T>(prefix + i);
        return all;
    }

    /// <summary>
    /// The view id is set here by hand, so ids given to scene objects must not repeat.
    /// </summary>
    public static PhotonView View(this GameObject g, int sceneViewId)
    {
        PhotonView v = g.Add<PhotonView>();
        v.viewID = sceneViewId;
        return v;
    }

    public static T[] Each<T>(int count, Func<int, T> make)
    {
        T[] all = new T[count];
        for (int i = 0; i < count; i++) all[i] = make(i);
        return all;
    }
}
