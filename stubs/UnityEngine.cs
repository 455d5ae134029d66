// A plain stand-in for the Unity engine, which is not rebuilt and does not run here: the members that
// src/ and the example call, each doing its plain work, and the host's frame loop (Engine.Frame).
// Nothing is drawn or animated; physics is axis-aligned boxes only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => a + b * -1;
    public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
}

// Euler angles, only recorded.
public struct Vector3
{
    public float x, y, z;
}

public struct Color
{
    public float r, g, b;
    public Color(float r, float g, float b) => (this.r, this.g, this.b) = (r, g, b);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Random
{
    static System.Random random = new();
    /// <summary>
    /// NextDouble stays below 1, so max itself never comes back here. Unity's float Range can
    /// return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

// Set by the host for each frame.
public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static HashSet<string> buttonsDown = new();
    /// <summary>
    /// An axis that has not been set reads 0, and a set value is returned unsmoothed. Unity smooths
    /// keyboard axes and raises an error for an axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public static class LayerMask
{
    static string[] layers = { "Default", "Ground", "Player" };
    public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
}

public class Transform
{
    public GameObject gameObject;
    public Vector2 localPosition, localScale = new Vector2(1, 1);
    public Vector3 rotation;
    public List<Transform> children = new();
    public Transform parent { get; private set; }
    /// <summary>
    /// Only localPosition is kept, so the world position follows the new parent, and the old parent
    /// keeps this child in its list. Unity's SetParent keeps the world position by default and
    /// detaches the child from its old parent.
    /// </summary>
    public void SetParent(Transform newParent) => (parent = newParent).children.Add(this);
    Vector2 origin => parent?.position ?? new Vector2(0, 0);
    Vector2 parentScale => parent?.lossyScale ?? new Vector2(1, 1);
    public Vector2 lossyScale => Vector2.Scale(parentScale, localScale);
    // World space: a child follows its parent's position and mirrored scale.
    public Vector2 position
    {
        get => origin + Vector2.Scale(parentScale, localPosition);
        set => localPosition = Vector2.Scale(value - origin, new Vector2(1 / parentScale.x, 1 / parentScale.y));
    }
    public Transform GetChild(int index) => children[index];
    public void Rotate(float x, float y, float z) => rotation = new Vector3 { x = rotation.x + x, y = rotation.y + y, z = rotation.z + z };
}

public class GameObject
{
    /// <summary>
    /// Any string is accepted as a tag here, unlike Unity, which throws for a tag the project does
    /// not define.
    /// </summary>
    public string tag = "Untagged";
    public int layer;
    public Transform transform = new Transform();
    public List<Component> components = new();
    public bool activeSelf { get; private set; } = true;
    internal bool destroyed;

    // A new object joins the scene; a prefab is one that the host takes out of Engine.objects.
    public GameObject()
    {
        transform.gameObject = this;
        Engine.objects.Add(this);
    }
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
    internal Rigidbody2D body => GetComponent<Rigidbody2D>() ?? transform.parent?.gameObject.body;
    /// <summary>
    /// Only the flag changes. Unity also calls OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => Add(new T());
    T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }
    internal GameObject Clone()
    {
        GameObject clone = new GameObject { tag = tag, layer = layer, activeSelf = activeSelf };
        clone.transform.localPosition = transform.localPosition;
        clone.transform.localScale = transform.localScale;
        clone.transform.rotation = transform.rotation;
        foreach (Component component in components)
        {
            clone.Add(component.Copy());
        }
        foreach (Transform child in transform.children)
        {
            child.gameObject.Clone().transform.SetParent(clone.transform);
        }
        return clone;
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    internal Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component
{
    internal bool started;

    public static void print(object message) => Console.WriteLine(message);
    public void Invoke(string methodName, float time) => Engine.timers.Add((Engine.time + time, this, methodName));
    // Stops the object and its children now; they leave the scene at the end of the frame.
    public static void Destroy(GameObject target)
    {
        target.destroyed = true;
        foreach (Transform child in target.transform.children)
        {
            Destroy(child.gameObject);
        }
    }
    public static GameObject Instantiate(GameObject original, Vector2 position, Vector3 rotation)
    {
        GameObject clone = original.Clone();
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }
    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    // By name, private ones too, as Unity does.
    internal void Call(string methodName, params object[] args)
    {
        if (gameObject.activeInHierarchy)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }
}

public class Animator : Component
{
    public string trigger;
    public void SetTrigger(string name) => trigger = name;
}

// Unit mass, moved by its velocity and gravity each physics step.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public void AddForce(Vector2 force) => velocity += force * Engine.deltaTime;
    internal void Shift(Vector2 push)
    {
        transform.position += push;
        velocity = push.x != 0 ? new Vector2(0, velocity.y) : new Vector2(velocity.x, 0);
    }
}

public class Collider2D : Component
{
    public bool enabled = true, isTrigger;
    public Rigidbody2D attachedRigidbody => gameObject.body;
    internal GameObject bodyObject => attachedRigidbody?.gameObject ?? gameObject;
    internal bool live => enabled && gameObject.activeInHierarchy;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1), offset;
    internal void Bounds(out Vector2 min, out Vector2 max)
    {
        Vector2 scale = transform.lossyScale;
        Vector2 centre = transform.position + Vector2.Scale(offset, scale);
        Vector2 half = Vector2.Scale(size, new Vector2(Math.Abs(scale.x), Math.Abs(scale.y))) * 0.5f;
        (min, max) = (centre - half, centre + half);
    }
}

public class Collision2D
{
    public GameObject gameObject;
}

public static class Physics2D
{
    /// <summary>
    /// Returns a plain bool. Unity returns a RaycastHit2D, which converts to true on a hit.
    /// </summary>
    public static bool Linecast(Vector2 start, Vector2 end, int layerMask) => MonoBehaviour.FindObjectsOfType<BoxCollider2D>().Any(b => b.enabled && (layerMask & 1 << b.gameObject.layer) != 0 && Crosses(b, start, end));
    static bool Crosses(BoxCollider2D box, Vector2 start, Vector2 end)
    {
        box.Bounds(out Vector2 min, out Vector2 max);
        float enter = 0, leave = 1;
        return Clip(start.x, end.x, min.x, max.x, ref enter, ref leave) && Clip(start.y, end.y, min.y, max.y, ref enter, ref leave);
    }
    // Narrows the part of the segment from enter to leave to where it lies between min and max.
    static bool Clip(float from, float to, float min, float max, ref float enter, ref float leave)
    {
        float d = to - from;
        if (d == 0)
        {
            return from >= min && from <= max;
        }
        enter = Math.Max(enter, Math.Min((min - from) / d, (max - from) / d));
        leave = Math.Min(leave, Math.Max((min - from) / d, (max - from) / d));
        return enter <= leave;
    }
}

public static class Application
{
    // The scenes in the build settings, built by the host.
    public static Dictionary<string, Action> levels = new();
    public static string loadedLevelName;
    public static void LoadLevel(string name)
    {
        if (!levels.ContainsKey(name))
        {
            Console.WriteLine("level '" + name + "' is not in the build settings");
            return;
        }
        Engine.objects.Clear();
        Engine.timers.Clear();
        loadedLevelName = name;
        levels[name]();
        Engine.StartScripts();
    }
}

// The host's frame loop: each call plays one frame of deltaTime seconds.
public static class Engine
{
    public const float deltaTime = 0.02f;
    public static float time;
    public static List<GameObject> objects = new();
    public static List<(float due, MonoBehaviour target, string method)> timers = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new();

