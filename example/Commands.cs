// The commands the example reads: what a player does with the screen, and the host's own acts (time passing, the
// network, an inspector button).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// Parses one line, applies it to the scene, then calls Host.Frame. Usage errors, unknown
    /// commands, wait and show return before that call.
    /// </summary>
    public void Execute(string line)
    {
        // Splits into at most three pieces, so the last keeps its inner spaces: "type Name hello
        // world" gives type, Name and "hello world". A blank line gives no pieces.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Everything after the command word, joined with single spaces: "invoke Pause Resume"
        // gives "Pause Resume".
        string argument = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "tap":
                Host.Tap();
                break;
            case "click":
                Press<Button>(argument, button => button.onClick.Invoke());
                break;
            case "toggle":
                Press<Toggle>(argument, toggle => toggle.isOn = !toggle.isOn);
                break;
            case "slide":
                // Needs both a name and a number, parsed with invariant culture, so "slide Music
                // 0.5" works and "0,5" does not.
                if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    Console.WriteLine("Usage: slide NAME VALUE");
                    return;
                }
                Press<Slider>(words[1], slider => slider.value = value);
                break;
            case "type":
                // The field name is the second piece and the text is the rest of the line. A
                // missing text clears the field.
                Press<TMP_InputField>(words.Length > 1 ? words[1] : "", field => field.text = words.Length > 2 ? words[2] : "");
                break;
            case "touch":
                Touch(argument);
                break;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Console.WriteLine("Usage: wait SECONDS");
                    return;
                }
                // Returns instead of breaking, so no Host.Frame follows Host.Run.
                Host.Run(seconds);
                return;
            case "network":
                // Only the exact word off makes the network unreachable. Any other argument, or
                // none, makes it reachable again.
                Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "invoke":
                Invoke(argument.Split(' '));
                break;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("Unknown command: " + line);
                return;
        }
        Host.Frame();
    }

    #region Screen

    // The panels a finger can reach: those shown above the UI background while it is shown, else all shown.
    private Transform[] Reachable()
    {
        Transform[] shown = _canvas.Cast<Transform>().Where(Shown).ToArray();
        int backgroundIndex = Shown(_background.transform) ? Array.IndexOf(shown, _background.transform) : -1;
        // Drops the background and every panel below it, then reverses so the topmost panel comes
        // first. Shown [MainMenu, background, Options] gives index 1 and returns [Options]. With
        // the background hidden the index is -1, so every shown panel comes back, top first.
        return shown.Skip(backgroundIndex + 1).Reverse().ToArray();
    }

    /// <summary>
    /// UIAnimator hides panels by scaling them to zero, so a zero x scale counts as hidden even
    /// while the object stays active.
    /// </summary>
    private static bool Shown(Transform panel) => panel.gameObject.activeInHierarchy && panel.localScale.x > 0f;

    private void Press<T>(string name, Action<T> press) where T : Selectable
    {
        // The background is not searched like a control; its own button click fires while it is
        // shown.
        if (name == "Background" && Shown(_background.transform))
        {
            _background.GetComponent<Button>().onClick.Invoke();
            return;
        }
        // Searches reachable panels from the top down, including each panel itself, and takes the
        // first object with that name that has a T. A control on a panel beneath the background is
        // never found.
        T control = Reachable().SelectMany(panel => Host.SceneObjects().Where(g => g.transform.IsChildOf(panel)))
            .Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (control == null)
        {
            Console.WriteLine("No " + name + " on the screen");
        }
        else if (!control.interactable)
        {
            Console.WriteLine(name + " can't be pressed");
        }
        else
        {
            press(control);
        }
    }

    // Prints the screen: each shown panel with its texts and controls, then the HUD.
    private void Show()
    {
        // Unlike Reachable, this lists shown panels bottom first. It skips the background and any
        // panel carrying UIViewScore, whose values are printed on the last line instead.
        foreach (Transform panel in _canvas.Cast<Transform>().Where(p => Shown(p) && p != _background.transform && p.GetComponent<UIViewScore>() == null))
        {
            Console.WriteLine("[" + panel.name + "]");
            foreach (GameObject item in Host.SceneObjects().Where(g => g.transform != panel && g.transform.IsChildOf(panel)))
            {
                Describe(item);
            }
        }
        Console.WriteLine("Score: " + _scoreText.text + "  Coins: " + _coinText.text);
    }

    /// <summary>
    /// Prints one line for the first kind that matches, in the order button, toggle, slider, field,
    /// plain text. Objects of none of these kinds print nothing.
    /// </summary>
    private static void Describe(GameObject item)
    {
        Selectable selectable = item.GetComponent<Selectable>();
        string state = selectable != null && !selectable.interactable ? " (disabled)" : "";
        if (item.GetComponent<Button>() != null)
        {
            TMP_Text label = item.GetComponentInChildren<TMP_Text>();
            Console.WriteLine("  button " + item.name + (label != null ? " \"" + label.text + "\"" : "") + state);
        }
        else if (item.GetComponent<Toggle>() != null)
        {
            Console.WriteLine("  toggle " + item.name + ": " + (item.GetComponent<Toggle>().isOn ? "on" : "off") + state);
        }
        else if (item.GetComponent<Slider>() != null)
        {
            Console.WriteLine("  slider " + item.name + ": " + item.GetComponent<Slider>().value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        else if (item.GetComponent<TMP_InputField>() != null)
        {
            Console.WriteLine("  field " + item.name + ": \"" + item.GetComponent<TMP_InputField>().text + "\"");
        }
        else if (item.GetComponent<TMP_Text>() != null && item.transform.parent.GetComponent<Button>() == null)
        {
            Console.WriteLine("  " + item.name + ": " + item.GetComponent<TMP_Text>().text);
        }
    }

    #endregion

    #region World

    // The blob (or, in the menus, the lowest menu blob) meets the nearest active object of that name.
    private static void Touch(string name)
    {
        // Uses the in-game PlayerMove when one exists, else the menu blob lowest on screen by
        // world y.
        Component blob = (Component)UnityEngine.Object.FindObjectOfType<PlayerMove>()
            ?? UnityEngine.Object.FindObjectsOfType<MenuBlob>().OrderBy(b => b.transform.position.y).FirstOrDefault();
        // Among colliders on objects with this name, the one nearest the blob wins. Without a blob
        // every distance is zero, so the first one found is kept.
        Collider2D other = Host.SceneObjects().Where(g => g.name == name).Select(g => g.GetComponent<Collider2D>()).Where(c => c != null)
            .OrderBy(c => blob == null ? 0f : (c.transform.position - blob.transform.position).magnitude).FirstOrDefault();
        if (blob == null || other == null)
        {
            Console.WriteLine(blob == null ? "No blob" : "No " + name);
        }
        else if (other.isTrigger)
        {
            // A trigger collider receives OnTriggerEnter2D on its own object, passed the blob's
            // collider.
            other.SendMessage("OnTriggerEnter2D", blob.GetComponent<Collider2D>());
        }
        else
        {
            // A solid collider instead makes the blob receive OnCollisionEnter2D, with a
            // Collision2D built from the other collider. The blob needs no handler for it.
            blob.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other), SendMessageOptions.DontRequireReceiver);
        }
    }

    // An inspector button or a scene event: a public method of one of the object's scripts, with or without one
    // argument (NAME METHOD [VALUE]).
    private static void Invoke(string[] words)
    {
        // Tries the last word as a method taking no argument, then the second-to-last word as a
        // method taking the last word; i > 0 keeps at least one word for the object name. For
        // "Game Controller SetVolume 0.5", index 3 fails, then index 2 calls SetVolume on "Game
        // Controller" with "0.5".
        foreach (int methodIndex in new[] { words.Length - 1, words.Length - 2 }.Where(i => i > 0))
        {
            string name = string.Join(" ", words.Take(methodIndex));
            string value = methodIndex == words.Length - 2 ? words[^1] : null;
            foreach (MonoBehaviour script in Host.SceneObjects().Where(g => g.name == name).SelectMany(g => g.GetComponents<MonoBehaviour>()))
            {
                // Takes the first public method with this name and a matching parameter count.
                // GetMethods also returns inherited and static public methods.
                System.Reflection.MethodInfo method = script.GetType().GetMethods()
                    .FirstOrDefault(m => m.Name == words[methodIndex] && m.GetParameters().Length == (value == null ? 0 : 1));
                if (method != null)
                {
                    try
                    {
                        // Converts the text to the parameter's type with invariant culture, so
                        // "0.5" becomes the float 0.5.
                        method.Invoke(script, value == null ? null : new[] { Convert.ChangeType(value, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        // An exception thrown inside the called method arrives wrapped, so the
                        // inner one is logged.
                        Debug.LogException(e.InnerException);
                    }
                    catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                    {
                        Console.WriteLine("Can't pass " + value + " to " + words[methodIndex]);
                    }
                    // Stops at the first matching method, whether or not the call succeeded.
                    return;
                }
            }
        }
        Console.WriteLine("No such method: " + string.Join(" ", words));
    }

    #endregion
}
