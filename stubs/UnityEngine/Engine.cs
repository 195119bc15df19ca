// Stand-in for the Unity engine: only what the game calls, done plainly, plus the small host side
// (Engine) that Unity's player loop would be. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        public static T Instantiate<T>(T original) where T : Object {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.CloneTree(null);
            if (original is GameObject) {
                return copy as T;
            }
            return copy.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj) {
            Engine.destroyQueue.Add(obj as GameObject ?? (obj as Component).gameObject);
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public Component GetComponent(Type type) {
            if (type.IsInstanceOfType(transform)) {
                return transform;
            }
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) {
                Engine.behaviours.Add(behaviour);
                // Awake runs as soon as a component is added, even on an inactive object; Unity
                // waits until the object is first active.
                Engine.Call(behaviour, "Awake");
            }
        }

        internal GameObject CloneTree(Transform parent) {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.CopyFrom(transform);
            if (parent != null) {
                copy.transform.SetParent(parent);
            }
            foreach (Transform child in transform) {
                child.gameObject.CloneTree(copy.transform);
            }
            foreach (Component component in components) {
                copy.Attach(component.Clone());
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        /// <summary>
        /// A shallow copy: references to objects inside the copied hierarchy still point at the
        /// originals, where Unity's Instantiate points them at the copies.
        /// </summary>
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class Coroutine {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine coroutine = StartCoroutine((IEnumerator)method.Invoke(this, new[] { value }));
            coroutine.methodName = methodName;
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName) {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine coroutine = StartCoroutine((IEnumerator)method.Invoke(this, null));
            coroutine.methodName = methodName;
            return coroutine;
        }

        public void StopCoroutine(string methodName) {
            foreach (Coroutine coroutine in Engine.coroutines) {
                if (coroutine.owner == this && coroutine.methodName == methodName) {
                    coroutine.done = true;
                }
            }
        }
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time {
        public static float deltaTime, unscaledDeltaTime, time, timeScale = 1f;
    }

    public enum KeyCode { Escape }

    public static class Input {
        // Set by the host for the coming frame.
        public static bool fingerHeld, fingerPressed, backPressed;
        /// <summary>
        /// The key and button arguments are ignored here; Unity checks the one asked for.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return backPressed; }
        public static bool GetMouseButtonDown(int button) { return fingerPressed; }
        public static bool GetMouseButton(int button) { return fingerHeld || fingerPressed; }
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
        // Both ends included.
        public static float Range(float min, float max) { return min + random.Next(16777217) / 16777216f * (max - min); }
    }

    /// <summary>
    /// The host side: what Unity's player loop does. Add components to GameObjects, then run
    /// frames of a given length.
    /// </summary>
    public static class Engine {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();

        public static void Reset() {
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Time.time = 0;
            Time.timeScale = 1f;
            Input.fingerHeld = Input.fingerPressed = Input.backPressed = false;
            EventSystems.EventSystem.current.pointerOverUI = false;
            PlayerPrefs.Open(null);
        }

        internal static void Call(MonoBehaviour behaviour, string method) {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                info?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                // An exception thrown by Awake, Start or Update leaves the frame at once here;
                // Unity logs it and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public static void RunFrame(float seconds) {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviours.Contains(behaviour)) {
                    if (!behaviour.started) {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
            Resume(false);
            foreach (GameObject gone in destroyQueue.ToArray()) {
                gone.transform.SetParent(null);
                // Destroyed objects only lose their scripts and coroutines here: OnDestroy is not
                // called and they do not compare equal to null, as they would in Unity.
                behaviours.RemoveAll(b => b.transform.IsChildOf(gone.transform));
                coroutines.RemoveAll(c => c.owner.transform.IsChildOf(gone.transform));
            }
            destroyQueue.Clear();
            Resume(true);
            Input.fingerPressed = false;
            Input.backPressed = false;
        }

        static void Resume(bool endOfFrame) {
            foreach (Coroutine coroutine in coroutines.ToArray()) {
                if (coroutine.done || (coroutine.waitingFor is WaitForEndOfFrame) != endOfFrame) {
                    continue;
                }
                if (coroutine.waitingFor is WaitForSeconds && Time.time < coroutine.resumeAt) {
                    continue;
                }
                Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Step(Coroutine coroutine) {
            while (coroutine.stack.Count > 0 && !coroutine.done) {
                IEnumerator top = coroutine.stack.Peek();
                if (!top.MoveNext()) {
                    coroutine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested) {
                    coroutine.stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine is not waited on: it is stepped again at the next Resume
                // like any other value, while Unity waits until that coroutine finishes.
                coroutine.waitingFor = top.Current;
                if (top.Current is WaitForSeconds wait) {
                    coroutine.resumeAt = Time.time + wait.seconds;
                }
                return;
            }
            coroutine.done = true;
        }
    }
}
