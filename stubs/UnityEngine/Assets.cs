// Stand-in for the Unity engine's assets, rendering, sound, animation and particles: they keep state, draw and play nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // Resources/<path>.json or .txt beside the assembly as a TextAsset; otherwise a blank GameObject asset, not in the scene.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string extension in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + extension))
                {
                    return new TextAsset(File.ReadAllText(file + extension));
                }
            }
            return Placeholder(path, () => new GameObject(path, false));
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            return Placeholder(path, () => new T());
        }

        // Missing art is a blank placeholder named after the path, one for each type and path.
        private static T Placeholder<T>(string path, Func<T> create) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset))
            {
                asset = create();
                asset.name = path;
                s_Cache[key] = asset;
            }
            return (T)asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private bool m_Played;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        // The clips are blank (no length): only a looping one goes on playing.
        public bool isPlaying
        {
            get { return m_Played && loop; }
        }

        public void Play()
        {
            m_Played = true;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return m_Offsets.GetValueOrDefault(name);
        }
    }

    public class Renderer : Component
    {
        // This renderer's own copies (read-only: a copy made by Instantiate gets its own).
        public Material[] materials { get; } = { new Material(Shader.Find("Standard")) };
    }

    public class Animator : Behaviour
    {
        // Nothing is animated here.
        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public CollisionModule collision
        {
            get { return new CollisionModule(); }
        }

        // No particles fly here: there is nothing to collide.
        public struct CollisionModule
        {
            public void SetPlane(int index, Transform transform)
            {
            }
        }
    }
}
