// Stand-in for the Unity engine's assets, rendering, sound, animation and particles: they keep state, draw and play nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // Resources/<path>.json or .txt beside the assembly as a TextAsset; otherwise a blank GameObject asset.
        public static Object Load(string path)
        {
            return (Object)LoadText(path) ?? Placeholder(typeof(GameObject), path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(path);
                if (text != null || typeof(T) == typeof(TextAsset))
                {
                    return text as T;
                }
            }
            return Placeholder(typeof(T) == typeof(Object) ? typeof(GameObject) : typeof(T), path) as T;
        }

        private static TextAsset LoadText(string path)
        {
            Object cached;
            if (s_Cache.TryGetValue("text:" + path, out cached))
            {
                return (TextAsset)cached;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string extension in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + extension))
                {
                    TextAsset text = new TextAsset(File.ReadAllText(file + extension));
                    text.name = Path.GetFileName(path);
                    s_Cache["text:" + path] = text;
                    return text;
                }
            }
            return null;
        }

        // Missing art is a blank placeholder named after the path; a GameObject asset is not in the scene.
        private static Object Placeholder(Type type, string path)
        {
            string key = type.Name + ":" + path;
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset))
            {
                if (type == typeof(GameObject))
                {
                    asset = new GameObject(path, false, false);
                }
                else if (type == typeof(Sprite))
                {
                    asset = new Sprite();
                }
                else if (type == typeof(AudioClip))
                {
                    asset = new AudioClip();
                }
                else
                {
                    return null;
                }
                asset.name = path;
                s_Cache[key] = asset;
            }
            return asset;
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Loop;
        private bool m_IsPlaying;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // The clips are blank (no length): only a looping one goes on playing, until Stop.
        public bool isPlaying
        {
            get { return m_IsPlaying && m_Loop; }
        }

        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        private Shader m_Shader;
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return m_Offsets.TryGetValue(name, out value) ? value : Vector2.zero;
        }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        [NonSerialized] private Material[] m_Materials;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // This renderer's own copies, made on first use.
        public Material[] materials
        {
            get
            {
                if (m_Materials == null)
                {
                    m_Materials = new[] { new Material(Shader.Find("Standard")) };
                }
                return m_Materials;
            }
        }
    }

    public class Animator : Behaviour
    {
        private string m_State;
        private int m_Layer;
        private float m_NormalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_Layer = layer;
            m_NormalizedTime = normalizedTime;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private readonly Dictionary<int, Transform> m_Planes = new Dictionary<int, Transform>();

        public CollisionModule collision
        {
            get { return new CollisionModule(this); }
        }

        public struct CollisionModule
        {
            private readonly ParticleSystem m_System;

            internal CollisionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public void SetPlane(int index, Transform transform)
            {
                m_System.m_Planes[index] = transform;
            }
        }
    }
}
