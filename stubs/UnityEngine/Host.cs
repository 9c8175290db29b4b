// Stand-in for the Unity engine, not the engine: the host's side, for the example and the tests.
// It registers and loads scenes, sets serialized fields as scene loading does, steps frames at a
// fixed delta, takes the input, and prints what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float Width = 1920, Height = 1080;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(string name, Action layout)> scenes = new List<(string, Action)>();
        internal static int? pendingScene;
        internal static Scene activeScene;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(float time, Object target)> destroys = new List<(float, Object)>();
        static int frame;

        /// <summary>Input of the coming frames: the mouse in pixels, its left button, wheel and keys held.</summary>
        public static Vector3 mouse;
        public static bool mouseButton;
        public static Vector2 scroll;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseButtonDown;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool lastMouseButton;
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static BoxCollider2D hovered;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Empties the world, the scenes, the input and the clock.</summary>
        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingScene = null;
            activeScene = default;
            frame = 0;
            Time.time = 0;
            mouse = default;
            mouseButton = lastMouseButton = quit = false;
            scroll = default;
            keys.Clear();
            lastKeys.Clear();
            hovered = null;
        }

        /// <summary>Registers the next build index: its name, and the method that lays it out.</summary>
        public static void AddScene(string name, Action layout) => scenes.Add((name, layout));

        /// <summary>Sets a script's serialized field by name, as loading a scene does.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            Type type = target.GetType();
            FieldInfo info;
            while ((info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null) type = type.BaseType;
            info.SetValue(target, info.FieldType.IsPrimitive ? Convert.ChangeType(value, info.FieldType) : value);
            return target;
        }

        /// <summary>Takes an object and its children out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        internal static void DestroyLater(Object target, float delay) => destroys.Add((Time.time + delay, target));

        internal static void Awake(IEnumerable<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour script in scripts.Where(s => !s.awoken && s.gameObject.activeInHierarchy).ToList())
            {
                script.awoken = true;
                if (!script.Gone) script.Send("Awake");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
            else if (coroutine.routine.Current is WaitForSeconds wait) coroutine.resumeTime = Time.time + wait.seconds;
        }

        static void ResumeWhere(Func<object, bool> ready)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
                if (coroutine.owner.Gone) coroutines.Remove(coroutine);
                else if (coroutine.owner.gameObject.activeInHierarchy && ready(coroutine.routine.Current)
                    && !(coroutine.routine.Current is WaitForSeconds && Time.time < coroutine.resumeTime))
                    Resume(coroutine);
        }

        /// <summary>
        /// One frame: a pending scene load, Awake, Start, the mouse's messages, Update, coroutines,
        /// the end of the frame and the destroys that are due.
        /// </summary>
        public static void Step()
        {
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) root.Remove();
                activeScene = new Scene { buildIndex = index, name = scenes[index].name };
                scenes[index].layout();
            }
            mouseButtonDown = mouseButton && !lastMouseButton;
            keysDown = keys.Except(lastKeys).ToHashSet();

            Awake(Live<MonoBehaviour>());
            foreach (MonoBehaviour script in Live<MonoBehaviour>().Where(s => s.awoken && !s.started))
            {
                script.started = true;
                if (!script.Gone) script.Send("Start");
            }
            MouseMessages();
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                if (script.started && !script.Gone && script.gameObject.activeInHierarchy) script.Send("Update");
            ResumeWhere(wait => wait == null || wait is WaitForSeconds);
            ResumeWhere(wait => wait is WaitForEndOfFrame);
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                if (!due.target.Gone) due.target.Remove();
            }

            lastMouseButton = mouseButton;
            lastKeys = keys.ToHashSet();
            scroll = default;
            Time.time = ++frame * Time.deltaTime;
        }

        /// <summary>The collider nearest the camera under the mouse gets enter, exit and down.</summary>
        static void MouseMessages()
        {
            Camera camera = Camera.main;
            BoxCollider2D hit = null;
            if (camera != null)
            {
                Vector3 p = camera.ViewportToWorldPoint(new Vector3(mouse.x / Width, mouse.y / Height));
                hit = Live<BoxCollider2D>().Where(c => c.bounds.min.x <= p.x && p.x <= c.bounds.max.x
                    && c.bounds.min.y <= p.y && p.y <= c.bounds.max.y).OrderBy(c => c.transform.position.z).FirstOrDefault();
            }
            if (hit != hovered)
            {
                if (hovered != null) Send(hovered, "OnMouseExit");
                if (hit != null) Send(hit, "OnMouseEnter");
                hovered = hit;
            }
            if (hit != null && mouseButtonDown) Send(hit, "OnMouseDown");
        }

        static void Send(Component target, string message)
        {
            foreach (MonoBehaviour script in target.gameObject.components.OfType<MonoBehaviour>().ToList()) script.Send(message);
        }

        /// <summary>The active scene and every active object, each with what it shows.</summary>
        public static string Screen()
        {
            var screen = new StringBuilder($"[{activeScene.name}]\n");
            foreach (GameObject root in objects.Where(g => g.transform.parent == null)) Print(root, screen, "");
            return screen.ToString();
        }

        static void Print(GameObject target, StringBuilder screen, string indent)
        {
            if (!target.activeSelf) return;
            screen.Append(indent).Append(target.name);
            string shown = string.Join(", ", target.components.Select(c => c.Show()).Where(s => s != null));
            screen.AppendLine(shown == "" ? "" : ": " + shown);
            foreach (Transform child in target.transform.children) Print(child.gameObject, screen, indent + "  ");
        }
    }
}
