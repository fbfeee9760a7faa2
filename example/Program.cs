// The start: plays the host's part of the Unity player. It loads the main scene (Scene.cs), runs the frame loop and takes
// taps from standard input, one a line: click <object>, wait <seconds>, show, quit.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The ad-config server stand-in on this machine (README): python3 -m http.server 8765 --directory stubs/adserver
            var scene = Scene.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/");
            scene.Root.SetActive(true);
            Run(0.5f);
            Console.WriteLine("Ready. Commands: click <object name or path>[#child], wait <seconds>, show, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2);
                int errors = Engine.Exceptions.Count;
                switch (words[0])
                {
                    case "click": Click(scene, words.Length > 1 ? words[1].Trim() : ""); break;
                    case "wait": Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "show": Show(scene.Root.transform, ""); break;
                    case "quit": PlayerPrefs.Save(); return;
                    case "": break;
                    default: Console.WriteLine("? " + line); break;
                }
                if (Engine.Exceptions.Count > errors) Console.WriteLine("(" + (Engine.Exceptions.Count - errors) + " exception(s) above)");
            }
            PlayerPrefs.Save();
        }

        // A tap on a button, then half a second of frames so its press animation plays out.
        static void Click(Scene scene, string target)
        {
            string[] parts = target.Split('#');
            Transform t = scene.Root.transform.Find(parts[0]) ?? GameObject.Find(parts[0])?.transform;
            if (t != null && parts.Length > 1) t = int.Parse(parts[1]) < t.childCount ? t.GetChild(int.Parse(parts[1])) : null;
            var button = t == null ? null : t.GetComponent<Button>();
            if (button == null || !t.gameObject.activeInHierarchy)
            {
                Console.WriteLine("No active button " + target);
                return;
            }
            button.OnPointerClick(new PointerEventData(EventSystem.current) { position = t.position });
            Run(0.5f);
        }

        // Frames at the phone's pace, so answers from the network arrive while the game runs.
        static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 1f / 60f)
            {
                Engine.Step(1f / 60f);
                System.Threading.Thread.Sleep(16);
            }
        }

        // Every active, enabled text, every active button and pooled object, by path.
        static void Show(Transform t, string path)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0) Console.WriteLine(path + ": " + text.text);
            if (t.parent != null && t.parent.GetComponent<Pool>() != null) Console.WriteLine(path + " at " + t.position);
            var button = t.GetComponent<Button>();
            if (button != null) Console.WriteLine(path + " [button" + (button.interactable ? "" : ", not interactable") + "]");
            for (int i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                Show(child, child.name.EndsWith("(Clone)") ? path + "#" + i : (path.Length == 0 ? "" : path + "/") + child.name);
            }
        }
    }
}
