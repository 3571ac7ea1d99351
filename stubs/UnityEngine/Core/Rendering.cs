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

        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float fieldOfView = 60f;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;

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

        private float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        /// <summary>Screen pixels (origin bottom left) to world, for an orthographic camera looking down +z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    /// <summary>A shader, known by name only.</summary>
    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>Keeps its colour and the float properties set on it.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> _mFloats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            foreach (var pair in source._mFloats) _mFloats[pair.Key] = pair.Value;
        }

        private Material() { }

        public void SetFloat(string name, float value) { _mFloats[name] = value; }

        public float GetFloat(string name) { return _mFloats.TryGetValue(name, out float v) ? v : 0f; }

        public bool HasProperty(string name) { return _mFloats.ContainsKey(name); }
    }

    /// <summary>Something drawn. Its material is its own copy once read through <c>material</c>, as in Unity.</summary>
    public abstract class Renderer : Component
    {
        private Material _mSharedMaterial;
        [NonSerialized] private bool _mOwnsMaterial;
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        public Material sharedMaterial
        {
            get { return _mSharedMaterial; }
            set { _mSharedMaterial = value; _mOwnsMaterial = false; }
        }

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
        public bool flipX, flipY;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
        public void Clear() { }
    }

    /// <summary>A blank placeholder sprite (no art ships here), known by name.</summary>
    public sealed class Sprite : Object
    {
        public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }
    }

    /// <summary>Text read from a file under Resources.</summary>
    public sealed class TextAsset : Object
    {
        private readonly string _mText;

        public TextAsset() : this("") { }

        public TextAsset(string text) { _mText = text; }

        public string text { get { return _mText; } }

        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_mText); } }

        public override string ToString() { return _mText; }
    }

    /// <summary>Legacy animation: Play records the clip; nothing runs, so it is not playing afterwards.</summary>
    public sealed class Animation : Behaviour
    {
        internal string lastPlayed;
        internal int playCount;

        public bool isPlaying { get { return false; } }

        public bool Play() { return Play("default"); }

        public bool Play(string animation)
        {
            lastPlayed = animation;
            playCount++;
            return true;
        }

        public bool IsPlaying(string name) { return false; }

        public void Stop() { }

        public void Stop(string name) { }
    }

    /// <summary>Keeps the parameters set and the state played.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _mParams = new Dictionary<string, object>();
        internal string lastPlayed;
        public float speed = 1f;

        public void SetTrigger(string name) { _mParams[name] = true; }
        public void ResetTrigger(string name) { _mParams.Remove(name); }
        public void SetBool(string name, bool value) { _mParams[name] = value; }
        public bool GetBool(string name) { return _mParams.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { _mParams[name] = value; }
        public int GetInteger(string name) { return _mParams.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { _mParams[name] = value; }
        public float GetFloat(string name) { return _mParams.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void Play(string stateName) { lastPlayed = stateName; }
        public void Play(string stateName, int layer) { lastPlayed = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
    }

    /// <summary>A particle effect: it keeps whether it was played or stopped.</summary>
    public sealed class ParticleSystem : Component
    {
        private bool _mPlaying;

        public bool isPlaying { get { return _mPlaying; } }

        public bool isStopped { get { return !_mPlaying; } }

        public void Play() { _mPlaying = true; }

        public void Play(bool withChildren) { _mPlaying = true; }

        public void Stop() { _mPlaying = false; }

        public void Stop(bool withChildren) { _mPlaying = false; }

        public void Pause() { _mPlaying = false; }

        public void Clear() { }
    }
}