    public static void Frame()
    {
        StartScripts();
        foreach (var timer in timers.Where(t => t.due <= time).ToList())
        {
            timers.Remove(timer);
            timer.target.Call(timer.method);
        }
        foreach (MonoBehaviour script in MonoBehaviour.FindObjectsOfType<MonoBehaviour>().Where(s => s.started))
        {
            script.Call("Update");
        }
        // Physics steps once per frame here, after every Update. Unity steps physics on its own
        // fixed timestep, before Update.
        Step();
        objects.RemoveAll(o => o.destroyed);
        Input.buttonsDown.Clear();
        time += deltaTime;
    }

    internal static void StartScripts()
    {
        foreach (MonoBehaviour script in MonoBehaviour.FindObjectsOfType<MonoBehaviour>().Where(s => !s.started))
        {
            script.started = true;
            script.Call("Start");
        }
    }

    // Bodies move, overlapping solid boxes are pushed apart (half each between two bodies), then both
    // sides hear of each contact that began.
    static void Step()
    {
        foreach (Rigidbody2D body in MonoBehaviour.FindObjectsOfType<Rigidbody2D>())
        {
            body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
            body.transform.position += body.velocity * deltaTime;
        }
        BoxCollider2D[] boxes = MonoBehaviour.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).ToArray();
        List<(BoxCollider2D a, BoxCollider2D b)> touching = new();
        for (int i = 0; i < boxes.Length; i++)
        {
            for (int j = i + 1; j < boxes.Length; j++)
            {
                if (boxes[i].attachedRigidbody != boxes[j].attachedRigidbody && Overlap(boxes[i], boxes[j], out _))
                {
                    touching.Add((boxes[i], boxes[j]));
                }
            }
        }
        foreach (var (a, b) in touching)
        {
            if (!a.isTrigger && !b.isTrigger && Overlap(a, b, out Vector2 push))
            {
                float share = a.attachedRigidbody != null && b.attachedRigidbody != null ? 0.5f : 1;
                a.attachedRigidbody?.Shift(push * share);
                b.attachedRigidbody?.Shift(push * -share);
            }
        }
        // A contact is dropped once a call before made either collider leave.
        foreach (var (a, b) in touching.Where(p => !contacts.Contains(p)))
        {
            if (a.live && b.live)
            {
                // Only enter messages are sent. Unity also sends stay and exit messages.
                Enter(a, b);
                Enter(b, a);
            }
        }
        contacts = new(touching.Where(p => p.a.live && p.b.live));
    }

    // Whether they overlap, and how a leaves b along the shallower axis.
    static bool Overlap(BoxCollider2D a, BoxCollider2D b, out Vector2 push)
    {
        a.Bounds(out Vector2 minA, out Vector2 maxA);
        b.Bounds(out Vector2 minB, out Vector2 maxB);
        float x = Math.Min(maxA.x, maxB.x) - Math.Max(minA.x, minB.x);
        float y = Math.Min(maxA.y, maxB.y) - Math.Max(minA.y, minB.y);
        push = x < y ? new Vector2(minA.x + maxA.x < minB.x + maxB.x ? -x : x, 0) : new Vector2(0, minA.y + maxA.y < minB.y + maxB.y ? -y : y);
        return x > 0 && y > 0;
    }

    static void Enter(Collider2D own, Collider2D other)
    {
        object message = own.isTrigger || other.isTrigger ? other : new Collision2D { gameObject = other.bodyObject };
        foreach (MonoBehaviour script in own.bodyObject.components.OfType<MonoBehaviour>().ToArray())
        {
            script.Call(message is Collider2D ? "OnTriggerEnter2D" : "OnCollisionEnter2D", message);
        }
    }
}
