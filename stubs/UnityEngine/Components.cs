// Stand-in for the Unity engine, not the engine: the components, UI, events, audio and scene
// calls of the game's scripts, written from those calls. Nothing is drawn or heard: sounds,
// animations and mixer settings print a line, and the host prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, looking along +z at a screen of Host.Width by Host.Height pixels.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect => Host.Width / Host.Height;
        /// <summary>
        /// Takes the first Camera found, tagged or not; Unity's Camera.main returns the first
        /// enabled camera tagged MainCamera, or null.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        internal override string Show() => $"camera at {transform.position}, size {orthographicSize:0.##}";
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always makes a new Shader with that name; Unity's Shader.Find returns null for a name it
        /// doesn't know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The shader is ignored here; in Unity it becomes the material's shader.
        /// </summary>
        public Material(Shader shader) { }

        public void SetTexture(string name, Texture2D value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Material material;

        internal override string Show() => $"sprite {color}" + (material == null ? ""
            : " (" + string.Join(", ", material.values.Where(v => !(v.Value is Texture2D)).Select(v => $"{v.Key} {v.Value:0.##}")) + ")");
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];
        public Material material;
        public Color startColor, endColor;
        public float startWidth, endWidth;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        internal override string Show() => $"line {startColor} from {(Vector2)positions[0]} to {(Vector2)positions[1]}";
    }

    public class Canvas : Component { }

    /// <summary>Editor-only drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void Play() => Console.WriteLine($"sound: {name}");

        internal override string Show() => $"volume {volume:0.##}";
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Console.WriteLine($"animation: {this.name} {name}");
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public void SetFloat(string name, float value) => Console.WriteLine($"mixer: {name} {value:0.#} dB");
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
        internal override UnityEventBase Copy() => new UnityEvent { listeners = listeners.ToList() };
    }

    public class UnityEvent<T> : UnityEventBase
    {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) => listeners.ToList().ForEach(call => call(arg));
        internal override UnityEventBase Copy() => new UnityEvent<T> { listeners = listeners.ToList() };
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();

        internal override string Show() => interactable ? "button" : "button (locked)";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;

        internal override string Show() => $"fill {fillAmount:0.##}";
    }

    /// <summary>Setting the value to a new one calls the listeners, as a drag of the handle does.</summary>
    public class Slider : Component
    {
        float current;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // No clamping here: Unity's Slider clamps the value to minValue..maxValue, 0 to 1
                // by default, before calling listeners, so a value of 5 reaches them as 5 here
                // where Unity passes 1.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override string Show() => $"slider {current:0.##}";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>A load takes effect at the start of the next frame, as in Unity.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives index -1 as the pending scene; Unity reports an error for a scene
        /// missing from the build instead.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Host.scenes.FindIndex(s => s.name == sceneName));
        public static Scene GetActiveScene() => Host.activeScene;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";

        internal override string Show() => $"\"{text}\"";
    }
}
