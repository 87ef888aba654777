// Stand-in for the Unity engine's core (UnityEngine): objects, components, the hierarchy, the
// MonoBehaviour life cycle, coroutines and the frame step that the host program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && this.destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Prefabs come from Resources.Load; each copy is built afresh by the host's factory.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Unity copies the original as it stands, but here each copy is rebuilt by the
            // factory, so changes made to the original at runtime do not carry over.
            GameObject copy = Host.Build(original.factory);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Host.delayedDestroys.Add((obj, Time.time + t));
            }
            else if (obj is GameObject go)
            {
                // With no delay the object is torn down at once here, whereas Unity destroys it
                // only after the current frame's update loop.
                go.DestroyNow();
            }
            else if (obj is Component c && !c.destroyed)
            {
                c.gameObject.components.Remove(c);
                Host.Remove(c);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> factory;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            this.transform = (Transform)this.AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            all.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
            {
                this.AddComponent(t);
            }
        }

        /// <summary>
        /// A prefab as Resources.Load gives it: outside the scene, copied by Instantiate.
        /// </summary>
        internal GameObject(string name, Func<GameObject> factory)
        {
            this.name = name;
            this.factory = factory;
            this.transform = new Transform { gameObject = this };
        }

        /// <summary>
        /// Only an exact name matches here, while Unity also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        public Component AddComponent(Type type)
        {
            // RequireComponent is ignored, so only the requested type is added, whereas Unity also
            // adds the components it requires.
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            this.components.Add(c);
            if (c is Behaviour b && this.activeInHierarchy && Host.building == 0)
            {
                Host.Wake(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));
        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => this.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !this.activeInHierarchy)
            {
                return new T[0];
            }
            return this.components.OfType<T>().Concat(this.transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = this.activeInHierarchy;
            this.activeSelf = value;
            if (was != this.activeInHierarchy)
            {
                Host.ChangeActive(this, !was);
            }
        }

        /// <summary>
        /// Calls the named method, with the argument if it takes one, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in this.components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A method missing from every script is skipped silently here, while Unity's
                // default RequireReceiver option logs an error when no script has it.
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { value == null ? ps[0].DefaultValue : Convert.ChangeType(value, ps[0].ParameterType) };
                Host.Invoke(m, c, args);
            }
        }

        internal void DestroyNow()
        {
            if (this.destroyed)
            {
                return;
            }
            foreach (Transform child in this.transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            if (this.activeInHierarchy)
            {
                Host.ChangeActive(this, false);
            }
            this.activeSelf = false;
            foreach (Component c in this.components)
            {
                Host.Remove(c);
            }
            this.transform.SetParent(null);
            this.destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;
        public override string name { get => this.gameObject.name; set => this.gameObject.name = value; }

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => this.gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => this.gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    /// <summary>
    /// Position, rotation and scale against the parent; rotation is kept but not composed.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => this.parentT;
        public int childCount => this.children.Count;
        public Transform GetChild(int index) => this.children[index];
        public Vector3 lossyScale => this.parentT == null ? this.localScale : Vector3.Scale(this.parentT.lossyScale, this.localScale);

        public Vector3 position
        {
            get => this.parentT == null ? this.localPosition : this.parentT.position + Vector3.Scale(this.parentT.lossyScale, this.localPosition);
            set => this.localPosition = this.parentT == null ? value : Divide(value - this.parentT.position, this.parentT.lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = this.position;
            bool was = this.gameObject.activeInHierarchy;
            this.parentT?.children.Remove(this);
            this.parentT = newParent;
            newParent?.children.Add(this);
            // Only the world position is kept; Unity's SetParent with worldPositionStays also
            // adjusts local scale and rotation to keep them in world space.
            if (worldPositionStays)
            {
                this.position = world;
            }
            if (was != this.gameObject.activeInHierarchy)
            {
                Host.ChangeActive(this.gameObject, !was);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class Behaviour : Component
    {
        internal bool awoken, started, enabledFlag = true;

        public bool isActiveAndEnabled => this.enabledFlag && this.gameObject.activeInHierarchy;

        public bool enabled
        {
            get => this.enabledFlag;
            set
            {
                if (this.enabledFlag == value)
                {
                    return;
                }
                this.enabledFlag = value;
                if (this.awoken && this.gameObject.activeInHierarchy)
                {
                    Host.Call(this, value ? "OnEnable" : "OnDisable");
                    // Disabling a script drops its coroutines here; in Unity they keep running,
                    // and only deactivating or destroying the object stops them.
                    if (!value)
                    {
                        (this as MonoBehaviour)?.StopAllCoroutines();
                    }
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float waitUntil;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield at once, then on each frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object and logs an error, but this
            // stub starts it regardless.
            Coroutine co = new Coroutine { routine = routine };
            this.coroutines.Add(co);
            Host.Advance(this, co);
            return co;
        }

        public void StopAllCoroutines()
        {
            this.coroutines.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The engine's side of the host program: it builds scenes and prefabs and steps the frames.
    /// </summary>
    public static class Host
    {
        internal static int building;
        internal static List<(Object obj, float time)> delayedDestroys = new List<(Object, float)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Objects made by the factory wake (Awake, OnEnable) only once all of them exist, as a
        /// scene's or a prefab's objects do.
        /// </summary>
        public static GameObject Build(Func<GameObject> factory)
        {
            building++;
            GameObject result;
            try
            {
                result = factory();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (Behaviour b in GameObject.all.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>().ToArray()))
                {
                    if (!b.awoken && b.gameObject.activeInHierarchy)
                    {
                        Wake(b);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// One frame: a pending scene load, Start, Update, coroutines, LateUpdate, then timed
        /// destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            SceneManager.LoadPending();
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in Live().Where(b => b.started))
            {
                if (b.isActiveAndEnabled)
                {
                    Call(b, "Update");
                }
            }
            foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
            {
                foreach (Coroutine co in m.coroutines.ToArray())
                {
                    Advance(m, co);
                }
            }
            foreach (Behaviour b in Live().Where(b => b.started))
            {
                if (b.isActiveAndEnabled)
                {
                    Call(b, "LateUpdate");
                }
            }
            foreach ((Object obj, float time) d in delayedDestroys.Where(d => d.time <= Time.time).ToArray())
            {
                delayedDestroys.Remove(d);
                Object.Destroy(d.obj);
            }
            Input.EndFrame();
        }

        static Behaviour[] Live()
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).Where(b => b.enabled && b.awoken).ToArray();
        }

        internal static void Advance(MonoBehaviour owner, Coroutine co)
        {
            object current = co.routine.Current;
            // Only a pending AsyncOperation or an unexpired WaitForSeconds holds the routine back
            // here. Any other yielded value, including a nested Coroutine, resumes it on the next
            // frame, whereas Unity waits for a nested coroutine to finish.
            if (current is AsyncOperation op && !op.isDone || current is WaitForSeconds && Time.time < co.waitUntil)
            {
                return;
            }
            if (!co.routine.MoveNext())
            {
                owner.coroutines.Remove(co);
            }
            else if (co.routine.Current is WaitForSeconds w)
            {
                co.waitUntil = Time.time + w.seconds;
            }
        }

        internal static void Wake(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void ChangeActive(GameObject go, bool active)
        {
            if (building > 0)
            {
                return;
            }
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (active && !b.awoken)
                {
                    Wake(b);
                }
                else if (b.awoken && b.enabled)
                {
                    Call(b, active ? "OnEnable" : "OnDisable");
                    if (!active)
                    {
                        (b as MonoBehaviour)?.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ChangeActive(child.gameObject, active);
                }
            }
        }

        internal static void Remove(Component c)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, "OnDisable");
                }
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Calls a life-cycle method by name, as Unity does, whatever its access.
        /// </summary>
        internal static void Call(Behaviour b, string method)
        {
            (Type, string) key = (b.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m != null && !b.destroyed)
            {
                Invoke(m, b, null);
            }
        }

        internal static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing lets an exception from one script end the whole Step, while Unity
                // logs such exceptions and carries on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
