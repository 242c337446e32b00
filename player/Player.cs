// The start: plays the engine's part for the game's scripts. It registers the scene builders, loads
// "Start", runs frames, and reads one command a line, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Player
    {
        public static void Main()
        {
            Run(Console.In, Console.Out);
        }

        public static void Run(TextReader input, TextWriter output)
        {
            Scenes.Register();
            // The build: PROGRAM_CONFIGURATION names the Configuration asset to start with (the hybrid one, say).
            Resources.LoadInstead("Configuration/Configuration", Environment.GetEnvironmentVariable("PROGRAM_CONFIGURATION"));
            Engine.Start("Start");
            PrintScreen(output);
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                if (Execute(words, output))
                    PrintScreen(output);
            }
            if (!Engine.QuitRequested)
                Engine.Quit();
        }

        static bool Execute(string[] words, TextWriter output)
        {
            string name = words.Length > 1 ? words[1] : null;
            // As in a frame of the engine, the scripts have started before input reaches them.
            Engine.StartPending();
            switch (words[0])
            {
                case "tap":
                    return DeliverTouch(name, output, "OnClick", null);
                case "press":
                    return DeliverTouch(name, output, "OnPress", true);
                case "release":
                    return DeliverTouch(name, output, "OnPress", false);
                case "swipe":
                    return Deliver(name, output, target =>
                    {
                        // NGUI's camera sees every touch, a swipe's too.
                        UICamera uiCamera = UICamera.FindCameraForLayer(target.layer);
                        if (uiCamera != null)
                            UICamera.currentCamera = uiCamera.cachedCamera;
                        target.SendMessage("OnFingerMove", FingerGestures.SwipeOver(target), SendMessageOptions.DontRequireReceiver);
                    });
                case "touch":
                    GameObject other = words.Length > 2 ? Find(words[2]) : null;
                    if (other == null)
                    {
                        output.WriteLine("no active object named " + (words.Length > 2 ? words[2] : string.Empty));
                        return false;
                    }
                    return Deliver(name, output, target =>
                    {
                        Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
                        target.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
                        target.SendMessage("OnTriggerStay", collider, SendMessageOptions.DontRequireReceiver);
                        target.SendMessage("OnCollisionEnter", new Collision(collider), SendMessageOptions.DontRequireReceiver);
                    });
                case "type":
                    // A user typing into an input: its text (the rest of the line) replaces what it held.
                    string text = string.Join(" ", words.Skip(2));
                    return Deliver(name, output, target =>
                    {
                        UIInput input = target.GetComponent<UIInput>();
                        if (input != null)
                            input.value = text;
                    });
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(name, out key))
                    {
                        output.WriteLine("no key named " + name);
                        return false;
                    }
                    Input.PressKey(key);
                    Engine.Frame();
                    return true;
                case "wait":
                    float seconds;
                    if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        output.WriteLine("wait takes seconds");
                        return false;
                    }
                    Wait(seconds);
                    return true;
                case "screen":
                    return true;
                default:
                    output.WriteLine("unknown command " + words[0]);
                    return false;
            }
        }

        static bool Deliver(string name, TextWriter output, Action<GameObject> deliver)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                output.WriteLine("no active object named " + name);
                return false;
            }
            deliver(target);
            Engine.Frame();
            return true;
        }

        /// <summary>
        /// An NGUI touch: the UI camera of the object's layer sends the message (a UIButton runs its
        /// onClick on OnClick), and records itself and the touched point; a disabled UI camera sends nothing.
        /// </summary>
        static bool DeliverTouch(string name, TextWriter output, string message, object value)
        {
            GameObject found = Find(name);
            UICamera uiCamera = found == null ? null : UICamera.FindCameraForLayer(found.layer);
            if (uiCamera != null && !uiCamera.enabled)
            {
                output.WriteLine("input is blocked");
                return false;
            }
            return Deliver(name, output, target =>
            {
                if (uiCamera != null)
                    UICamera.currentCamera = uiCamera.cachedCamera;
                UICamera.lastWorldPosition = target.transform.position;
                target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            });
        }

        /// <summary>Runs frames for that much game time (real time while the game is paused).</summary>
        static void Wait(float seconds)
        {
            float gameStart = Time.time, realStart = Time.realtimeSinceStartup;
            while (!Engine.QuitRequested && Time.time - gameStart < seconds - 0.0001f
                && (Time.timeScale > 0 || Time.realtimeSinceStartup - realStart < seconds - 0.0001f))
                Engine.Frame();
        }

        static IEnumerable<GameObject> Hierarchy()
        {
            return Engine.Roots().SelectMany(Descendants);
        }

        static IEnumerable<GameObject> Descendants(GameObject go)
        {
            if (!go.activeInHierarchy)
                yield break;
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject each in Descendants(child.gameObject))
                    yield return each;
        }

        /// <summary>
        /// The first active object of that name, or of a path of names joined by '/' (the last the
        /// object's, each other one an ancestor's, outermost first). A touch is a raycast: an object
        /// whose collider is disabled is not hit.
        /// </summary>
        static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            return Hierarchy().FirstOrDefault(go => go.name == names[names.Length - 1]
                && HasAncestors(go.transform.parent, names, names.Length - 2)
                && go.GetComponent<Collider>()?.enabled != false);
        }

        static bool HasAncestors(Transform ancestor, string[] names, int last)
        {
            return last < 0 || ancestor != null && HasAncestors(ancestor.parent, names, ancestor.name == names[last] ? last - 1 : last);
        }

        /// <summary>
        /// The scene's name, then the active labels, buttons, odometers (the number they roll to:
        /// their digit strips are no text) and toggles in hierarchy order.
        /// </summary>
        static void PrintScreen(TextWriter output)
        {
            output.WriteLine("== " + Application.loadedLevelName);
            foreach (GameObject go in Hierarchy())
                foreach (Component component in go.GetComponents<Component>())
                {
                    if (component is UILabel label && label.enabled)
                        output.WriteLine("label " + go.name + ": " + (label.text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", " / "));
                    else if (component is UIButton button)
                        output.WriteLine("button " + go.name + (button.isEnabled ? string.Empty : " (disabled)"));
                    else if (component is Odometer odometer)
                        output.WriteLine("number " + go.name + ": " + odometer.TargetValue);
                    else if (component is ResizebleOdometer resizeble)
                        output.WriteLine("number " + go.name + ": " + (resizeble.GetComponentsInChildren<OdometerColumnView>(true)
                            .FirstOrDefault(column => column.lowerColumn == null)?.TargetValue ?? 0));
                    else if (component is UIToggle toggle)
                        output.WriteLine("toggle " + go.name + ": " + (toggle.value ? "on" : "off"));
                }
        }
    }
}
