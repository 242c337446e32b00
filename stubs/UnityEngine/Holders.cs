// Stand-in for Unity's rendering, animation, audio, physics and platform types (the engine cannot
// run here): plain holders of their values. Animation.Play marks a clip playing for its length (1 s
// for a clip the scene gave no length) at its state's speed, applies the clip's curves that switch
// objects on and off (the only curves modelled) and sends its events' messages as their times pass;
// an animation the scene marks playAutomatically plays its clip when enabled; particles record play
// and stop; nothing is drawn or simulated.
// AndroidJavaClass reaches the C# stand-in named like the Java class (stubs/Slib).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public enum WrapMode
    {
        Loop = 2
    }

    public class AnimationClip : Object
    {
        readonly List<(string path, AnimationCurve curve)> activeCurves = new List<(string, AnimationCurve)>();

        public float length { get; set; } = 1f;

        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

        /// <summary>Only a GameObject's "m_IsActive" is animated here: the object at that path below the animated one.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            if (type == typeof(GameObject) && propertyName == "m_IsActive")
                activeCurves.Add((relativePath, curve));
        }

        internal void Apply(GameObject target, float time)
        {
            foreach ((string path, AnimationCurve curve) in activeCurves)
            {
                Transform animated = string.IsNullOrEmpty(path) ? target.transform : target.transform.Find(path);
                if (animated != null)
                    animated.gameObject.SetActive(curve.Evaluate(Mathf.Min(time, length)) > 0.5f);
            }
        }
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }

        public string functionName { get; set; }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Evaluated as steps: the value of the last key at or before the time (how a switch on or off is animated).</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public float Evaluate(float time)
        {
            Keyframe[] reached = keys.Where(k => k.time <= time).ToArray();
            return reached.Length > 0 ? reached.Last().value : keys.Length > 0 ? keys[0].value : 0f;
        }
    }

    public class AnimationState
    {
        internal bool enabled;
        float timeSet;
        float timeSetAt;
        float stateSpeed = 1;

        /// <summary>The time up to which the clip's events were sent.</summary>
        internal float eventsSent;

        public AnimationClip clip { get; internal set; }

        public string name { get; internal set; }

        public float length
        {
            get { return clip.length; }
        }

        public WrapMode wrapMode { get; set; }

        public float normalizedTime { get; set; }

        /// <summary>The time in the clip: it goes on from where it was set at the speed.</summary>
        internal float time
        {
            get { return timeSet + (Time.time - timeSetAt) * stateSpeed; }
            set
            {
                timeSet = value;
                timeSetAt = Time.time;
            }
        }

        public float speed
        {
            get { return stateSpeed; }
            set
            {
                float now = time;
                stateSpeed = value;
                time = now;
            }
        }

        internal bool playing
        {
            get { return enabled && (wrapMode == WrapMode.Loop || time < length); }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationState current;
        AnimationState applying;

        public AnimationClip clip { get; set; }

        public WrapMode wrapMode { get; set; }

        public bool playAutomatically { get; set; }

        void OnEnable()
        {
            if (playAutomatically)
                Play();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
            if (this.clip == null)
                this.clip = clip;
        }

        /// <summary>A clone's animation has the original's clips (the clips themselves are shared assets).</summary>
        internal void CopyClips(Animation source)
        {
            foreach (AnimationState state in source.states)
                states.Add(new AnimationState { clip = state.clip, name = state.name, wrapMode = state.wrapMode });
            clip = source.clip;
            wrapMode = source.wrapMode;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        /// <summary>A clip the scene did not give is made on first use, with the default length.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = states.FirstOrDefault(s => s.name == name);
                if (state == null && name != null)
                {
                    AddClip(new AnimationClip { name = name }, name);
                    state = states.Last();
                }
                return state;
            }
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            Stop();
            current = this[animation];
            current.enabled = true;
            current.time = 0;
            current.eventsSent = float.NegativeInfinity;
            current.normalizedTime = 0;
            applying = current;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
                state.enabled = false;
            current = null;
            applying = null;
        }

        /// <summary>Sends the messages of the clip's events passed since the last frame and applies its curves, up to its end.</summary>
        void LateUpdate()
        {
            if (applying == null)
                return;
            AnimationState state = applying;
            if (!state.playing || state.wrapMode == WrapMode.Loop)
                applying = null;
            float time = Mathf.Min(state.time, state.length);
            float sent = state.eventsSent;
            state.eventsSent = time;
            foreach (AnimationEvent animationEvent in state.clip.events.Where(e => e.time > sent && e.time <= time).OrderBy(e => e.time))
                gameObject.SendMessage(animationEvent.functionName);
            state.clip.Apply(gameObject, time);
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = states.FirstOrDefault(s => s.name == name);
            return state != null && state.playing;
        }

        public bool isPlaying
        {
            get { return states.Any(s => s.playing); }
        }

        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public float duration { get; set; } = 1f;

        public bool loop { get; set; }

        public bool enableEmission { get; set; } = true;

        public float emissionRate { get; set; }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
        }

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
        }

        public void Clear(bool withChildren = true)
        {
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            renderQueue = source.renderQueue;
        }

        public int renderQueue { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material material { get; set; }

        public Material sharedMaterial { get; set; }

        /// <summary>Nothing is drawn, so whatever is rendered counts as seen.</summary>
        public bool isVisible { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }

        public float startWidth { get; set; }

        public float endWidth { get; set; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }

        public int height { get; private set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return position;
        }
    }

    public class GUILayer : Behaviour
    {
    }

    public static class LayerMask
    {
        /// <summary>The layers of the project's settings: Unity's built-in ones and the interface's NGUI layer.</summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI" };

        /// <summary>The layer's index, -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }

        public Vector3 relativeVelocity { get; set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>Not simulated: an impulse only changes the velocity (unit mass), a torque is dropped.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
        }

        /// <summary>A body at rest sleeps.</summary>
        public bool IsSleeping()
        {
            return velocity == Vector3.zero;
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }

        public float y { get; set; }

        public float width { get; set; }

        public float height { get; set; }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }

    public static class GUILayout
    {
        public static Vector2 BeginScrollView(Vector2 scrollPosition)
        {
            return scrollPosition;
        }

        public static bool Button(string text)
        {
            return false;
        }

        public static void EndScrollView()
        {
        }
    }

    /// <summary>A bundle file holds the assets the player registered under the file's name (without extension).</summary>
    public class AssetBundle : Object
    {
        static readonly Dictionary<(string, string), Object> registered = new Dictionary<(string, string), Object>();

        public static void Register(string bundleName, string assetName, Object asset)
        {
            registered[(bundleName, assetName)] = asset;
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            Object asset;
            registered.TryGetValue((this.name, name), out asset);
            return new AssetBundleRequest { isDone = true, asset = asset != null && type.IsInstanceOfType(asset) ? asset : null };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>A download: a file:// address is read from disk (a relative one beside the program); nothing else can be reached here.</summary>
    public class WWW : IDisposable
    {
        readonly byte[] data;
        readonly string file;

        public WWW(string url)
        {
            file = url.StartsWith("file://") ? System.IO.Path.Combine(AppContext.BaseDirectory, url.Substring(7)) : null;
            if (file != null && System.IO.File.Exists(file))
                data = System.IO.File.ReadAllBytes(file);
            else
                error = "Cannot connect to " + url;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public string error { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public AssetBundle assetBundle
        {
            get { return data == null ? null : new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(file) }; }
        }

        public Texture2D texture
        {
            get { return data == null ? null : new Texture2D(1, 1); }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A Java class of the Android native layer: a C# stand-in of the same full name in this assembly
    /// (e.g. com.symphonyapps.slib.Bridge) answers its public static methods; other classes do nothing
    /// and answer the default. A method the stand-in lacks throws, as a missing Java method does.
    /// </summary>
    public class AndroidJavaClass
    {
        readonly Type standIn;

        public AndroidJavaClass(string className)
        {
            standIn = typeof(AndroidJavaClass).Assembly.GetType(className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = Invoke(methodName, args);
            return result == null ? default(T) : (T)Convert.ChangeType(result, typeof(T));
        }

        object Invoke(string methodName, object[] args)
        {
            if (standIn == null)
                return null;
            args = args ?? new object[0];
            MethodInfo method = standIn.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(standIn.FullName, methodName);
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                values[i] = args[i] == null ? null : Convert.ChangeType(args[i], parameters[i].ParameterType);
            try
            {
                return method.Invoke(null, values);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
