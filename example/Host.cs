/*
 * Drives the game scripts without an engine. Start installs the scene builder and requests a
 * scene. Each Frame first moves the object tagged Player under gravity, holds it at y = 0 while an
 * active Road exists, then advances PlayerLoop and clears the input that lasts one frame. Do turns
 * one text line into input state, a reflection call or a direct move of the car, and most actions
 * then run one or two Frames so their effects are processed. Find, Hit and Show see only objects
 * whose own and ancestors' activeSelf are true. Failures are printed, not thrown, so a script of
 * actions keeps going.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scene that is asked for, runs frames of 1/60 s with a flat
/// road's physics for the car, and passes a player's actions in.
/// </summary>
public static class Host
{
    public const float FrameTime = 1 / 60f;
    const float Gravity = 9.81f;
    public static string scene;

    /// <summary>Loads the scene and runs the frames that wake and start it.</summary>
    public static void Start(string first = "MainMenu")
    {
        // Called by the SceneManager stub when the queued load happens. An unknown name still sets
        // scene but builds nothing.
        SceneManager.build = name =>
        {
            scene = name;
            if (name == "MainMenu") Scenes.MainMenu();
            else if (name == "Game") Scenes.Game();
        };
        SceneManager.LoadScene(first);
        // The stub SceneManager builds the requested scene at the end of a frame, so the new
        // objects take part only from the second frame.
        Frame();
        Frame();
    }

    public static void Frame()
    {
        var car = GameObject.FindWithTag("Player");
        var road = Find("Road");
        if (car != null)
        {
            var rb = car.GetComponent<Rigidbody2D>();
            // Pause and SetGameOver clear simulated, which freezes the car; the road still follows
            // it.
            if (rb.simulated)
            {
                // Velocity is updated before position. Example: from rest, one frame gives vy =
                // -9.81 / 60 ≈ -0.1635 and moves y by -0.1635 / 60 ≈ -0.0027.
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - Gravity * FrameTime);
                var p = car.transform.position + (Vector3)(rb.velocity * FrameTime);
                // Ground exists only while Road is active. After "fall" deactivates it, Find
                // returns null and the car keeps dropping.
                if (road != null && p.y < 0)
                {
                    p.y = 0;
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
                car.transform.position = p;
            }
            // The road is kept under the car at y = -0.5, the height Scenes gives it, so the road
            // never ends.
            if (road != null) road.transform.position = new Vector3(car.transform.position.x, -0.5f);
        }
        PlayerLoop.Frame(FrameTime);
        // Cleared only after PlayerLoop.Frame, so touches and keys are seen by scripts for exactly
        // one frame.
        Input.touches.Clear();
        Input.keyDown = KeyCode.None;
    }

    public static void Wait(float seconds)
    {
        // Seconds are rounded to whole frames. Example: Wait(0.5) gives 0.5 / (1/60) = 30 frames,
        // while Wait(0.004) gives 0 frames.
        for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame();
    }

    /// <summary>One action a line; an unknown action or object prints one error line.</summary>
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float number = 0;
        // Only a line of exactly two words whose second word parses in invariant culture has a
        // number. So "wait 1.5" works, and "wait 1,5" falls to the unknown-action error.
        bool hasNumber = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (words[0])
        {
            case "click" when words.Length >= 3:
                // The words after the method name are rejoined with single spaces into one string
                // argument. For example, "click X M a b" passes "a b".
                Click(words[1], words[2], words.Length > 3 ? string.Join(' ', words.Skip(3)) : null);
                break;
            case "touch":
                Input.touches.Add(new Touch { phase = TouchPhase.Began });
                Frame();
                break;
            // Enum.TryParse also accepts numeric text. "key None" parses but is never reported by
            // GetKeyDown.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Input.keyDown = key;
                Frame();
                break;
            case "drag" when hasNumber:
                Drag(number);
                break;
            case "hit" when words.Length >= 2:
                // "top" is recognized only as the third word; anything else means a hit from the
                // side.
                Hit(words[1], words.Length > 2 && words[2] == "top");
                break;
            case "fall":
                if (Find("Road") is GameObject road) road.SetActive(false);
                else Error("no road");
                break;
            case "wait" when hasNumber:
                Wait(number);
                break;
            case "show":
                Show();
                break;
            default:
                Error("unknown action: " + line);
                break;
        }
    }

    /// <summary>A button or field calls a public method of the object or of one of its components.</summary>
    static void Click(string objectName, string method, string arg)
    {
        var target = Find(objectName);
        if (target == null)
        {
            Error("no active object " + objectName);
            return;
        }
        // At most one argument, a string, which is converted to the parameter's type at invoke
        // time.
        var args = arg == null ? new object[0] : new object[] { arg };
        // The GameObject is tried first, then its components in GetComponents order. The first
        // receiver with a public method of that name and parameter count wins, even if the call
        // then fails.
        foreach (var receiver in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            var m = receiver.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            try
            {
                // Convert.ChangeType turns "1.5" into a float or "true" into a bool. Invoke wraps
                // exceptions thrown by the method in TargetInvocationException, so the inner
                // message is the useful one.
                m.Invoke(receiver, args.Select((a, i) => Convert.ChangeType(a, m.GetParameters()[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            catch (Exception e)
            {
                Error((e.InnerException ?? e).Message);
            }
            // The frame runs even after a caught error.
            Frame();
            return;
        }
        Error(objectName + " has no method " + method);
    }

    /// <summary>The carousel is dragged with the button held for a frame, then let go.</summary>
    static void Drag(float dx)
    {
        // The ?. also covers a scene with no ScrollRect.
        var content = UnityEngine.Object.FindObjectOfType<ScrollRect>()?.content;
        if (content == null)
        {
            Error("no carousel");
            return;
        }
        // Scripts reading GetMouseButton(0) see the button held during exactly this frame and
        // released from the next.
        Input.mouseButton0 = true;
        content.localPosition += new Vector3(dx, 0);
        Frame();
        Input.mouseButton0 = false;
    }

    /// <summary>The car runs into the next object of that tag whose collider is on, from the side or from above.</summary>
    static void Hit(string tag, bool top)
    {
        var car = GameObject.FindWithTag("Player");
        // "Next" means first in All's depth-first order. Used NextLevel triggers are skipped
        // because GameManager disables their collider.
        var target = All().FirstOrDefault(o => o.tag == tag && o.GetComponent<Collider2D>() is Collider2D c && c.enabled);
        if (car == null || target == null)
        {
            Error("nothing to hit with tag " + tag);
            return;
        }
        // For a top hit, the car is placed so its ground check lands on the target: car = target -
        // check. With the check at (0, -0.5) and a target at (10, 0), the car goes to (10, 0.5).
        var check = car.GetComponent<PlayerController>()._groundCheck.localPosition;
        car.transform.position = top ? target.transform.position - check : new Vector3(target.transform.position.x - 2, car.transform.position.y);
        Frame();
        // The trigger is delivered by message, not found by collision. The frame before lets the
        // car settle at its new place.
        car.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
        Frame();
    }

    /// <summary>The first active object of that name.</summary>
    public static GameObject Find(string name) => All().FirstOrDefault(o => o.name == name);

    static IEnumerable<GameObject> All() => PlayerLoop.roots.SelectMany(Active);

    /// <summary>
    /// An inactive object hides its whole subtree. Prepend lists each parent before its children, a
    /// pre-order walk.
    /// </summary>
    static IEnumerable<GameObject> Active(GameObject o) => !o.activeSelf ? Enumerable.Empty<GameObject>()
        : Enumerable.Range(0, o.transform.childCount).SelectMany(i => Active(o.transform.GetChild(i).gameObject)).Prepend(o);

    /// <summary>The scene's active objects as a tree, with texts, sprites and the car's motion.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + scene);
        foreach (var o in All())
        {
            // Depth counts a root as 1, so roots are indented two spaces and each level adds two
            // more.
            var line = new string(' ', 2 * Depth(o.transform)) + o.name;
            foreach (var c in o.GetComponents<Component>())
                line += c switch
                {
                    Text t => $" \"{t.text}\"",
                    Image i => $" [{i.sprite?.name}]",
                    SpriteRenderer r => $" [{r.sprite?.name}]",
                    Rigidbody2D rb => $" at {o.transform.position} moving {rb.velocity}",
                    _ => ""
                };
            Console.WriteLine(line);
        }
    }

    static int Depth(Transform t) => t.parent == null ? 1 : 1 + Depth(t.parent);

    static void Error(string what) => Console.WriteLine("error: " + what);
}
