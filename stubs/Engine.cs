// Stand-in for the Unity engine's scene and player loop: objects, components, Awake/Start,
// coroutines, InvokeRepeating and one frame at a time. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.gameObjects.Where(g => g.activeSelf).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        // There is one scene here and it is never unloaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.Add(typeof(Transform)) as Transform;
            Engine.gameObjects.Add(this);
        }

        /// <summary>
        /// Only this object's own flag changes, the engine checks each object's flag on its own,
        /// and coroutines keep running; in Unity, deactivating an object stops its coroutines and
        /// also makes its children inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            this.activeSelf = value;
            foreach (MonoBehaviour behaviour in this.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Awake(behaviour);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.Add(typeof(T));
        }

        public T GetComponent<T>()
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        private Component Add(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!this.components.Any(c => required.type.IsInstanceOfType(c)))
                {
                    this.Add(required.type);
                }
            }

            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform replacement && this.transform != null)
            {
                // A RectTransform takes the place of the plain Transform, before any parenting.
                this.components.Remove(this.transform);
                this.transform = replacement;
            }
            this.components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Awake(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;

        public override string name
        {
            get => this.gameObject.name;
            set => this.gameObject.name = value;
        }

        public string tag
        {
            get => this.gameObject.tag;
            set => this.gameObject.tag = value;
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing here, whereas Unity's StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            this.StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine running = new Engine.Routine { enumerator = routine };
            if (Engine.Step(running))
            {
                Engine.routines.Add(running);
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { target = this, method = methodName, next = Engine.time + time, rate = repeatRate });
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public static class Engine
    {
        internal class Routine
        {
            public IEnumerator enumerator;
            public float resumeAt;
        }

        internal class Invoke
        {
            public MonoBehaviour target;
            public string method;
            public float next, rate;
        }

        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Invoke> invokes = new List<Invoke>();
        internal static float time;

        /// <summary>
        /// Runs one frame: Start of new behaviours, due InvokeRepeating calls, then the coroutines
        /// whose wait is over.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            List<Routine> waiting = routines.ToList();
            time += deltaTime;
            Time.deltaTime = deltaTime;

            foreach (MonoBehaviour behaviour in gameObjects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            foreach (Invoke invoke in invokes.Where(i => i.next <= time).ToList())
            {
                invoke.next += invoke.rate;
                Call(invoke.target, invoke.method);
            }

            foreach (Routine routine in waiting)
            {
                object current = routine.enumerator.Current;
                // Any yield other than WWW or WaitForSeconds, WaitForEndOfFrame included, resumes
                // at the next RunFrame; in Unity, WaitForEndOfFrame resumes at the end of the
                // current frame.
                bool ready = current is WWW www ? www.isDone : current is WaitForSeconds ? time >= routine.resumeAt : true;
                if (ready && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        /// <summary>
        /// Ends the scene: every object so far compares equal to null, and nothing runs any more.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            gameObjects.Clear();
            routines.Clear();
            invokes.Clear();
            time = 0;
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.gameObject.activeSelf && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static object Call(MonoBehaviour target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(target, null);
        }

        // Like Unity, a coroutine that throws is logged and stopped.
        internal static bool Step(Routine routine)
        {
            try
            {
                if (!routine.enumerator.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            if (routine.enumerator.Current is WaitForSeconds wait)
            {
                routine.resumeAt = time + wait.seconds;
            }
            return true;
        }
    }
}
