// Stands in for Unity's assets and rendering/audio components. Art is not shipped: sprites, textures and audio
// clips are blank placeholders carrying the name the code asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string text;
        public override string ToString() { return text; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite is one unit square here; Unity sizes bounds from the sprite's rect and
        /// pixels per unit.
        /// </summary>
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        /// <summary>
        /// Reads nothing; Unity copies pixels from the screen into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class AudioClip : Object { }
    public class Mesh : Object { }
    public class Material : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

        // A layout gives a prefab; another file under Resources gives its text; nothing there gives null.
        public static Object Load(string path)
        {
            GameObject prefab = Layout.LoadPrefab(path);
            if (prefab != null) return prefab;
            string folder = System.IO.Path.Combine(Engine.DataFolder, "Resources", System.IO.Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = System.IO.Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Layout.LoadPrefab(path) as T;
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Texture2D))
            {
                string key = typeof(T).Name + ":" + path;
                // Any path gets a placeholder, cached per type and path; Unity returns null for a
                // missing asset.
                if (!art.TryGetValue(key, out Object placeholder))
                {
                    placeholder = typeof(T) == typeof(Texture2D) ? new Texture2D(1, 1, TextureFormat.RGB24, false) : (Object)Activator.CreateInstance(typeof(T));
                    placeholder.name = System.IO.Path.GetFileName(path);
                    art[key] = placeholder;
                }
                return (T)placeholder;
            }
            return Load(path) as T;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.AllObjects().Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Emits nothing; Unity starts the particle system.
        /// </summary>
        public void Play() { }
    }

    // Keeps what the code sets, so it can be read back.
    public class Animator : Component
    {
        public float speed = 1f;
        internal readonly HashSet<string> triggers = new HashSet<string>();
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal string state = string.Empty;

        /// <summary>
        /// A trigger stays set until ResetTrigger; Unity's animator also clears it when a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        internal bool playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }
}
