// Stand-in for Unity's assets and renderers as plain data: textures are blank placeholders named
// after their use, materials hold a color and textures, Renderer.materials gives instances named
// "NAME (Instance)", text components hold their text, a one-shot particle emitter's particles live
// maxEnergy seconds and an autodestruct particle animator then removes its object. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAlignment { Left, Center, Right }

    public class Texture : Object { public Texture() { } public Texture(string name) { this.name = name; } }
    public class Texture2D : Texture { public Texture2D(string name) : base(name) { } }
    public class RenderTexture : Texture { public RenderTexture(string name) : base(name) { } }
    public class Mesh : Object { public Mesh(string name) { this.name = name; } }
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Once;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return mTextures.TryGetValue(propertyName, out t) ? t : null; }
    }

    public class Font : Object
    {
        public Material material = new Material("Font Material");
        public Font(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        Material[] mInstances;
        /// <summary>
        /// Unlike Unity, which returns a new copy of the array on each read and lets it be set
        /// back, this getter returns its one kept array and has no setter, so an entry written into
        /// it stays.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (mInstances == null)
                {
                    mInstances = new Material[sharedMaterials.Length];
                    for (int i = 0; i < sharedMaterials.Length; i++)
                    {
                        Material m = new Material(sharedMaterials[i].name + " (Instance)");
                        m.color = sharedMaterials[i].color;
                        foreach (var t in sharedMaterials[i].mTextures) { m.mTextures[t.Key] = t.Value; }
                        mInstances[i] = m;
                    }
                }
                return mInstances;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class TrailRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh sharedMesh; }
    public class TextMesh : Component { public string text = ""; }

    public class GUIText : Behaviour
    {
        public string text = "";
        public TextAlignment alignment;
        public Font font = new Font("Default Font");
    }

    public class GUITexture : Behaviour { public Texture texture; }

    public class ParticleEmitter : Component
    {
        public float maxEnergy = 1f;
        float mAge;

        internal void Advance(float dt)
        {
            mAge += dt;
            ParticleAnimator animator = gameObject.GetComponent<ParticleAnimator>();
            if (mAge >= maxEnergy && animator != null && animator.autodestruct) { Destroy(gameObject); }
        }
    }

    public class ParticleAnimator : Component { public bool autodestruct; }
}
