// Stand-in for the Unity engine (not rebuilt): the scene, the frame loop that calls the scripts,
// coroutines and trigger events. The host registers scenes and calls Frame once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 1f / 30f;

        internal static List<GameObject> scene = new List<GameObject>();
        internal static int frame;
        internal static double time;
        internal static string pendingLevel;

        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool building;
        static List<MonoBehaviour> awaiting = new List<MonoBehaviour>();
        static List<Coroutine> routines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), List<MethodInfo>> methods = new Dictionary<(Type, string), List<MethodInfo>>();

        /// <summary>
        /// Set by Application.Quit; the host stops after that frame.
        /// </summary>
        public static bool QuitRequested;

        /// <summary>
        /// Every exception a script callback threw, printed to standard error as Unity logs it.
        /// </summary>
        public static List<Exception> Errors = new List<Exception>();

        /// <summary>
        /// The active objects of the current scene, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return scene; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Builds the registered scene in place of the current one, then wakes its behaviours.
        /// </summary>
        public static void LoadScene(string name)
        {
            scene.Clear();
            routines.Clear();
            overlapping.Clear();
            building = true;
            scenes[name]();
            building = false;
            List<MonoBehaviour> woken = awaiting.Where(b => !b.gameObject.prefab).ToList();
            awaiting.Clear();
            foreach (MonoBehaviour behaviour in woken)
            {
                Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Takes an object out of the scene as a prefab: a template for Instantiate that is not
        /// found, called back or touched by physics.
        /// </summary>
        public static void MakePrefab(GameObject template)
        {
            scene.Remove(template);
            template.prefab = true;
        }

        /// <summary>
        /// Runs one frame with the given touches and released keys.
        /// </summary>
        public static void Frame(Touch[] touches, params KeyCode[] keysUp)
        {
            Input.touches = touches;
            Input.keysUp = keysUp;
            frame++;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            RunCoroutines(false);
            // Trigger callbacks run here, after Update and the coroutines waiting a frame, whereas
            // Unity runs its physics step and OnTriggerEnter before Update in each frame.
            Triggers();
            RunCoroutines(true);
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        internal static void Added(Component component, bool deferWhileBuilding)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || component.gameObject.prefab)
            {
                return;
            }
            if (building && deferWhileBuilding)
            {
                awaiting.Add(behaviour);
            }
            else
            {
                Call(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Public fields of scripts and every field of the engine's own components; a mesh is
        /// never shared.
        /// </summary>
        internal static void CopyFields(Component source, Component copy)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied as they stand and private fields of scripts are
                    // skipped even when marked SerializeField; Unity clones the serialized fields,
                    // those private ones included, and points references into the copied object at
                    // the copy.
                    if ((field.IsPublic || type.Namespace == "UnityEngine") && field.FieldType != typeof(Mesh))
                    {
                        field.SetValue(copy, field.GetValue(source));
                    }
                }
            }
        }

        /// <summary>
        /// Methods of that name on a script, of any access.
        /// </summary>
        internal static List<MethodInfo> Methods(Type type, string name)
        {
            List<MethodInfo> found;
            if (!methods.TryGetValue((type, name), out found))
            {
                found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = Methods(behaviour.GetType(), name).Find(m => m.GetParameters().Length == args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
            Errors.Add(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine(owner, routine, name);
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine coroutine in routines.Where(c => c.owner == owner && c.name == name).ToList())
            {
                coroutine.done = true;
                routines.Remove(coroutine);
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield; one that ends resumes the coroutine waiting on it.
        /// </summary>
        static void Step(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                bool more;
                try
                {
                    more = coroutine.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                }
                if (!more)
                {
                    coroutine.done = true;
                    routines.Remove(coroutine);
                    if (coroutine.waiter != null)
                    {
                        Step(coroutine.waiter);
                    }
                    return;
                }
                coroutine.wait = coroutine.routine.Current;
                coroutine.waitFrame = frame;
                WaitForSeconds seconds = coroutine.wait as WaitForSeconds;
                if (seconds != null)
                {
                    coroutine.waitUntil = time + seconds.seconds;
                }
                Coroutine inner = coroutine.wait as Coroutine;
                if (inner == null)
                {
                    return;
                }
                if (!inner.done)
                {
                    inner.waiter = coroutine;
                    return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in routines.ToArray())
            {
                object wait = coroutine.wait;
                bool ready;
                if (endOfFrame || wait is WaitForEndOfFrame)
                {
                    ready = endOfFrame && wait is WaitForEndOfFrame;
                }
                else if (wait is WaitForSeconds)
                {
                    ready = time >= coroutine.waitUntil - 1e-6;
                }
                else
                {
                    ready = !(wait is Coroutine) && frame > coroutine.waitFrame;
                }
                if (ready && !coroutine.done)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>
        /// Each pair with a trigger whose boxes begin to overlap this frame gets OnTriggerEnter on
        /// both objects.
        /// </summary>
        static void Triggers()
        {
            List<Collider> colliders = scene.SelectMany(go => go.components.OfType<Collider>()).ToList();
            List<Bounds> bounds = colliders.Select(c => c.bounds).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Two colliders pair up when either is a trigger and their world bounds meet;
                    // Unity also needs a Rigidbody on one of them, and it sends OnTriggerStay and
                    // OnTriggerExit too, which are never called here.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && bounds[i].Intersects(bounds[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                        if (!overlapping.Contains((colliders[i], colliders[j])))
                        {
                            entered.Add((colliders[i], colliders[j]));
                        }
                    }
                }
            }
            overlapping = now;
            foreach ((Collider a, Collider b) in entered)
            {
                foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(behaviour, "OnTriggerEnter", b);
                }
                foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(behaviour, "OnTriggerEnter", a);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal object wait;
        internal int waitFrame;
        internal double waitUntil;
        internal Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
