// A plain stand-in for Unity's rendering and animation types (not Unity's code). Nothing is drawn: these keep
// what was set or played. Camera.main is the first camera created.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera; Camera.main is the first one put in the scene.</summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> _mCameras = new List<Camera>();

        public Camera() { _mCameras.Add(this); }

        public static Camera main
        {
            get
            {
                foreach (Camera c in _mCameras)
                    if (!c._destroyed && (object)c.gameObject != null && c.gameObject._inScene) return c;
                return null;
            }
        }
    }

    /// <summary>A shader, known by name only.</summary>
    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>A material: its shader; float properties set on it draw nothing.</summary>
    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
        }

        public void SetFloat(string name, float value) { }
    }

    /// <summary>Something drawn. Its material is its own copy once read through <c>material</c>, as in Unity.</summary>
    public abstract class Renderer : Component
    {
        private Material _mSharedMaterial;
        [NonSerialized] private bool _mOwnsMaterial;
        public bool enabled = true;
        public int sortingOrder;

        public Material material
        {
            get
            {
                if (!_mOwnsMaterial)
                {
                    _mSharedMaterial = _mSharedMaterial != null ? new Material(_mSharedMaterial) : new Material((Shader)null);
                    _mOwnsMaterial = true;
                }
                return _mSharedMaterial;
            }
            set { _mSharedMaterial = value; _mOwnsMaterial = true; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class TrailRenderer : Renderer { }

    /// <summary>A blank placeholder sprite (no art ships here), known by name.</summary>
    public sealed class Sprite : Object { }

    /// <summary>Text read from a file under Resources.</summary>
    public sealed class TextAsset : Object
    {
        private readonly string _mText;

        public TextAsset(string text) { _mText = text; }

        public string text { get { return _mText; } }

        public override string ToString() { return _mText; }
    }

    /// <summary>Legacy animation: nothing runs, so it is not playing after Play.</summary>
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        public bool Play() { return Play("default"); }

        public bool Play(string animation)
        {
            return true;
        }
    }

    /// <summary>Plays states: nothing is drawn.</summary>
    public sealed class Animator : Behaviour
    {
        public void Play(string stateName) { }

        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    /// <summary>A particle effect: it keeps whether it was played or stopped.</summary>
    public sealed class ParticleSystem : Component
    {
        private bool _mPlaying;

        public bool isPlaying { get { return _mPlaying; } }

        public void Play() { _mPlaying = true; }
    }
}
