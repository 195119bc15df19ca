// Stand-in for the Unity engine: transforms, vectors, colours, sprites, animators, sound,
// particles, saved preferences and the achievements service, done plainly. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// position is kept on each transform alone, so moving a parent leaves its children's
        /// position unchanged here, unlike Unity, where a child's world position follows its
        /// parent.
        /// </summary>
        public Vector3 position, localScale = new Vector3(1, 1, 1), eulerAngles;
        /// <summary>
        /// localEulerAngles is the same field as eulerAngles here whatever the parent's rotation;
        /// in Unity the two differ once a parent is rotated.
        /// </summary>
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public bool IsChildOf(Transform other) {
            return this == other || (parent != null && parent.IsChildOf(other));
        }

        /// <summary>
        /// This adds the move along world axes and ignores rotation, while Unity's one-argument
        /// Translate moves along the transform's own axes.
        /// </summary>
        public void Translate(Vector3 move) { position = position + move; }

        internal virtual void CopyFrom(Transform other) {
            position = other.position;
            localScale = other.localScale;
            eulerAngles = other.eulerAngles;
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition, sizeDelta;

        internal override void CopyFrom(Transform other) {
            base.CopyFrom(other);
            anchoredPosition = ((RectTransform)other).anchoredPosition;
            sizeDelta = ((RectTransform)other).sizeDelta;
        }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Texture2D : Object {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object {
        public Texture2D texture;
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }

    public class ParticleSystem : Component {
        public bool isPlaying;
        /// <summary>
        /// Once played, isPlaying stays true here; in Unity it turns false when the system
        /// finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour {
        // Triggers are kept as bools that stay set.
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetTrigger(string name) { parameters[name] = true; }
        internal override Component Clone() { return new Animator(); }
    }

    public class AudioClip : Object {
        public float length = 1f;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        float endsAt = -1f;
        public bool isPlaying { get { return Time.time < endsAt; } }
        public void Play() { endsAt = Time.time + (clip == null ? 0f : clip.length); }
    }

    /// <summary>Saved values; the host opens the file they are kept in, as Unity keeps them between runs.</summary>
    public static class PlayerPrefs {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void Open(string path) {
            file = path;
            values = new Dictionary<string, string>();
            if (path != null && File.Exists(path)) {
                foreach (string line in File.ReadAllLines(path)) {
                    string[] pair = line.Split('\t');
                    values[pair[0]] = pair[1];
                }
            }
        }

        public static void Save() {
            if (file != null) {
                File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(values[key]) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? float.Parse(values[key], System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? values[key] : defaultValue; }
    }

    /// <summary>Stands in for the sign-in and achievements service: it keeps what was reported, and no player is signed in.</summary>
    public static class Social {
        public static Dictionary<string, double> reported = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            reported[achievementID] = progress;
            callback(false);
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = new Color(1, 1, 1);
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Slider : Behaviour { }

    public class Button : Behaviour {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        internal override Component Clone() { return new Button(); }
    }

    public class CanvasScaler : Behaviour {
        public Vector2 referenceResolution;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { listeners.ForEach(l => l()); }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem {
        public static EventSystem current = new EventSystem();
        // Set by the host: whether the finger is over a UI element.
        public bool pointerOverUI;
        public GameObject currentSelectedGameObject;
        public bool IsPointerOverGameObject() { return pointerOverUI; }
    }
}

// Named only in using lines of the game.
namespace UnityEngine.SceneManagement { class SceneManager { } }
namespace UnityEngine.Analytics { class Analytics { } }
namespace UnityEngine.Advertisements { class Advertisement { } }
