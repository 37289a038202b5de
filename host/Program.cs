// The start: sets the data folder, registers the scenes, loads the loading scene and runs frames
// of 1/30 s, driven by typed commands on standard input (the stand-in for touches and keys).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZombieSlayer.Host
{
    static class Program
    {
        /// <summary>
        /// Start-up runs in a fixed order. The engine is reset with the data folder, the load
        /// handler is attached, the scenes are registered and the loading scene is requested. Then
        /// one frame runs, and only after that are commands read.
        /// </summary>
        static int Main(string[] args)
        {
            string data = "save";
            // The loop stops one short of the end, so args[i + 1] always exists. A trailing --data
            // with no value is ignored, and a later --data overrides an earlier one.
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--data") data = args[i + 1];
            EngineHost.Reset(data);
            // The handler is attached before the first LoadScene, so the loading scene is printed
            // as "scene _LoadingScene" like every later load.
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name);
            GameScenes.Register();
            SceneManager.LoadScene("_LoadingScene");
            EngineHost.Step();

            string line;
            // QuitRequested is checked before each read. A quit raised by a command therefore ends
            // the loop right after that command's answer is printed.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # get no answer, so a command script can
                // carry its own notes.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                string answer;
                // Any exception, such as a bad number, an unknown key name, a missing third word
                // or a path error from Active, becomes one "error: " line and the loop goes on.
                try { answer = Command(line); }
                catch (Exception e) { answer = "error: " + e.Message; }
                Console.WriteLine(answer);
            }
            // Printed only when the game asked to quit, not when input ran out or "quit" was
            // typed.
            if (EngineHost.QuitRequested) Console.WriteLine("quit");
            return 0;
        }

        /// <summary>
        /// Commands that break out of the switch get one shared frame and then "ok". Commands that
        /// return skip that frame, whether they return an error, their own answer or after running
        /// their own frames.
        /// </summary>
        static string Command(string line)
        {
            // At most three words, so the third keeps its spaces: "set Canvas/Name hello world"
            // gives set, Canvas/Name and "hello world". The line is trimmed and non-empty, so
            // words[0] always exists.
            var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1] : null;
            GameObject go = null;
            switch (words[0])
            {
                case "frames":
                    EngineHost.Run(int.Parse(arg));
                    return "ok";
                case "tap":
                    go = Active(arg);
                    var button = go.GetComponent<Button>();
                    if (button == null) return "error: no Button at " + arg;
                    // A disabled or non-interactable button is refused rather than clicked.
                    if (!button.enabled || !button.interactable) return "error: " + arg + " is not interactable";
                    button.onClick.Invoke();
                    break;
                case "press":
                case "release":
                    bool down = words[0] == "press";
                    // Without a path, press and release only set mouse button 0 held or up.
                    if (arg == null) { EngineHost.SetMouseButton(0, down); break; }
                    go = Active(arg);
                    var trigger = go.GetComponent<EventTrigger>();
                    if (trigger == null) return "error: no EventTrigger at " + arg;
                    var ev = new PointerEventData(EventSystem.current);
                    if (down) trigger.OnPointerDown(ev); else trigger.OnPointerUp(ev);
                    break;
                case "drag":
                    // "drag 100 -50" moves the mouse by 20, -10 on each of five frames.
                    var delta = new Vector3(Number(arg), Number(words[2]), 0f);
                    for (int i = 0; i < 5; i++)
                    {
                        EngineHost.SetMousePosition(Input.mousePosition + delta / 5f);
                        EngineHost.Step();
                    }
                    return "ok";
                case "key":
                    // Key names ignore case. "key escape 3" holds Escape for three frames, then
                    // releases it before the shared frame.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                    EngineHost.SetKey(key, true);
                    EngineHost.Run(words.Length > 2 ? int.Parse(words[2]) : 1);
                    EngineHost.SetKey(key, false);
                    break;
                case "set":
                    go = Active(arg);
                    // With no value given, a slider fails to parse "" and answers with an error.
                    // The checks run in order: slider, then dropdown, then input field.
                    string value = words.Length > 2 ? words[2] : "";
                    var slider = go.GetComponent<Slider>();
                    var dropdown = go.GetComponent<Dropdown>();
                    var input = go.GetComponent<InputField>();
                    if (slider != null) slider.value = Number(value);
                    else if (dropdown != null) dropdown.value = int.Parse(value);
                    else if (input != null) input.text = value.Replace("\\n", "\n").Replace("\\t", "\t");
                    else return "error: no Slider, Dropdown or InputField at " + arg;
                    break;
                case "show":
                    return Show(arg);
                case "load":
                    if (arg == null || !EngineHost.HasScene(arg)) return "error: no scene " + arg;
                    SceneManager.LoadScene(arg);
                    break;
                case "offerwall":
                    // "offerwall Tapjoy 50" adds 50 to that network's credit count.
                    int credits = int.Parse(words[2]);
                    if (arg == "IronSource") IronSource.StandInOfferwallCredits += credits;
                    else if (arg == "Tapjoy") TapjoyUnity.Tapjoy.StandInCurrencyBalance += credits;
                    else return "error: no offerwall " + arg + " (IronSource or Tapjoy)";
                    break;
                default:
                    return "error: unknown command " + words[0];
            }
            EngineHost.Step();
            return "ok";
        }

        /// <summary>
        /// The invariant culture keeps "0.5" readable whatever the machine's locale.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>The active object at path, else an exception that becomes the error answer.</summary>
        static GameObject Active(string path)
        {
            if (path == null) throw new Exception("a path is needed");
            var go = EngineHost.Find(path);
            if (go == null) throw new Exception("no object " + path);
            // An object switched off directly or through a parent is refused, so commands act only
            // on what is live.
            if (!go.activeInHierarchy) throw new Exception(path + " is inactive");
            return go;
        }

        static string Show(string path)
        {
            // Both lookups skip inactive objects, and disabled Text components are dropped below.
            Text[] texts = path == null ? UnityEngine.Object.FindObjectsOfType<Text>() : Active(path).GetComponentsInChildren<Text>();
            var lines = new List<string>();
            foreach (var t in texts)
            {
                if (!t.enabled) continue;
                var p = t.name;
                // Builds the full path from the root, such as CanvasPlay/HUD/TxtBullet.
                for (var tr = t.transform.parent; tr != null; tr = tr.parent) p = tr.name + "/" + p;
                // Newlines are escaped so each Text answers on one line.
                lines.Add(p + ": " + (t.text ?? "").Replace("\n", "\\n"));
            }
            return lines.Count > 0 ? string.Join("\n", lines) : "(no text)";
        }
    }
}
