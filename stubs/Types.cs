// Stand-in for the Unity engine, not Unity itself: its values (Vector3, Color), meshes, colliders,
// audio, time, input, logging, settings (PlayerPrefs) and application calls, as far as the game's
// scripts use them. Output a person reads is one printed line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            return to.magnitude <= maxDistanceDelta ? target : current + to.normalized * maxDistanceDelta;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        // Equal when closer than 1e-5, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        // Like Unity's, reading gives a copy and writing stores one.
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public int vertexCount { get { return _vertices.Length; } }
        // Nothing is drawn here, so there are no bounds to keep.
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        Mesh _sharedMesh;
        bool ownMesh;
        public Mesh sharedMesh { get { return _sharedMesh; } set { _sharedMesh = value; ownMesh = false; } }
        // Reading mesh gives this object its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!ownMesh && _sharedMesh != null)
                {
                    _sharedMesh = new Mesh { name = _sharedMesh.name + " (Instance)", vertices = _sharedMesh.vertices };
                    ownMesh = true;
                }
                return _sharedMesh;
            }
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Only sphere colliders are checked, each centred on its transform and using its radius as
        /// set; Unity also tests the other collider shapes and applies the collider's center and
        /// the transform's scale.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return GameObject.ActiveComponents<SphereCollider>().Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
        }

        // The nearest collider the ray enters; one the ray starts inside is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            // As in OverlapSphere, only sphere colliders count, unscaled and centred on their
            // transform, unlike Unity.
            foreach (SphereCollider c in GameObject.ActiveComponents<SphereCollider>())
            {
                Vector3 to = c.transform.position - origin;
                float along = Vector3.Dot(to, direction.normalized);
                float missSquared = to.sqrMagnitude - along * along;
                float r2 = c.radius * c.radius;
                if (along < 0 || missSquared > r2 || to.sqrMagnitude < r2)
                    continue;
                float distance = along - (float)Math.Sqrt(r2 - missSquared);
                if (distance < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }

    public class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        internal float Sample(int index, int channel)
        {
            return index >= 0 && index < samples ? data[index * channels + channel] : 0;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        float startTime;

        public float time { get { return playing ? Time.time - startTime : 0; } }
        public bool isPlaying { get { return playing && clip != null && time < clip.length; } }

        public void Play()
        {
            Console.WriteLine("play: " + gameObject.name + (clip == null ? " (no clip)" : " (" + clip.name + ")"));
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        // The last samples.Length samples played, up to the play position; silence when not playing.
        public void GetOutputData(float[] samples, int channel)
        {
            int end = isPlaying ? (int)(time * clip.frequency) : 0;
            for (int i = 0; i < samples.Length; i++)
                samples[i] = isPlaying ? clip.Sample(end - samples.Length + i, channel) : 0;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// NextDouble is below 1, so max itself never comes back; Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public enum KeyCode { Escape, Mouse0 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
    }

    public static class Application
    {
        public static int levelCount { get { return Host.scenes.Count; } }
        public static int loadedLevel { get { return Host.activeScene; } }
        public static string loadedLevelName { get { return Host.scenes[Host.activeScene].Key; } }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Host.quit = true;
        }
    }

    // Kept in memory, written to Host.prefsFile on Save and read from it on first use.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(Host.prefsFile)
                        ? File.ReadAllLines(Host.prefsFile).Select(l => l.Split('\t')).ToDictionary(kv => kv[0], kv => kv[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }
        public static int GetInt(string key, int defaultValue) { return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue) { return Values.ContainsKey(key) ? Values[key] : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllLines(Host.prefsFile, Values.Select(kv => kv.Key + "\t" + kv.Value)); }
    }
}
