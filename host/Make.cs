// Small builders the scenes are made of: objects, buttons, texts and blank placeholder art.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Make
{
    /// <summary>
    /// Creates a named object and parents it without keeping world position, so its local position
    /// stays at the origin. Only then is it set active or inactive. An object made inactive still
    /// exists, and Host.Find reaches it with activeOnly false.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The position is local to the parent, or a world position when parent is null.
    /// </summary>
    public static GameObject At(string name, Transform parent, float x, float y, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    public static T Add<T>(this GameObject g) where T : Component, new() => g.AddComponent<T>();

    /// <summary>
    /// The button's Image uses a sprite with the same name as the button, so every button name
    /// doubles as its art name. A button made inactive still gets its listener.
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.Add<Image>().sprite = Sprite(name);
        var b = g.Add<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active).Add<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Unlike Tmp, there is no active flag, so legacy Text objects always start active.
    /// </summary>
    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The collider is solid unless trigger is set.
    /// </summary>
    public static BoxCollider2D Box(this GameObject g, float w, float h, bool trigger = false)
    {
        var c = g.Add<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    public static Sprite Sprite(string name) => new Sprite(name);
    /// <summary>
    /// Names are the prefix plus an index from 0. Sprites("Door", 1) gives only Door0, and
    /// Sprites("Guard", 4) gives Guard0 to Guard3.
    /// </summary>
    public static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => Sprite(name + i)).ToArray();
    public static AudioClip Clip(string name) => new AudioClip(name);

    /// <summary>
    /// Returns the renderer so callers can keep it, as the safe's FinishPointScript does.
    /// </summary>
    public static SpriteRenderer Art(this GameObject g, string sprite)
    {
        var r = g.Add<SpriteRenderer>();
        r.sprite = Sprite(sprite);
        return r;
    }

    /// <summary>The main camera, whose AudioSource plays the music.</summary>
    public static GameObject MainCamera()
    {
        // Every scene starts with this camera at z -10, tagged MainCamera, with the Music clip on
        // its AudioSource and MusicBehavior beside it.
        var g = Obj("Main Camera");
        g.tag = "MainCamera";
        g.transform.position = new Vector3(0, 0, -10);
        g.Add<Camera>();
        g.Add<AudioSource>().clip = Clip("Music");
        g.Add<MusicBehavior>();
        return g;
    }

    /// <summary>Fading on the given object, with a full-screen image to fade.</summary>
    public static Fading Fader(GameObject on)
    {
        var f = on.Add<Fading>();
        // The fade image starts black with alpha 0, so it is fully transparent, and it sits on its
        // own top-level object.
        var image = Obj("Fade").Add<Image>();
        image.color = new Color(0, 0, 0, 0);
        f.fadeImage = image;
        return f;
    }

    /// <summary>
    /// The panels are named name0 to name(count-1) and all start inactive.
    /// </summary>
    public static GameObject[] Panels(string name, Transform parent, int count) =>
        Enumerable.Range(0, count).Select(i => Obj(name + i, parent, false)).ToArray();
}
