// Stand-in for Unity's objects, components, box physics and the host's fixed-step frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static implicit operator bool(Object o) => (object)o != null;

    public static void Destroy(GameObject obj, float t = 0f) => obj.destroyAt = System.MathF.Min(obj.destroyAt, Time.time + t);

    public static T FindObjectOfType<T>() => Engine.Live().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    public static T FindAnyObjectByType<T>() => FindObjectOfType<T>();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        foreach (var component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        // Unity keeps an inactive original's clone inactive and holds back its Awake. Here the
        // copy is always active and gets Awake at once.
        copy.awake = true;
        copy.SendMessage("Awake");
        return copy;
    }
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public readonly Transform transform;
    public readonly List<Component> components = new List<Component>();
    internal bool awake, started;
    internal float destroyAt = float.MaxValue;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    // Calls the scripts' method of that name, as Unity does; an exception is printed and the frame goes on.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in components.ToArray())
        {
            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A component without the method is skipped silently here. Unity's SendMessage, by
            // default, logs an error when no component receives the message.
            try { method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { System.Console.WriteLine(e.InnerException); }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 up => rotation * new Vector3(0, 1, 0);
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public void SetRotation(Quaternion angle) => transform.rotation = angle;
    public void MoveRotation(Quaternion angle) => transform.rotation = angle;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => parameters[name] = value;
    public void SetTrigger(string name) => parameters[name] = true;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);
}

// An orthographic camera looking down the z axis.
public class Camera : Behaviour
{
    public float orthographicSize = 5f, nearClipPlane = 0.3f;
    public int pixelWidth = 800, pixelHeight = 600;
    public float aspect => (float)pixelWidth / pixelHeight;
    /// <summary>
    /// Returns the first camera on an active object. Unity instead picks an enabled camera tagged
    /// MainCamera.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();
    float pixelsPerUnit => pixelHeight / (2f * orthographicSize);

    public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3((p.x - transform.position.x) * pixelsPerUnit + pixelWidth / 2f,
        (p.y - transform.position.y) * pixelsPerUnit + pixelHeight / 2f, p.z - transform.position.z);

    public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - pixelWidth / 2f) / pixelsPerUnit + transform.position.x,
        (p.y - pixelHeight / 2f) / pixelsPerUnit + transform.position.y, p.z + transform.position.z);
}

// The host: what Unity does each fixed step of 0.02 s.
public static class Engine
{
    public static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();
    static int frame;

    internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeSelf);

    internal static void Clear()
    {
        objects.Clear();
        coroutines.Clear();
        touching.Clear();
    }

    // Runs the routine to its next yield.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
    }

    public static void Run(float seconds)
    {
        for (int i = (int)System.MathF.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
    }

    static void Frame()
    {
        var live = Live().ToArray();
        foreach (var o in live) if (!o.awake) { o.awake = true; o.SendMessage("Awake"); }
        foreach (var o in live) if (!o.started) { o.started = true; o.SendMessage("Start"); }
        Send(live, "FixedUpdate");
        Physics(live);
        Send(live, "Update");
        var due = coroutines.Where(c => c.due <= Time.time).ToArray();
        coroutines.RemoveAll(c => c.due <= Time.time);
        foreach (var c in due) if (c.owner.gameObject.activeSelf && objects.Contains(c.owner.gameObject)) Resume(c.owner, c.routine);
        objects.RemoveAll(o => o.destroyAt <= Time.time);
        Time.time = ++frame * Time.deltaTime;
    }

    static void Send(GameObject[] live, string message)
    {
        // Messages go to every component, enabled or not, whereas Unity skips Start, Update and
        // FixedUpdate on disabled scripts.
        foreach (var o in live) if (o.activeSelf) o.SendMessage(message);
    }

    // Bodies move by their velocity; boxes that start to overlap, one of them with a body, tell both.
    static void Physics(GameObject[] live)
    {
        foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b))
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
        var boxes = live.Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < boxes.Length; i++)
            for (int j = i + 1; j < boxes.Length; j++)
            {
                BoxCollider2D a = boxes[i], b = boxes[j];
                if (!Overlap(a, b) || !a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>() || !now.Add((a, b)) || touching.Contains((a, b)))
                    continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        touching = now;
    }

    static bool Overlap(BoxCollider2D a, BoxCollider2D b)
    {
        Vector2 d = a.transform.position - b.transform.position;
        return Mathf.Abs(d.x) * 2 < a.size.x + b.size.x && Mathf.Abs(d.y) * 2 < a.size.y + b.size.y;
    }
}
