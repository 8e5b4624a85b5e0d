// Helpers for the scene builders: objects, components, placeholder art, sounds and UI item infos.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Supplies the small builders that the scene and prefab code calls. Obj makes a named object at a
/// world position, optionally parented. Add attaches a component, runs an optional initializer on
/// it and returns it. Textures and audio clips are cached by name in two static dictionaries, so
/// asking twice for one name returns the same object until Clear empties both. The UI helpers all
/// go through Item, which picks a texture or a skin from the item type; the other helpers wrap Add
/// with fixed component settings.
/// </summary>
public static class Build
{
    /// <summary>
    /// Keyed by the name passed to Tex. Skin and Item also go through Tex, so every skin state and
    /// texture item with one name shares one Texture2D.
    /// </summary>
    static readonly Dictionary<string, Texture2D> sTextures = new Dictionary<string, Texture2D>();
    static readonly Dictionary<string, AudioClip> sClips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Scenes.Register calls this before building its prefabs, so a name used again afterwards gets
    /// a newly built texture or clip, not an earlier one.
    /// </summary>
    public static void Clear() { sTextures.Clear(); sClips.Clear(); }

    public static GameObject Obj(string name, Vector3 position, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) { go.transform.parent = parent.transform; }
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        if (init != null) { init(c); }
        return c;
    }

    /// <summary>A blank placeholder texture named after its use.</summary>
    public static Texture2D Tex(string name)
    {
        Texture2D t;
        if (!sTextures.TryGetValue(name, out t)) { t = new Texture2D(name); sTextures[name] = t; }
        return t;
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        AudioClip c;
        // Only the first call for a name uses its length: Clip("A", 2f) followed by Clip("A", 5f)
        // still returns the 2-long clip.
        if (!sClips.TryGetValue(name, out c)) { c = new AudioClip(name, length); sClips[name] = c; }
        return c;
    }

    public static SoundInfo Snd(string clip, string pool, int priority, float length = 1f)
    {
        return new SoundInfo { _Clip = Clip(clip, length), _Pool = pool, _Priority = priority };
    }

    public static Animation Anim(GameObject go, params object[] clips)
    {
        var anim = go.AddComponent<Animation>();
        var list = new List<AnimationClip>();
        // The arguments are read as triples of name, length and wrap mode. ("Idle", 1f, Loop,
        // "Pick", 0.3f, Once) runs i = 0 and i = 3 and yields two clips; a count that is not a
        // multiple of three throws on the missing element.
        for (int i = 0; i < clips.Length; i += 3)
        {
            list.Add(new AnimationClip((string)clips[i], Convert.ToSingle(clips[i + 1])) { wrapMode = (WrapMode)clips[i + 2] });
        }
        anim.clips = list.ToArray();
        return anim;
    }

    public static Collider Box(GameObject go, Vector3 size)
    {
        return Add<Collider>(go, c => c.size = size);
    }

    public static Rigidbody Body(GameObject go, bool kinematic, float mass = 1f)
    {
        return Add<Rigidbody>(go, r => { r.isKinematic = kinematic; r.mass = mass; });
    }

    public static Renderer Look(GameObject go, string material)
    {
        return Add<Renderer>(go, r => r.sharedMaterials = new[] { new Material(material) });
    }

    public static GUISkin Skin(string normal, string active = null)
    {
        var skin = new GUISkin { name = normal + "Skin" };
        skin.button.normal.background = Tex(normal);
        skin.button.hover.background = Tex(normal);
        // With no active name, the pressed state reuses the normal texture, so all three button
        // states share one cached texture.
        skin.button.active.background = Tex(active ?? normal);
        return skin;
    }

    /// <summary>
    /// Only TEXTURE items get a texture and only BUTTON items get a skin, both named after the
    /// item; every other type gets null for both.
    /// </summary>
    public static UiItemInfo Item(string name, UiItemInfo.ItemType type, float x, float y, float w, float h, bool visible = true, params UiItemInfo[] children)
    {
        return new UiItemInfo
        {
            _Name = name, _Type = type, _Rect = new Rect(x, y, w, h), _Visible = visible, _ChildItems = children,
            _Texture = type == UiItemInfo.ItemType.TEXTURE ? Tex(name) : null,
            _Skin = type == UiItemInfo.ItemType.BUTTON ? Skin(name) : null
        };
    }

    public static UiItemInfo Button(string name, float x, float y, float w, float h, bool visible = true, params UiItemInfo[] children)
    {
        return Item(name, UiItemInfo.ItemType.BUTTON, x, y, w, h, visible, children);
    }

    public static UiItemInfo Texture(string name, float x, float y, float w, float h, bool visible = true, params UiItemInfo[] children)
    {
        return Item(name, UiItemInfo.ItemType.TEXTURE, x, y, w, h, visible, children);
    }

    public static UiItemInfo Text(string name, float x, float y, float w, float h, bool visible = true, string text = "", int textId = -1)
    {
        UiItemInfo info = Item(name, UiItemInfo.ItemType.TEXT, x, y, w, h, visible);
        info._Text = text;
        info._TextID = textId;
        return info;
    }

    public static UiItemInfo Toggle(string name, float x, float y, float w, float h, string up, string down)
    {
        // Toggles start hidden. They replace Item's null skin with one whose pressed state shows
        // the down texture.
        UiItemInfo info = Item(name, UiItemInfo.ItemType.TOGGLE_BUTTON, x, y, w, h, false);
        info._Skin = Skin(up, down);
        return info;
    }

    /// <summary>
    /// Returns the same info, so a priority can be chained inside an array initializer.
    /// </summary>
    public static UiItemInfo Priority(this UiItemInfo info, int priority) { info._Priority = priority; return info; }
}
