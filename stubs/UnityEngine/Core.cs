// Stand-in for the Unity engine (not rebuilt): game objects, components, behaviours and the
// transform, holding only the members that the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Puts a live copy of a game object (or a prefab) in the scene: each component is copied
        /// with its field values, a mesh is its own, and Awake runs at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.localScale = source.transform.localScale;
            // The rotation argument is ignored and child objects are not copied, unlike Unity,
            // which applies the rotation and clones the whole hierarchy.
            copy.transform.localPosition = position;
            List<Component> added = new List<Component>();
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                Engine.CopyFields(component, clone);
                clone.gameObject = copy;
                copy.components.Add(clone);
                added.Add(clone);
            }
            foreach (Component clone in added)
            {
                Engine.Added(clone, false);
            }
            return copy;
        }

        /// <summary>
        /// Lets go of what the object holds for the engine: a texture drops its pixels.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A game object stays in the scene and keeps being called each frame, unlike Unity,
            // where Destroy removes the object or component at the end of the frame.
            obj.Release();
        }

        internal virtual void Release()
        {
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver, DontRequireReceiver
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        /// <summary>
        /// Finds a game object of the scene by name; prefabs are not in the scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.scene.Find(go => go.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a UnityEngine component by its type name, as "AudioSource".
        /// </summary>
        public Component AddComponent(string className)
        {
            return AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + className, true));
        }

        Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component, true);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        public Component GetComponent(string className)
        {
            return components.Find(c => c.GetType().Name == className);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, false, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Send(methodName, true, value, options);
        }

        /// <summary>
        /// Calls the method of that name on every behaviour of this object, the value going to a
        /// one-parameter method.
        /// </summary>
        void Send(string methodName, bool hasValue, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (!(component is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo method = null;
                foreach (MethodInfo candidate in Engine.Methods(component.GetType(), methodName))
                {
                    ParameterInfo[] parameters = candidate.GetParameters();
                    if (parameters.Length == 1 && hasValue && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                    {
                        method = candidate;
                        break;
                    }
                    if (parameters.Length == 0 && method == null)
                    {
                        method = candidate;
                    }
                }
                if (method == null)
                {
                    continue;
                }
                received = true;
                try
                {
                    method.Invoke(component, method.GetParameters().Length == 1 ? new object[] { value } : null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
            internal set { gameObjectField = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Renderer renderer
        {
            get { return gameObject.GetComponent<Renderer>(); }
        }

        public Camera camera
        {
            get { return gameObject.GetComponent<Camera>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string className)
        {
            return gameObject.GetComponent(className);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.Methods(GetType(), methodName).Find(m => m.GetParameters().Length == 0);
            return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }
    }

    /// <summary>
    /// Position is the parent's position plus the local one; scale is not inherited.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Setting this field keeps localPosition, so the world position shifts with the new
        /// parent; Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        Vector3 angles;

        public Vector3 position
        {
            // The parent's scale and rotation leave the child's offset as it is; in Unity,
            // localPosition is scaled and rotated by the parent.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public Vector3 eulerAngles
        {
            get { return angles; }
        }

        public void Rotate(Vector3 eulers)
        {
            // Angles are added axis by axis and wrapped to 0..360, which matches Unity's
            // quaternion Rotate only for turns about a single axis; Unity also lets eulerAngles be
            // set.
            angles = new Vector3(Wrap(angles.x + eulers.x), Wrap(angles.y + eulers.y), Wrap(angles.z + eulers.z));
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }
    }
}
