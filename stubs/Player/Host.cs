// Stand-in for the Unity player (the host): builds the scene from its text stand-in, attaches the
// scripts, calls Start and Update as Unity does, and turns taps, the back key and waiting into
// input and frames. `show` tells what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using com.dornetro.unityLibraries;
using UnityEngine;

namespace Player
{
    public class Host
    {
        public static readonly string DefaultScene = Path.Combine(AppContext.BaseDirectory, "Main.scene");
        readonly HashSet<Component> started = new HashSet<Component>();

        /// <summary>Builds the scene; see the head of Main.scene for its form.</summary>
        public void Load(string scenePath)
        {
            GameObject.ClearScene();
            var parents = new List<GameObject>();
            var line = new Regex(@"^(?<indent> *)(?<name>[^\[@]+?)(?: \[(?<components>[^\]]*)\])?(?: @(?<x>-?\d+),(?<y>-?\d+))?(?<off> off)?$");
            foreach (string text in File.ReadLines(scenePath))
            {
                if (text.Trim() == "" || text.StartsWith("#")) continue;
                var m = line.Match(text);
                if (!m.Success) throw new FormatException("scene: " + text);
                int depth = m.Groups["indent"].Length / 2;
                var go = new GameObject(m.Groups["name"].Value);
                if (depth > 0) go.transform.parent = parents[depth - 1].transform;
                parents.RemoveRange(depth, parents.Count - depth);
                parents.Add(go);
                if (m.Groups["x"].Success) go.transform.localPosition = new Vector3(int.Parse(m.Groups["x"].Value), int.Parse(m.Groups["y"].Value), 0);
                if (m.Groups["off"].Success) go.SetActive(false);
                string components = m.Groups["components"].Success ? m.Groups["components"].Value : "UISprite";
                foreach (string type in components.Split(' ', StringSplitOptions.RemoveEmptyEntries)) go.AddComponent(ComponentType(type));
            }
        }

        static Type ComponentType(string name)
        {
            return new[] { typeof(UISprite).Assembly, typeof(LS).Assembly }
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);
        }

        static void Call(Component c, string method)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.WriteLine("[exception] " + e.InnerException); }
        }

        /// <summary>One frame: every script on an active object gets Start once, then Update.</summary>
        public void Frame()
        {
            var scripts = GameObject.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.Components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var s in scripts.Where(s => started.Add(s))) Call(s, "Start");
            foreach (var s in scripts) Call(s, "Update");
        }

        public void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += Time.deltaTime) Frame();
        }

        /// <summary>The object at a path from the top of the scene, with or without the root's
        /// name, or else the one object of that name that a finger could reach.</summary>
        public GameObject Resolve(string path)
        {
            foreach (var root in GameObject.Roots)
            {
                var t = path == root.name ? root.transform : root.transform.Find(path.StartsWith(root.name + "/") ? path.Substring(root.name.Length + 1) : path);
                if (t != null) return t.gameObject;
            }
            var named = GameObject.AllObjects().Where(g => g.name == path && Reachable(g)).ToList();
            return named.Count == 1 ? named[0] : null;
        }

        /// <summary>Where the object sits in the 720x1120 stage, adding up its parents' offsets.</summary>
        public static Vector3 StagePosition(GameObject go)
        {
            float x = 0, y = 0;
            for (var t = go.transform; t != null; t = t.parent) { x += t.localPosition.x; y += t.localPosition.y; }
            return new Vector3(x, y, 0);
        }

        /// <summary>Active, and not moved off the stage (as to x 1500).</summary>
        public static bool Reachable(GameObject go)
        {
            var p = StagePosition(go);
            return go.activeInHierarchy && Math.Abs(p.x) < 1500 && Math.Abs(p.y) < 1500;
        }

        /// <summary>Taps the object: the finger goes down on it, it gets NGUI's OnClick, and two
        /// frames run, with the finger down and up. Returns why a finger could not tap it, or null.</summary>
        public string Tap(string path)
        {
            var go = Resolve(path);
            if (go == null) return "no object " + path;
            if (!go.activeInHierarchy) return path + " is not active";
            if (!Reachable(go)) return path + " is off the screen";
            var p = StagePosition(go);
            float scale = Math.Min(Screen.width / dornetroUnityPlugin2.BASE_WIDTH, Screen.height / dornetroUnityPlugin2.BASE_HEIGHT);
            UnityEngine.Input.mousePosition = new Vector3(Screen.width / 2f + p.x * scale, Screen.height / 2f + p.y * scale, 0);
            UnityEngine.Input.mouseButtonDown = true;
            try { go.SendMessage("OnClick"); }
            catch (TargetInvocationException e) { Console.WriteLine("[exception] " + e.InnerException); }
            Frame();
            UnityEngine.Input.mouseButtonDown = false;
            Frame();
            return null;
        }

        /// <summary>The back key, pressed for a frame and let go for the next.</summary>
        public void Back()
        {
            UnityEngine.Input.keysDown.Add(KeyCode.Escape);
            Frame();
            UnityEngine.Input.keysDown.Clear();
            Frame();
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (var t = go.transform.parent; t != null && t.parent != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>What the screen shows: the active layout and sub-layouts, texts and sprites a
        /// player sees, what can be tapped, the ads, what sounds, and the atlases loaded.</summary>
        public IEnumerable<string> Show()
        {
            yield return "layout: " + LS.Control.activeLayout;
            yield return "sub-layouts: " + string.Join(", ", LS.Control.subLayouts.Where(p => p.Value.activeInHierarchy).Select(p => p.Key));
            var seen = GameObject.AllObjects().Where(Reachable).ToList();
            foreach (var label in seen.Select(g => g.GetComponent<UILabel>()).Where(l => l != null && l.text.Trim() != ""))
                yield return "text " + PathOf(label.gameObject) + ": " + label.text;
            foreach (var sprite in seen.Select(g => g.GetComponent<UISprite>()).Where(s => s != null && s.spriteName != null))
                yield return "sprite " + PathOf(sprite.gameObject) + ": " + sprite.spriteName;
            yield return "taps: " + string.Join(" ", seen.Where(g => g.GetComponent<LS.ClickEvent.Listener>() != null).Select(PathOf));
            foreach (var ad in Android.DornetroUnityPlugin2Controller.Describe().Concat(Android.NendPlugin.Describe()))
                yield return "ad " + ad;
            foreach (var source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying))
                yield return (source.loop ? "music " : "sound ") + source.clip.name;
            foreach (var atlas in UnityEngine.Object.FindObjectsOfType(typeof(UIAtlas)).Cast<UIAtlas>().Where(a => a.spriteMaterial != null))
                yield return "atlas " + atlas.name + ": " + atlas.spriteMaterial.name;
        }

        /// <summary>Runs one typed command; false once the game has quit or was told to.</summary>
        public bool Run(string command)
        {
            string[] words = command.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "": case "#": return true;
                case "tap":
                    string refused = Tap(words.Length > 1 ? words[1].Trim() : "");
                    if (refused != null) Console.WriteLine("[refused] " + refused);
                    return true;
                case "back": Back(); return true;
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return true;
                case "show": foreach (string line in Show()) Console.WriteLine(line); return true;
                case "quit": return false;
                default:
                    if (!command.TrimStart().StartsWith("#")) Console.WriteLine("[refused] commands: tap <path>, back, wait <seconds>, show, quit");
                    return true;
            }
        }
    }
}
