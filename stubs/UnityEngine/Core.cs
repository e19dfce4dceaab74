// Stand-in for the Unity engine's object tree and frame loop: objects, components, transforms and
// the calls of Awake, Start and Update, as the game's code uses them. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        // Clones a whole hierarchy with its components into the scene, then runs their Awake.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object {
            // Only a GameObject can be cloned here; a component passed in throws, whereas Unity
            // clones it with its object and returns the copy's component.
            GameObject copy = (original as GameObject).Copy(parent);
            copy.name += "(Clone)";
            copy.Enter();
            return copy as T;
        }

        /// <summary>
        /// The object counts as gone at once and, for a GameObject, leaves its parent at once,
        /// unlike Unity, which destroys it after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.transform.SetParentRaw(null);
                go.Kill();
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        // False for a prefab asset: its behaviours run only in clones.
        internal bool inScene = true;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            // Every object gets a RectTransform here, whereas a new GameObject in Unity gets a
            // plain Transform.
            transform = Attach(new RectTransform());
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: no OnEnable, OnDisable or first Awake runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        internal T Attach<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            if (inScene && component is MonoBehaviour behaviour) Engine.Add(behaviour);
            return component;
        }

        internal GameObject Copy(Transform parent) {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.inScene = false;
            copy.components = components.ConvertAll(c => c.CopyTo(copy));
            copy.transform = (Transform)copy.components[0];
            copy.transform.SetParentRaw(parent);
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Enter() {
            inScene = true;
            foreach (Component c in components) if (c is MonoBehaviour behaviour) Engine.Add(behaviour);
            foreach (Transform child in transform.children) child.gameObject.Enter();
        }

        internal void Kill() {
            destroyed = true;
            foreach (Component c in components) {
                c.destroyed = true;
                Engine.behaviours.Remove(c as MonoBehaviour);
            }
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner) {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.OnCopy();
            return copy;
        }

        internal virtual void OnCopy() { }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        internal override void OnCopy() => started = false;

        internal void Send(string message) {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        // Rotation and scale are left out of world positions.
        internal Vector3 position => parent is null ? localPosition : parent.position + localPosition;

        public Transform GetChild(int index) => children[index];

        // Follows the path by names, through inactive children too.
        public Transform Find(string path) {
            Transform found = this;
            foreach (string part in path.Split('/')) {
                found = found.children.Find(c => c.name == part);
                if (found is null) return null;
            }
            return found;
        }

        // Keeps the world position, as Unity's SetParent does.
        public void SetParent(Transform newParent) {
            Vector3 world = position;
            SetParentRaw(newParent);
            localPosition = newParent is null ? world : world - newParent.position;
        }

        internal void SetParentRaw(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        // Components of the active objects at and below this one.
        public T[] GetComponentsInChildren<T>() where T : Component {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component {
            if (!gameObject.activeInHierarchy) return;
            foreach (Component c in gameObject.components) if (c is T t) found.Add(t);
            foreach (Transform child in children) child.Collect(found);
        }

        internal override void OnCopy() {
            children = new List<Transform>();
            parent = null;
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        /// <summary>
        /// Here this is just the local position's x and y, whereas in Unity it is measured from the
        /// anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    // The frame loop that the Unity player runs; the host calls Frame once a frame.
    public static class Engine {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static void Add(MonoBehaviour behaviour) {
            behaviours.Add(behaviour);
            // Awake runs as soon as the behaviour is added, even on an inactive object, unlike
            // Unity, which waits until the object is first active.
            behaviour.Send("Awake");
        }

        public static void Frame(float seconds) {
            Time.deltaTime = seconds;
            List<MonoBehaviour> live = behaviours.FindAll(b => b.enabled && b.gameObject.activeInHierarchy);
            foreach (MonoBehaviour b in live) {
                if (b.started || b.destroyed) continue;
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in live) if (!b.destroyed && b.enabled) b.Send("Update");
            DG.Tweening.DOTween.Step(seconds);
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        /// <summary>
        /// t is not clamped here, unlike Unity's Vector3.Lerp, which keeps it between 0 and 1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);

        /// <summary>
        /// Unclamped too, unlike Unity's Color.Lerp.
        /// </summary>
        public static Color Lerp(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }
}
