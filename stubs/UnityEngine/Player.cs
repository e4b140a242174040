// Stand-in for the Unity player, written from this project's calls: it holds the scenes and prefabs
// that the host registers, runs frames (Start, Update, coroutines, deferred Destroy, OnDisable) and
// reads typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Each frame first checks whether a coroutine has stopped. A coroutine stops here only when
    /// its owner is destroyed or its routine ends. Unity also stops a behaviour's coroutines when
    /// its object is deactivated, and this stub does not check for that.
    /// </summary>
    public static class Player
    {
        public const float step = 0.02f;
        /// <summary>Whether wait keeps to real time, so that web requests can finish.</summary>
        public static bool paced = true;

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        internal static bool tapped;
        internal static Vector3 mousePosition;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;

        /// <summary>Destroys the current scene's objects and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            foreach (Transform root in roots.ToArray()) DestroyNow(root.gameObject);
            coroutines.Clear();
            // The new scene is built at once, inside this call, while Unity's
            // SceneManager.LoadScene finishes the load on the next frame.
            scenes[name]();
        }

        public static void Frame()
        {
            var live = new List<Component>();
            foreach (Transform root in roots.ToArray()) Collect(root, live);
            foreach (Component c in live)
                if (!c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (Component c in live)
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner.destroyed || !Step(co)) coroutines.Remove(co);
            tapped = false;
            foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Wait(float seconds)
        {
            var clock = Stopwatch.StartNew();
            int frames = (int)Math.Round(seconds / step);
            for (int i = 1; i <= frames; i++)
            {
                Frame();
                int ahead = (int)(i * step * 1000 - clock.ElapsedMilliseconds);
                if (paced && ahead > 0) Thread.Sleep(ahead);
            }
        }

        /// <summary>A path of object names from a root object.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            Transform root = roots.Find(r => r.gameObject.name == parts[0]);
            if (root == null || parts.Length == 1) return root?.gameObject;
            return root.Find(parts[1])?.gameObject;
        }

        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null && Command(line)) { }
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string arg = words.Length > 1 ? words[1] : null;
            GameObject target = arg == null ? null : Find(arg);
            switch (words[0])
            {
                case "quit":
                    return false;
                case "scene":
                    LoadScene(arg);
                    break;
                case "click":
                    if (target == null) { Debug.Log("no object " + arg); return true; }
                    EventSystem.current.currentSelectedGameObject = target;
                    Button button = target.GetComponent<Button>();
                    if (button != null && button.interactable) button.onClick.Invoke();
                    Toggle toggle = target.GetComponent<Toggle>();
                    if (toggle != null) toggle.isOn = !toggle.isOn;
                    break;
                case "type":
                    TMP_InputField field = target?.GetComponent<TMP_InputField>();
                    if (field == null) { Debug.Log("no input field " + arg); return true; }
                    field.text = words.Length > 2 ? words[2] : "";
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "tap":
                    tapped = true;
                    mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "wait":
                    Wait(float.Parse(arg));
                    return true;
                case "show":
                    if (arg == null) foreach (Transform root in roots.ToArray()) Show(root, 0);
                    else if (target != null) Show(target.transform, 0);
                    return true;
                default:
                    Debug.Log("commands: scene NAME, click PATH, type PATH TEXT, tap X Y, wait SECONDS, show [PATH], quit");
                    return true;
            }
            Frame();
            return true;
        }

        static void Show(Transform node, int depth)
        {
            GameObject go = node.gameObject;
            if (!go.activeSelf) return;
            string line = new string(' ', depth * 2) + go.name;
            foreach (Component c in go.components)
            {
                if (c is Text text) line += " text=\"" + text.text + "\"";
                if (c is TextMeshProUGUI tmp) line += " text=\"" + tmp.text + "\"";
                if (c is TMP_InputField input) line += " input=\"" + input.text + "\"";
                if (c is Image image)
                    line += " color=" + image.color + (image.sprite == null ? "" : " sprite=" + image.sprite.texture.width + "x" + image.sprite.texture.height);
                if (c is Button button) line += button.interactable ? " button" : " button(disabled)";
                if (c is Toggle toggle) line += toggle.isOn ? " toggle=on" : " toggle=off";
            }
            if (node.localPosition.x == -10000) line += " (hidden)";
            Console.WriteLine(line);
            foreach (Transform child in node.children.ToArray()) Show(child, depth + 1);
        }

        static void Collect(Transform node, List<Component> into)
        {
            if (!node.gameObject.activeSelf) return;
            into.AddRange(node.gameObject.components);
            foreach (Transform child in node.children.ToArray()) Collect(child, into);
        }

        /// <summary>Advances a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Coroutine co)
        {
            // Only an unfinished AsyncOperation holds a coroutine back here. Any other yielded
            // value, WaitForSeconds included, lets the coroutine resume on the next frame, whereas
            // Unity waits out such a delay.
            if (co.waitFor is AsyncOperation op && !op.isDone) return true;
            try
            {
                if (!co.routine.MoveNext()) return false;
                co.waitFor = co.routine.Current;
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        internal static void CallDisable(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Call(c, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) CallDisable(child.gameObject);
        }

        /// <summary>
        /// Destroying sends OnDisable but never OnDestroy, which Unity sends to the behaviours it
        /// destroys.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component component)
            {
                if (component.gameObject.activeInHierarchy) Call(component, "OnDisable");
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy) CallDisable(go);
            go.transform.parent = null;
            roots.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Call(Component c, string name)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
