// Stand-in for the Unity engine and its packages (UI, Audio, TextMesh Pro), written for this game:
// values, input, time, assets and the components the scripts read and write. No rendering and no sound.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized => sqrMagnitude > 0 ? this * (1 / MathF.Sqrt(sqrMagnitude)) : this;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion { }

    public static class Time
    {
        public static float deltaTime, fixedDeltaTime;
    }

    public enum KeyCode { A, C, D, E, S, W, X, Space, LeftArrow, RightArrow, UpArrow, DownArrow }

    // The keyboard: the host sets the held keys before each frame.
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new();
        static HashSet<KeyCode> before = new();
        internal static void EndFrame() => before = new HashSet<KeyCode>(held);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        /// <summary>
        /// Any axis name other than Horizontal reads as the vertical axis, unlike Unity, which
        /// throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode up, KeyCode up2, KeyCode down, KeyCode down2) =>
            (GetKey(up) || GetKey(up2) ? 1 : 0) - (GetKey(down) || GetKey(down2) ? 1 : 0);
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random(1);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    // The assets the scene registers, by path; a registered prefab leaves the scene.
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new();

        public static GameObject Add(string path, GameObject prefab)
        {
            Engine.Objects.Remove(prefab);
            assets.Add((path, prefab));
            return prefab;
        }

        public static T[] LoadAll<T>(string path) => assets.Where(a => a.path.StartsWith(path)).Select(a => a.asset).OfType<T>().ToArray();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Floats and bools share one table, and an unknown name reads as 0 or false. Unity keeps
        /// typed parameters and logs a warning for a name it does not have.
        /// </summary>
        readonly Dictionary<string, float> values = new();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public float GetFloat(string name) => values.GetValueOrDefault(name);
        public bool GetBool(string name) => GetFloat(name) != 0;
    }

    // Art is not loaded: a texture is a blank placeholder with a name.
    public class Texture : Object { }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> exposed = new();

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
