// Stand-in for the Unity engine's built-in components and assets (UnityEngine namespace): bodies,
// box colliders, renderers, audio, animations, particles, cameras and texts. Apart from the
// physics step in Engine.cs they only hold state; textures, fonts and clips are blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float angularDrag = 0.05f, mass = 1;
        public bool useGravity = true, isKinematic;
        internal Vector3 force;

        public void AddForce(Vector3 f) { force = force + f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    /// <summary>A box collider: center and size in local units.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center, size = new Vector3(1, 1, 1);
        public Bounds bounds { get { return Engine.Box(transform, center, size); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own_material;
        public Material material { get { return own_material ?? (own_material = new Material()); } set { own_material = value; } }
        /// <summary>A unit box around the object.</summary>
        public Bounds bounds { get { return Engine.Box(transform, Vector3.zero, new Vector3(1, 1, 1)); } }

        internal override Component Clone()
        {
            Renderer r = (Renderer)base.Clone();
            if (own_material != null) r.own_material = (Material)own_material.Copy();
            return r;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);
        /// <summary>
        /// The property name is ignored in this stub: both setters change the main texture's offset
        /// or scale whatever name is given, while Unity sets the named texture property.
        /// </summary>
        public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
        public void SetTextureScale(string property, Vector2 scale) { mainTextureScale = scale; }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        /// <summary>The clips PlayOneShot played, in order (the host reads them).</summary>
        public List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop or Pause, because no clip ever plays to its end here.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }

        internal override Component Clone()
        {
            AudioSource a = (AudioSource)base.Clone();
            a.oneShots = new List<AudioClip>();
            return a;
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class AnimationState
    {
        public float time;
    }

    /// <summary>Plays its clip for the clip's length; holds a state per named clip.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        float started_at = float.NegativeInfinity;

        /// <summary>
        /// The clip argument is ignored in this stub, and only an empty state is stored under the
        /// name; Unity's AddClip adds the clip itself.
        /// </summary>
        public void AddClip(AnimationClip clip, string name) { states[name] = new AnimationState(); }
        public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
        public void Play() { started_at = Time.time; }
        public bool isPlaying { get { return clip != null && Time.time < started_at + clip.length; } }

        internal override Component Clone()
        {
            Animation a = (Animation)base.Clone();
            a.states = states.ToDictionary(kv => kv.Key, kv => new AnimationState { time = kv.Value.time });
            return a;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// main is found here by the object name "Main Camera", while Unity takes the first enabled
    /// camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The camera on the object named "Main Camera".</summary>
        public static Camera main { get { GameObject g = GameObject.Find("Main Camera"); return g ? g.GetComponent<Camera>() : null; } }
    }

    public class LineRenderer : Behaviour
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }
}
