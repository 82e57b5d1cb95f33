// Stand-in for the Unity engine, a host these machines lack: only the members that src/ and example/
// call. It draws nothing, plays no sound out loud, and its physics is raycasts against boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new Vector2(0, 0);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude == 0 ? this : this * (1 / magnitude);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    // Eases off as it nears the target, never faster than maxSpeed nor past the target.
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
        Vector3 toTarget = target - current;
        float speed = Math.Min(toTarget.magnitude / smoothTime, maxSpeed);
        currentVelocity = toTarget.normalized * speed;
        return current + toTarget.normalized * Math.Min(speed * deltaTime, toTarget.magnitude);
    }
}

public static class Mathf {
    public const float Deg2Rad = (float)(Math.PI / 180);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Sin(float f) => (float)Math.Sin(f);
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Time {
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
}

public enum KeyCode {
    Return,
    Escape
}

public static class Input {
    internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

    public static void Press(KeyCode key) => pressed.Add(key);
}

public struct LayerMask {
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public class SerializeField : Attribute { }

public class Object {
    // Takes a component off its GameObject, so the engine calls it no more.
    public static void Destroy(Object obj) {
        // Only a component can be destroyed here, and it goes at once. Unity also accepts
        // GameObjects and delays destruction until the current frame's update loop ends.
        Component component = (Component)obj;
        component.gameObject.components.Remove(component);
    }
}

public class GameObject : Object {
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject() {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    /// <summary>
    /// The new script waits for the next Frame to get Awake, whereas Unity calls Awake inside
    /// AddComponent on an active object.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>() {
        for (Transform t = transform; t != null; t = t.parent) {
            T found = t.GetComponent<T>();
            if (found != null) {
                return found;
            }
        }
        return default;
    }
}

public class Transform : Component {
    private Vector3 place;
    private readonly List<Transform> children = new List<Transform>();
    // A child does not turn with its parent.
    public Vector3 eulerAngles;
    public Transform parent { get; private set; }
    public int childCount => children.Count;

    // Children keep their place beside this transform when it moves.
    public Vector3 position {
        get => place;
        set {
            foreach (Transform child in children) {
                child.position += value - place;
            }
            place = value;
        }
    }

    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Unity removes the transform from its old parent and accepts null. Here the old parent keeps
    /// it in its list, and null throws.
    /// </summary>
    public void SetParent(Transform newParent) {
        parent = newParent;
        newParent.children.Add(this);
    }

    // No rotation or scale here.
    public Vector3 InverseTransformPoint(Vector3 point) => point - place;
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool awake;
}

public class Renderer : Component {
    public bool enabled = true;
}

public class SpriteRenderer : Renderer { }

public class Camera : Behaviour { }

public class Rigidbody2D : Component {
    public Vector2 velocity;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour {
    public float pitch = 1;
    public readonly List<AudioClip> played = new List<AudioClip>();

    public void PlayOneShot(AudioClip clip) => played.Add(clip);
}

public class ParticleSystem : Component {
    public int plays;

    public void Play() => plays++;
}

public class Mesh : Object {
    public Vector3[] vertices;
    public int[] triangles;

    public void Clear() {
        vertices = new Vector3[0];
        triangles = new int[0];
    }

    // Nothing is lit here.
    public void RecalculateNormals() { }
}

public class MeshFilter : Component {
    public Mesh mesh = new Mesh();
}

// A box of this size, centred on its object's position.
public class Collider2D : Behaviour {
    public Vector2 size = new Vector2(1, 1);
}

public struct RaycastHit2D {
    public Collider2D collider;
    public float distance;
}

public static class Physics2D {
    // The nearest box on a layer in layerMask met within distance; collider null where none is.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
        Vector3 dir = ((Vector3)direction).normalized;
        RaycastHit2D nearest = new RaycastHit2D { distance = distance };
        foreach (Collider2D box in Engine.All<Collider2D>()) {
            Vector3 centre = box.transform.position;
            float near = 0, far = nearest.distance;
            if ((layerMask & 1 << box.gameObject.layer) != 0
                && Slab(origin.x, dir.x, centre.x, box.size.x / 2, ref near, ref far)
                && Slab(origin.y, dir.y, centre.y, box.size.y / 2, ref near, ref far)) {
                nearest = new RaycastHit2D { collider = box, distance = near };
            }
        }
        return nearest;
    }

    private static bool Slab(float origin, float dir, float centre, float half, ref float near, ref float far) {
        if (dir == 0) {
            return Math.Abs(origin - centre) <= half;
        }
        float a = (centre - half - origin) / dir, b = (centre + half - origin) / dir;
        near = Math.Max(near, Math.Min(a, b));
        far = Math.Min(far, Math.Max(a, b));
        return near <= far;
    }
}

// The engine's part: the scene's objects and the frame.
public static class Engine {
    internal static readonly List<GameObject> objects = new List<GameObject>();

    internal static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

    public static void NewScene() {
        objects.Clear();
        Time.timeScale = 1;
    }

    // Keys pressed for this frame are released after it.
    public static void Frame() {
        List<MonoBehaviour> waking = All<MonoBehaviour>().Where(s => !s.awake).ToList();
        waking.ForEach(s => s.awake = true);
        Call(waking, "Awake");
        Call(waking, "Start");
        if (Time.timeScale != 0) {
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // depending on elapsed time.
            Call(All<MonoBehaviour>(), "FixedUpdate");
        }
        Call(All<MonoBehaviour>(), "Update");
        Call(All<MonoBehaviour>(), "LateUpdate");
        Input.pressed.Clear();
    }

    // By name, as the scripts' methods are private, and only while the script is on its object.
    private static void Call(List<MonoBehaviour> scripts, string name) {
        foreach (MonoBehaviour script in scripts) {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // enabled is not checked, so a disabled script still gets Start and the updates, which
            // Unity skips.
            if (method != null && script.gameObject.components.Contains(script)) {
                method.Invoke(script, null);
            }
        }
    }
}
