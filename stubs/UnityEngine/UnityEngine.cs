// Stand-in for the Unity engine: only what src/ calls and what example/ needs to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object {
    public string name;
}

public class GameObject : Object {
    static readonly List<GameObject> all = new List<GameObject>();
    readonly List<Component> parts = new List<Component>();
    public Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name = null) {
        this.name = name;
        transform = new Transform { gameObject = this };
        all.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        parts.Add(c);
        // A component added to an inactive object never gets Awake in this stub, even on a later
        // SetActive(true), which sends only OnEnable. Unity runs Awake when the object is first
        // activated.
        if (activeSelf) {
            c.Send("Awake");
            c.Send("OnEnable");
        }
        return c;
    }

    public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) {
        if (value == activeSelf) return;
        activeSelf = value;
        Broadcast(value ? "OnEnable" : "OnDisable");
    }

    // Like Unity's, it reaches no inactive object.
    public void SendMessage(string methodName) {
        // A message with no matching method is skipped silently here, whereas Unity's SendMessage
        // by default logs an error when nothing receives it.
        if (activeSelf) Broadcast(methodName);
    }

    void Broadcast(string methodName) {
        foreach (var c in parts.ToArray()) c.Send(methodName);
    }

    /// <summary>Runs one frame: Start where due, then Update, coroutines and LateUpdate.</summary>
    public static void RunFrame(float deltaTime) {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        // Coroutines of an object set inactive only pause here, since inactive objects are left
        // out, and go on once it is active again. Unity stops them on deactivation.
        var live = all.Where(g => g.activeSelf).SelectMany(g => g.parts).OfType<MonoBehaviour>().ToList();
        foreach (var b in live.Where(b => !b.started)) {
            b.started = true;
            b.Send("Start");
        }
        foreach (var b in live) b.Send("Update");
        foreach (var b in live) b.RunCoroutines();
        foreach (var b in live) b.Send("LateUpdate");
    }

    /// <summary>Unloads every object, sending OnDisable as a scene unload does.</summary>
    public static void UnloadScene() {
        foreach (var g in all.ToArray()) g.SendMessage("OnDisable");
        all.Clear();
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Calls a message by name, private ones too; an exception is logged and play goes on.
    internal void Send(string methodName) => Guard(() => GetType().GetMethod(methodName,
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null));

    internal static void Guard(Action action) {
        try {
            action();
        } catch (Exception e) {
            e = (e as TargetInvocationException)?.InnerException ?? e;
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }
}

public class MonoBehaviour : Component {
    internal bool started;
    readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();

    // Runs the routine to its first yield now; a WaitForSeconds resumes it once that time has passed.
    public void StartCoroutine(IEnumerator routine) {
        // A routine that yields null or anything other than WaitForSeconds is due at the current
        // time, so one started in Update resumes in that same frame's coroutine pass. Unity
        // resumes it in the next frame.
        if (routine.MoveNext())
            waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal void RunCoroutines() {
        foreach (var w in waiting.ToArray().Where(w => Time.time >= w.at)) {
            waiting.Remove(w);
            Guard(() => StartCoroutine(w.routine));
        }
    }
}

public record WaitForSeconds(float seconds);

public class Transform : Component {
    public Vector3 position;
    N.Quaternion rotation = N.Quaternion.Identity;

    public Vector3 forward => Vector3.From(N.Vector3.Transform(N.Vector3.UnitZ, rotation));
    public Vector3 up => Vector3.From(N.Vector3.Transform(N.Vector3.UnitY, rotation));

    public void Rotate(Vector3 eulers) => rotation = N.Quaternion.Normalize(rotation *
        N.Quaternion.CreateFromYawPitchRoll(Radians(eulers.y), Radians(eulers.x), Radians(eulers.z)));

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        var turn = N.Quaternion.CreateFromAxisAngle(axis.normalized.n, Radians(angle));
        position = point + Vector3.From(N.Vector3.Transform((position - point).n, turn));
        rotation = N.Quaternion.Normalize(turn * rotation);
    }

    public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
        var f = (worldPosition - position).normalized.n;
        var r = N.Vector3.Cross(worldUp.n, f);
        if (r.LengthSquared() < 1e-12f) return;
        r = N.Vector3.Normalize(r);
        var u = N.Vector3.Cross(f, r);
        rotation = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
            r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1));
    }

    static float Radians(float degrees) => degrees * MathF.PI / 180;
}

public record struct Vector3(float x, float y, float z) {
    public static Vector3 up => new Vector3(0, 1, 0);
    internal N.Vector3 n => new N.Vector3(x, y, z);
    internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.n + b.n);
    public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.n - b.n);
    public static Vector3 operator *(Vector3 a, float d) => From(a.n * d);

    public Vector3 normalized => n.Length() > 1e-5f ? From(N.Vector3.Normalize(n)) : default;

    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(N.Vector3.Lerp(a.n, b.n, Math.Clamp(t, 0, 1)));

    // Turns the direction by the angle between the two and moves the length linearly.
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
        t = Math.Clamp(t, 0, 1);
        float la = a.n.Length(), lb = b.n.Length();
        var axis = N.Vector3.Cross(a.n, b.n);
        if (axis.Length() <= 1e-6f * la * lb) return Lerp(a, b, t);
        float angle = MathF.Acos(Math.Clamp(N.Vector3.Dot(a.n, b.n) / (la * lb), -1, 1));
        var turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * t);
        return From(N.Vector3.Transform(a.n / la, turn) * (la + (lb - la) * t));
    }

    public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) {
        float sqr = N.Vector3.Dot(planeNormal.n, planeNormal.n);
        return sqr < 1e-12f ? vector : vector - planeNormal * (N.Vector3.Dot(vector.n, planeNormal.n) / sqr);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Color(float r, float g, float b, float a) {
    public static Color white => new Color(1, 1, 1, 1);
    public static Color clear => new Color(0, 0, 0, 0);
}

public class Sprite : Object { }

public class Animator : Component {
    readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => flags[name] = value;
    public bool GetBool(string name) => flags.GetValueOrDefault(name);
}

public static class Time {
    public static float deltaTime, time;
}

public enum KeyCode { Mouse1 }

/// <summary>Reads what the host sets: axes are 0 and keys not held by default.</summary>
public static class Input {
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKey(KeyCode key) => keys.Contains(key);
}

public static class Random {
    static System.Random random = new System.Random();
    public static void InitState(int seed) => random = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}
