// Stands in for the Unity engine's assets, audio, animation, device bridge, attributes, video and scenes; not rebuilt, a plain stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }
    }

    // Blank placeholders for art and sound.
    public class Font : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        // Reads <output>/Resources/<path>.* for text assets.
        public static T Load<T>(string path) where T : Object
        {
            // Any type but TextAsset gives null in this stub, while Unity's Resources.Load also
            // loads sprites, audio clips and other asset types.
            if (typeof(T) != typeof(TextAsset)) return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) };
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which unloads assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        private bool paused;

        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged in this stub, while Unity plays the clip
        /// once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // Clips come from the host (AddClip); playing one calls its events' methods on the object's behaviours as time passes them.
    public sealed class Animator : Behaviour
    {
        internal static readonly List<Animator> playing = new List<Animator>();

        private sealed class Clip
        {
            public string state;
            public float length;
            public AnimationEvent[] events;
        }

        private List<Clip> clips = new List<Clip>();
        private Clip current;
        private float at;
        private int nextEvent;

        public void AddClip(string state, float length, params AnimationEvent[] events)
        {
            clips.RemoveAll(c => c.state == state);
            clips.Add(new Clip { state = state, length = length, events = events.OrderBy(e => e.time).ToArray() });
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playing.Remove(this);
            current = clips.Find(c => c.state == stateName);
            if (current == null) return;
            at = Math.Max(0f, normalizedTime) * current.length;
            nextEvent = current.events.Count(e => e.time < at);
            if (normalizedTime >= 1f) return;
            if (enabled) playing.Add(this);
        }

        // Evaluates the Animator at once; Play already applies here and no pose is kept, so nothing is left to do.
        public void Update(float deltaTime)
        {
        }

        internal override void OnEnabledChanged()
        {
            if (!enabled) playing.Remove(this);
        }

        internal void Tick()
        {
            if (destroyed) { playing.Remove(this); return; }
            if (!gameObject.activeInHierarchy) return;
            at += Time.deltaTime;
            while (nextEvent < current.events.Length && current.events[nextEvent].time <= at + 1e-5f && playing.Contains(this))
            {
                var name = current.events[nextEvent++].functionName;
                foreach (var c in gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, name);
            }
            if (at >= current.length) playing.Remove(this);
        }
    }

    // The device's Java side: calls are recorded for the host.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        /// <summary>
        /// The arguments are ignored and no Java object is made here, unlike Unity, which
        /// constructs the Java instance.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Engine.Records.Add("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.Video
{
    // Never prepares: nothing here plays video.
    public sealed class VideoPlayer : Behaviour
    {
        public string url = "";
        public Texture texture;
        /// <summary>
        /// Stays false even after Prepare in this stub, whereas Unity's becomes true once
        /// preparation completes.
        /// </summary>
        public bool isPrepared { get { return false; } }

        public void Prepare() { }
        public void Play() { }
        public void Pause() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty in this stub, while Unity's SceneManager loads and manages scenes.
    /// </summary>
    public static class SceneManager { }
}
