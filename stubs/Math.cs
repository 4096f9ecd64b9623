// Stand-in for Unity's math: 2D vectors, rotations about the z axis, Mathf, Random, Time and Debug.
namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero => new Vector2(0, 0);
    public float magnitude => System.MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => a * d;
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public override bool Equals(object other) => other is Vector2 v && v == this;
    public override int GetHashCode() => (x, y).GetHashCode();
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

    // A critically damped spring, solved exactly over one frame.
    public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime)
    {
        float omega = 2f / smoothTime, decay = System.MathF.Exp(-omega * Time.deltaTime);
        Vector2 offset = current - target, drift = (currentVelocity + omega * offset) * Time.deltaTime;
        currentVelocity = (currentVelocity - omega * drift) * decay;
        return target + (offset + drift) * decay;
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
}

// A turn about the z axis by an angle in degrees: all a 2D game turns by.
public struct Quaternion
{
    public float angle;

    public Quaternion(float angle) { this.angle = angle; }

    public static Quaternion identity => new Quaternion(0);
    public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(angle * axis.z);
    /// <summary>
    /// Ignores forward and only turns so that up points along upwards, unlike Unity's LookRotation,
    /// which builds a full 3D rotation from both vectors.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
        new Quaternion(System.MathF.Atan2(-upwards.x, upwards.y) * 180f / System.MathF.PI);

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        float delta = ((to.angle - from.angle) % 360f + 540f) % 360f - 180f;
        return new Quaternion(from.angle + Mathf.Clamp(delta, -maxDegreesDelta, maxDegreesDelta));
    }

    public static Vector3 operator *(Quaternion rotation, Vector3 v)
    {
        float radians = rotation.angle * System.MathF.PI / 180f, cos = System.MathF.Cos(radians), sin = System.MathF.Sin(radians);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

public static class Mathf
{
    public static float Abs(float f) => System.MathF.Abs(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static float value => (float)random.NextDouble();
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at 0.02 everywhere, while Unity's deltaTime in Update is the length of the last
    /// rendered frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
}

public class HeaderAttribute : System.Attribute
{
    public HeaderAttribute(string header) { }
}
