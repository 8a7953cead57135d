using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Does the engine's part: registers the scene builders and prefabs, loads the first scene
    /// and steps frames at 30 per second while it runs script commands.
    /// </summary>
    public class Host
    {
        public const float FrameTime = 1f / 30f;

        public Host(string dataDir = null)
        {
            Engine.Reset();
            if (dataDir != null) Application.persistentDataPath = dataDir;
            Build.RegisterAll();
        }

        /// <summary>Loads the Initializer scene, or the named one.</summary>
        public void Start(string sceneName = null)
        {
            SceneManager.LoadSceneNow(sceneName ?? "Initializer");
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Application.QuitRequested; i++) Engine.Step(FrameTime);
        }

        public void Run(TextReader script)
        {
            string line;
            while (!Application.QuitRequested && (line = script.ReadLine()) != null) Do(line);
        }

        /// <summary>Runs one script command.</summary>
        public void Do(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return;
            switch (parts[0])
            {
                case "press":
                    Hold(Key(parts[1]), 1);
                    break;
                case "hold":
                    Hold(Key(parts[1]), int.Parse(parts[2]));
                    break;
                case "wait":
                    Step(int.Parse(parts[1]));
                    break;
                case "message":
                    Fungus.Flowchart.BroadcastFungusMessage(parts[1]);
                    break;
                case "call":
                    Call(parts[1], parts.Skip(2).ToArray());
                    break;
                case "click":
                    ExecuteEvents.Click(FindObject(parts[1]));
                    break;
                case "show":
                    Debug.Log(Show());
                    break;
                default:
                    throw new ArgumentException("unknown command: " + line);
            }
        }

        static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name);

        /// <summary>The key is down for the given frames, then up for one.</summary>
        public void Hold(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            Step(frames);
            Input.SetKey(key, false);
            Step(1);
        }

        /// <summary>An active object by name, else an inactive one of the loaded scenes.</summary>
        public static GameObject FindObject(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go != null) return go;
            foreach (Scene scene in LoadedScenes())
            {
                foreach (GameObject root in scene.GetRootGameObjects())
                {
                    Transform t = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == name);
                    if (t != null) return t.gameObject;
                }
            }
            throw new ArgumentException("no object named " + name);
        }

        static IEnumerable<Scene> LoadedScenes()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++) yield return SceneManager.GetSceneAt(i);
            GameObject probe = Engine.AnyPersistentRoot();
            if (probe != null) yield return probe.scene;
        }

        /// <summary>Calls a public method (static ones included) of a component on the named
        /// object, as the scene's own event wiring would; a returned value is printed.</summary>
        public void Call(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            GameObject go = FindObject(target.Substring(0, dot));
            string method = target.Substring(dot + 1);
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                object result = m.Invoke(c, values);
                if (m.ReturnType != typeof(void)) Debug.Log($"{string.Join(" ", args.Prepend(target))}: {result}");
                return;
            }
            throw new ArgumentException($"no public method {method} with {args.Length} arguments on {go.name}");
        }

        static object Convert(string text, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(string)) return text;
            // An asset argument names the asset, as an event's object argument would point at it.
            if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Resources.Load(text, type);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Each active object that has text, a sprite or a camera: its text, sprite name,
        /// position, and the extras below.</summary>
        public static string Show()
        {
            var lines = new List<string> { "--- screen ---" };
            foreach (Scene scene in LoadedScenes())
            {
                foreach (GameObject root in scene.GetRootGameObjects())
                {
                    foreach (Transform t in root.GetComponentsInChildren<Transform>())
                    {
                        string text = TextOf(t.gameObject);
                        string sprite = SpriteOf(t.gameObject);
                        var cam = t.GetComponent<Camera>();
                        if (text == null && sprite == null && cam == null) continue;
                        Vector3 p = t.position;
                        lines.Add($"{t.name}: " + (text != null ? $"\"{text}\" " : "") + (sprite != null ? $"[{sprite}] " : "")
                            + string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y) + Extra(t.gameObject, cam));
                    }
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>What else shows: a tint other than white (alpha included), a flip, the
        /// animator state or sprite clip playing, a scale or rotation, a fill, a camera's size.</summary>
        static string Extra(GameObject go, Camera cam)
        {
            string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
            var sr = go.GetComponent<SpriteRenderer>();
            var graphic = go.GetComponent<UnityEngine.UI.Graphic>();
            Color c = sr != null ? sr.color : graphic != null ? graphic.color : Color.white;
            string s = c == Color.white ? "" : " #" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
            if (sr != null && sr.flipX) s += " flipX";
            var anim = go.GetComponent<Animator>();
            if (anim != null && anim.CurrentState != null) s += $" <{anim.CurrentState}>";
            var tk = go.GetComponent<tk2dSpriteAnimator>();
            if (tk != null && tk.Playing) s += $" <clip {tk.CurrentClip.name}>";
            Vector3 k = go.transform.localScale, r = go.transform.eulerAngles;
            float R(float v) => (float)Math.Round(v, 2) % 360f;
            if (k != Vector3.one) s += $" scale ({F(k.x)}, {F(k.y)})";
            if (R(r.x) != 0 || R(r.y) != 0 || R(r.z) != 0) s += $" rot ({F(R(r.x))}, {F(R(r.y))}, {F(R(r.z))})";
            if (graphic is UnityEngine.UI.Image image && image.fillAmount < 1f) s += $" fill {F(image.fillAmount)}";
            if (cam != null) s += " size " + F(cam.orthographicSize);
            return s;
        }

        static string TextOf(GameObject go)
        {
            var text = go.GetComponent<UnityEngine.UI.Text>();
            if (text != null && text.enabled) return text.text;
            var tmp = go.GetComponent<TMPro.TMP_Text>();
            if (tmp != null && tmp.enabled) return tmp.text;
            var mesh = go.GetComponent<TextMesh>();
            if (mesh != null) return mesh.text;
            return null;
        }

        static string SpriteOf(GameObject go)
        {
            var sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.enabled && sr.sprite != null) return sr.sprite.name;
            var image = go.GetComponent<UnityEngine.UI.Image>();
            if (image != null && image.enabled && image.sprite != null) return image.sprite.name;
            return null;
        }
    }
}
