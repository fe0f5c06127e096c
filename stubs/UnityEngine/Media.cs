// Stand-in for the Unity engine's animation, audio, cameras, lights, renderers and gizmos,
// holding only the members that the game and its host call. Nothing is drawn or heard: the
// renderer is not rebuilt, a clip is silent and a line is written each time a clip starts, in
// place of a speaker. An Animator has no states, blend trees or curves: it keeps the animation
// events of each trigger's clip, which the host gives, and calls them on time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, List<(float time, string function)>> clipEvents = new Dictionary<string, List<(float, string)>>();

        /// <summary>
        /// Host side: after SetTrigger(trigger), the function is called at that time on the
        /// behaviours of this object, as the clip's animation event would be.
        /// </summary>
        public void AddClipEvent(string trigger, float time, string function)
        {
            if (!clipEvents.ContainsKey(trigger))
            {
                clipEvents[trigger] = new List<(float, string)>();
            }
            clipEvents[trigger].Add((time, function));
        }

        public void SetTrigger(string name)
        {
            if (clipEvents.TryGetValue(name, out var events))
            {
                foreach (var e in events)
                {
                    Engine.animationEvents.Add((this, Time.time + e.time, e.function));
                }
            }
        }

        /// <summary>
        /// Parameters drive blend trees, which are not rebuilt.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }

        public void Play(string stateName) => Engine.animationEvents.RemoveAll(e => e.animator == this);

        public void Rebind() => Engine.animationEvents.RemoveAll(e => e.animator == this);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A silent clip of that length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        private bool playing;
        private float stopTime;

        public bool isPlaying => playing && (loop || Time.time < stopTime);

        public void Play()
        {
            playing = true;
            stopTime = Time.time + clip.length / Mathf.Abs(pitch);
            Debug.Log("sound " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => System.Linq.Enumerable.FirstOrDefault(FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class RenderTexture : Object
    {
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing: the renderer is not rebuilt.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat = null)
        {
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;
    }

    public class Renderer : Component
    {
        private Material sharedMaterial = new Material();
        private bool ownsMaterial;

        /// <summary>
        /// This renderer's own copy of its material, so that a change shows on it alone.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Editor-only drawing: does nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
