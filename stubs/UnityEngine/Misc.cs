// Stand-in for the Unity engine (not the real engine): time on the simulated clock, the log,
// PlayerPrefs and persistentDataPath as real files, Application.Quit, the Resources folder (assets
// the host registers by path), yield instructions,
// inspector attributes, and rendering, animation and particle components kept as plain data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get { return Host.FrameCount; } }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
        }
    }

    public static class Debug
    {
        /// <summary>Every line written, so a host or test can read what happened.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool Echo = true;

        public static void Log(object message)
        {
            var line = message == null ? "Null" : message.ToString();
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity picks a folder per platform; this stub uses GAME_DATA_DIR or a gamedata
                // folder under the working directory, and creates it on every read.
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>
        /// Nothing reaches the file until Save is called, unlike Unity, which also writes
        /// PlayerPrefs when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until - 1e-5f; } }
    }

    public class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class Animator : Behaviour
    {
        /// <summary>Triggers set so far, in order (there are no animation clips here).</summary>
        public readonly List<string> Triggers = new List<string>();
        public void SetTrigger(string name) { Triggers.Add(name); }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public MaterialPropertyBlock propertyBlock;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { propertyBlock = properties; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class MeshRenderer : Renderer { }

    public class MaterialPropertyBlock
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public struct Burst
        {
            public float time;
            public short count;
            public Burst(float _time, short _count) { time = _time; count = _count; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve { constant = constant }; }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public void SetBursts(Burst[] bursts) { system.SetBurstList(bursts); }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxCurve startSize
            {
                get { return system.size; }
                set { system.size = value; }
            }
        }

        internal Burst[] bursts = new Burst[0];
        internal MinMaxCurve size = 1f;
        readonly List<Particle> particles = new List<Particle>();
        float burstStart;
        float lastTime = -1f;

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public MainModule main { get { return new MainModule { system = this }; } }
        public int particleCount { get { Simulate(); return particles.Count; } }

        internal void SetBurstList(Burst[] list)
        {
            bursts = list;
            burstStart = Time.time;
        }

        /// <summary>Bursts emit once their time has passed; particles (local space) move by their velocity.</summary>
        void Simulate()
        {
            var now = Time.time;
            if (lastTime < 0f) lastTime = now;
            var dt = now - lastTime;
            lastTime = now;
            for (var i = 0; i < particles.Count; i++) {
                var p = particles[i];
                p.position = p.position + p.velocity * dt;
                particles[i] = p;
            }
            var left = new List<Burst>();
            foreach (var b in bursts) {
                if (b.time > now - burstStart) {
                    left.Add(b);
                    continue;
                }
                for (var i = 0; i < b.count; i++) {
                    particles.Add(new Particle { position = Vector3.zero, velocity = new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 2f), 0f) });
                }
            }
            bursts = left.ToArray();
        }

        public int GetParticles(Particle[] buffer)
        {
            Simulate();
            var n = Math.Min(buffer.Length, particles.Count);
            for (var i = 0; i < n; i++) buffer[i] = particles[i];
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (var i = 0; i < size; i++) particles.Add(buffer[i]);
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The project's Resources folder: assets the host registers by path, loaded by path.
    /// </summary>
    public static class Resources
    {
        static readonly System.Collections.Generic.Dictionary<string, Object> assets = new System.Collections.Generic.Dictionary<string, Object>();

        /// <summary>Host-facing: puts an asset in the Resources folder.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }
}
