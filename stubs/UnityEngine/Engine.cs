// Stand-in for the Unity engine's runtime (the engine cannot run here): the scene's objects, the
// lifecycle messages in Unity's order, coroutines, Instantiate, Destroy at the end of the frame,
// scene loading through builders that the player registers, and the frame loop the player runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>How long, in real time, LoadLevelAsync takes to load a scene in the background.</summary>
        public const float AsyncLoadTime = 1f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        public static bool QuitRequested { get; internal set; }

        public static string LoadedScene { get; private set; } = string.Empty;

        #region Player's side

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        /// <summary>A prefab: an object outside the scene that gets no messages; its clones do.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isAsset = true;
            RemoveRoot(prefab);
            return prefab;
        }

        /// <summary>The start: clears what a previous run left, loads the scene and runs its first frame.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject root in Roots())
                DestroyNow(root);
            coroutines.Clear();
            destroyQueue.Clear();
            QuitRequested = false;
            pendingScene = scene;
            pendingOperation = null;
            LoadPendingScene();
            Frame();
        }

        public static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => !r.destroyed).ToArray();
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            StartPending();
            // FixedUpdate runs exactly once per frame here, just before Update, unlike Unity,
            // which calls it on its own fixed timestep, so that it may run zero, one or several
            // times in a frame.
            CallAll("FixedUpdate");
            CallAll("Update");
            StepCoroutines(false);
            CallAll("LateUpdate");
            StepCoroutines(true);
            Input.EndFrame();
            foreach (Object obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
            if (pendingScene != null && (pendingOperation == null || pendingOperation.Loaded))
                LoadPendingScene();
        }

        /// <summary>Sends Start to the active behaviours that have not had it (at a frame's start, and before input reaches the scripts).</summary>
        public static void StartPending()
        {
            foreach (Behaviour behaviour in Live().Where(b => !b.started).ToArray())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            }
        }

        public static void Quit()
        {
            foreach (Behaviour behaviour in Live().ToArray())
                Send(behaviour, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        #endregion

        #region Scenes

        internal static AsyncOperation LoadScene(string name, float duration)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation { startTime = Time.realtimeSinceStartup, duration = duration };
            return pendingOperation;
        }

        internal static bool IsLoading
        {
            get { return pendingScene != null; }
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            Action build;
            if (!sceneBuilders.TryGetValue(name, out build))
            {
                // As in Unity, a scene that is not in the build is not loaded, and the game goes on.
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in Roots().Where(r => !r.kept))
                DestroyNow(root);
            LoadedScene = name;
            Build(build);
            if (operation != null)
                operation.isDone = true;
        }

        /// <summary>Runs a builder with Awake held back until its objects and fields are all set.</summary>
        static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
                foreach (GameObject root in Roots())
                    Activate(root, true);
        }

        #endregion

        #region Objects

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<Component> AllComponents()
        {
            return components.Where(c => !c.destroyed).ToArray();
        }

        static IEnumerable<Behaviour> Live()
        {
            return components.OfType<Behaviour>().Where(b => !b.destroyed);
        }

        internal static void ComponentAdded(Component component)
        {
            components.Add(component);
            if (building == 0 && component.gameObject.activeInHierarchy)
                Awaken(component as Behaviour);
        }

        static void Awaken(Behaviour behaviour)
        {
            if (behaviour == null || behaviour.awoken)
                return;
            behaviour.awoken = true;
            Send(behaviour, "Awake", null);
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                Send(behaviour, "OnEnable", null);
        }

        static void Activate(GameObject go, bool onlyNew)
        {
            foreach (GameObject each in go.SelfAndDescendants(false).ToArray())
                foreach (Behaviour behaviour in each.components.OfType<Behaviour>().ToArray())
                {
                    if (!behaviour.awoken)
                        Awaken(behaviour);
                    else if (!onlyNew && behaviour.enabled && each.activeInHierarchy)
                        Send(behaviour, "OnEnable", null);
                }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (building > 0 || wasActive == isActive)
                return;
            if (isActive)
            {
                Activate(go, false);
                return;
            }
            foreach (GameObject each in WereActive(go).ToArray())
                foreach (Behaviour behaviour in each.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled).ToArray())
                {
                    coroutines.RemoveAll(c => c.owner == behaviour);
                    Send(behaviour, "OnDisable", null);
                }
        }

        /// <summary>The object that was just deactivated and those below it that were active with it.</summary>
        static IEnumerable<GameObject> WereActive(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.Where(c => c.gameObject.active).ToArray())
                foreach (GameObject each in WereActive(child.gameObject))
                    yield return each;
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!behaviour.awoken || !behaviour.gameObject.activeInHierarchy)
                return;
            Send(behaviour, behaviour.enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            if (immediate)
                DestroyNow(obj);
            else if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = obj as Component;
                if (component != null)
                {
                    DestroyComponent(component);
                    component.gameObject.components.Remove(component);
                }
                obj.destroyed = true;
                return;
            }
            GameObject[] all = go.SelfAndDescendants(true).ToArray();
            foreach (GameObject each in all)
                foreach (Behaviour behaviour in each.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled && each.activeInHierarchy).ToArray())
                    Send(behaviour, "OnDisable", null);
            foreach (GameObject each in all)
            {
                foreach (Component component in each.components.ToArray())
                    DestroyComponent(component);
                each.destroyed = true;
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void DestroyComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null)
            {
                coroutines.RemoveAll(c => c.owner == behaviour);
                if (behaviour.awoken)
                    Send(behaviour, "OnDestroy", null);
            }
            component.destroyed = true;
            components.Remove(component);
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                clone.transform.localPosition = source.transform.position;
                clone.transform.localRotation = source.transform.rotation;
                clone.name = source.name + "(Clone)";
            }
            finally
            {
                building--;
            }
            if (building == 0)
                Activate(clone, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.active = source.active;
            clone.layer = source.layer;
            clone.tag = source.tag;
            if (parent != null)
                clone.transform.SetParent(parent, false);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(x => !(x is Transform)))
            {
                Component copy = clone.AddComponent(component.GetType());
                if (component is Behaviour b)
                    ((Behaviour)copy).enabled = b.enabled;
                if (component is Animation animation)
                    ((Animation)copy).CopyClips(animation);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>Copies the serialized fields, pointing references into the cloned tree at the clone's parts.</summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    field.SetValue(target, CloneValue(field.GetValue(source), map));
                }
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute)) && !value.GetType().IsValueType)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        #endregion

        #region Messages

        /// <summary>Calls a message method by name, as Unity does, whatever its access.</summary>
        internal static object Send(Component component, string name, object argument)
        {
            if (component.destroyed)
                return null;
            MethodInfo method = FindMethod(component.GetType(), name);
            if (method == null)
                return null;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
            object result;
            try
            {
                result = method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
                return null;
            }
            // Any message method that returns an IEnumerator is run as a coroutine here, Update
            // and LateUpdate included, unlike Unity, which runs Start and some other messages as
            // coroutines but reports an error for an Update that is one.
            if (result is IEnumerator routine && component is MonoBehaviour behaviour)
                StartCoroutine(behaviour, routine);
            return result;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo method;
            if (methods.TryGetValue((type, name), out method))
                return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = method;
            return method;
        }

        static void CallAll(string message)
        {
            foreach (Behaviour behaviour in Live().Where(b => b.started).ToArray())
                if (behaviour.isActiveAndEnabled)
                    Send(behaviour, message, null);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.done = true;
                return coroutine;
            }
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == owner && (which == null || which == c || which == c.routine)).ToArray())
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.done && coroutine.steppedFrame != Time.frameCount && coroutine.Ready(endOfFrame))
                    Step(coroutine);
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = Time.frameCount;
            coroutine.waitFor = null;
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    // As in Unity, a script's exception is logged and ends only its coroutine.
                    Debug.LogError(e);
                    coroutine.stack.Clear();
                    break;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                if (coroutine.done)
                    return;
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other && other.done)
                    continue;
                coroutine.waitFor = current;
                coroutine.waitStart = Time.time;
                return;
            }
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal float waitStart;
        internal int steppedFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (waitFor is WaitForSeconds wait)
                return Time.time - waitStart >= wait.seconds - 0.0001f;
            if (waitFor is Coroutine other)
                return other.done;
            if (waitFor is AsyncOperation operation)
                return operation.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float startTime;
        internal float duration;

        public bool isDone { get; internal set; }

        /// <summary>As in Unity, a background load reaches 0.9 when the scene is loaded, and 1 once it is the current one.</summary>
        public float progress
        {
            get { return isDone ? 1f : duration <= 0 ? 0.9f : Mathf.Min(0.9f, 0.9f * (Time.realtimeSinceStartup - startTime) / duration); }
        }

        internal bool Loaded
        {
            get { return Time.realtimeSinceStartup - startTime >= duration - 0.0001f; }
        }
    }
}
