// A stand-in for the Unity engine, written for this game: only the types and members that its
// scripts and the example call, doing the engine's work plainly. Nothing is rendered or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    /// <summary>
    /// Only this conversion treats a destroyed object as missing; Object defines no ==, so a
    /// destroyed object still differs from null, unlike Unity, where it compares equal to null.
    /// </summary>
    public static implicit operator bool(Object o) => o != null && !o.destroyed && (o is not Component c || c.gameObject);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Copies only the original's own components, field by field, so reference fields such as
        // lists are shared with the original. Unity also copies child objects and gives each copy
        // its own serialized values.
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        foreach (var c in original.components.Where(c => c is not Transform))
        {
            copy.Add((Component)c.MemberwiseClone());
        }
        copy.transform.position = position;
        copy.transform.localRotation = rotation;
        return copy;
    }

    public static void Destroy(Object o)
    {
        // Takes effect at once, where Unity destroys at the end of the frame. A destroyed
        // component stays in its object's list and is only skipped where the bool conversion is
        // checked.
        o.destroyed = true;
        GameObject.all.Remove(o as GameObject);
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component =>
        GameObject.all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();

    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        all.Add(this);
        transform = AddComponent<Transform>();
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));
    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        if (c is MonoBehaviour b)
        {
            (b.routines, b.started) = (new List<MonoBehaviour.Routine>(), false);
            // Awake runs as soon as the component is added, even on an inactive object; Unity
            // waits until the object becomes active.
            b.Send("Awake");
        }
        return c;
    }

    internal void Send(string message, params object[] args)
    {
        foreach (var b in GetComponents<MonoBehaviour>().Where(b => b.enabled))
        {
            b.Send(message, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public override string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

/// <summary>
/// Unity's messages are the scripts' own methods, found by name. A coroutine runs to its first
/// yield at once, then one step a frame once its wait is over.
/// </summary>
public class MonoBehaviour : Behaviour
{
    internal class Routine
    {
        public IEnumerator steps;
        public float wait;
    }

    internal bool started;
    internal List<Routine> routines;

    public void StartCoroutine(IEnumerator routine) => Step(new Routine { steps = routine });
    public void StopAllCoroutines() => routines.Clear();

    void Step(Routine r)
    {
        routines.Remove(r);
        if (r.steps.MoveNext())
        {
            r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add(r);
        }
    }

    internal void Tick()
    {
        foreach (var r in routines.ToArray())
        {
            // A plain yield sets a wait of 0, so a coroutine started during Start or Update
            // resumes in the same frame's Tick; in Unity, it resumes on the next frame.
            if (routines.Contains(r) && (r.wait -= Time.deltaTime) <= 0)
            {
                Step(r);
            }
        }
    }

    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForFixedUpdate
{
}

/// <summary>
/// The host's side of the stand-in: one frame of Start, Update, coroutines, physics and OnGUI.
/// </summary>
public static class Engine
{
    public static void Frame()
    {
        foreach (var b in Behaviours().Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        foreach (var b in Behaviours().Where(b => b.started))
        {
            b.Send("Update");
        }
        foreach (var b in Behaviours())
        {
            b.Tick();
        }
        foreach (var r in Object.FindObjectsOfType<Rigidbody>())
        {
            Physics.Move(r.transform, r.GetComponent<Collider>(), r.velocity * Time.deltaTime);
        }
        GUI.labels.Clear();
        foreach (var b in Behaviours())
        {
            b.Send("OnGUI");
        }
        Input.keysDown.Clear();
        Input.leftButtonDown = false;
    }

    /// <summary>Takes an object out of the scene, to be kept as a prefab.</summary>
    public static GameObject Prefab(GameObject g)
    {
        GameObject.all.Remove(g);
        return g;
    }

    static IEnumerable<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b && b.enabled);
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent { get; private set; }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 right => rotation * Vector3.right;
    public Vector3 forward => rotation * Vector3.forward;

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    /// <summary>Keeps the world position and rotation.</summary>
    public void SetParent(Transform p)
    {
        var (worldPosition, worldRotation) = (position, rotation);
        parent = p;
        position = worldPosition;
        // A null parent throws here on p.rotation, unlike Unity, where SetParent(null) detaches
        // the object.
        localRotation = Quaternion.Inverse(p.rotation) * worldRotation;
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => default;
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 forward => new(0, 0, 1);

    public float this[int i]
    {
        get => i == 0 ? x : i == 1 ? y : z;
        set
        {
            if (i == 0) x = value;
            else if (i == 1) y = value;
            else z = value;
        }
    }

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);

    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

/// <summary>
/// Unity's axes: a yaw about Y turns forward +Z toward right +X, and a positive pitch about X
/// looks down. Euler angles apply Z, then X, then Y.
/// </summary>
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion Euler(float x, float y, float z) => Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);

    static Quaternion Axis(Vector3 axis, float degrees)
    {
        float half = degrees * Mathf.Deg2Rad / 2;
        var v = axis * MathF.Sin(half);
        return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
    }

    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }

    /// <summary>Angles from 0 to 360. Looking straight up or down puts the whole turn in Z.</summary>
    public Vector3 eulerAngles
    {
        get
        {
            float sinX = 2 * (w * x - y * z);
            var e = MathF.Abs(sinX) > 0.9995f
                ? new Vector3(MathF.Sign(sinX) * 90, 0, MathF.Atan2(2 * (w * z - x * y), 1 - 2 * (y * y + z * z)) * Mathf.Rad2Deg)
                : new Vector3(MathF.Asin(sinX) * Mathf.Rad2Deg,
                    MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg,
                    MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg);
            for (int i = 0; i < 3; i++)
            {
                e[i] = (e[i] + 360) % 360;
            }
            return e;
        }
    }
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Log10(float f) => MathF.Log10(f);
    public static int RoundToInt(float f) => (int)MathF.Round(f);
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Time
{
    /// <summary>
    /// Every frame lasts a fixed 0.02 seconds, where Unity's deltaTime varies from frame to frame.
    /// </summary>
    public const float deltaTime = 0.02f, unscaledDeltaTime = deltaTime, fixedDeltaTime = deltaTime;
}

public enum KeyCode { Escape, KeypadPlus, KeypadMinus }

/// <summary>Set by the host each frame; keys and the button are down for one frame.</summary>
public static class Input
{
    public static readonly HashSet<KeyCode> keysDown = new();
    public static readonly Dictionary<string, float> axes = new();
    public static bool leftButtonDown;

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetMouseButtonDown(int button) => button == 0 && leftButtonDown;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public static class Screen
{
    public static int width = 1920, height = 1080;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    /// <summary>Nothing is drawn.</summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }
}

/// <summary>Keeps the text of the labels drawn in the last frame.</summary>
public static class GUI
{
    public static readonly List<string> labels = new();

    public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
}

public class GUIStyle
{
    public TextAnchor alignment;
    public int fontSize;
    public GUIStyleState normal = new();
}

public class GUIStyleState
{
    public Color textColor;
}

public enum TextAnchor { UpperLeft }

public struct Rect
{
    public Rect(float x, float y, float width, float height)
    {
    }
}

public struct Color
{
    public Color(float r, float g, float b, float a)
    {
    }

    public static Color red => new(1, 0, 0, 1);
}

public static class QualitySettings
{
    static int level;

    public static void SetQualityLevel(int index) => level = index;
    public static int GetQualityLevel() => level;
}

/// <summary>Kept in memory for the run.</summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();

    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public class CanvasGroup : Component
{
    public float alpha = 1;
    public bool interactable = true;
}

public class ScriptableObject : Object
{
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
}

public class SerializeField : Attribute
{
}

public struct Resolution
{
}
