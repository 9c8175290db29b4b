// Turns a typed line into the input the engine would get from the mouse and keys, on the stand-in
// in stubs/UnityEngine, and runs frames for it.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Typed
{
    public const string Help = "type: click WHAT, hover WHAT, drag DX DY, scroll N, keys A B, slide WHAT VALUE, wait SECONDS, look";

    /// <summary>Runs one typed line; every line runs at least one frame.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces don't matter; what joins every word after the
        // command, so a name of several words such as End Turn survives.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string what = string.Join(' ', words.Skip(1));
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click": Click(what); break;
                case "hover": Hover(what); break;
                // drag needs two numbers: a missing word throws IndexOutOfRangeException and a bad
                // one FormatException, both caught below.
                case "drag": Drag(Number(words[1]), Number(words[2])); break;
                case "scroll": Host.scroll = new Vector2(0, Number(what)); break;
                // Key names are parsed ignoring case; an unknown name throws ArgumentException.
                case "keys": Keys(Enum.Parse<KeyCode>(words[1], true), Enum.Parse<KeyCode>(words[2], true)); break;
                // The last word is the value and the words between are the name: "slide Music
                // Volume 0.3" sets "Music Volume" to 0.3. With nothing after slide the range
                // throws an ArgumentOutOfRangeException, caught as an ArgumentException.
                case "slide": Slide(string.Join(' ', words[1..^1]), Number(words[^1])); break;
                case "wait": Wait(Number(what)); break;
                case "look": Console.Write(Host.Screen()); break;
                default: Console.WriteLine("unknown line; " + Help); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine(Help);
        }
        // Runs even after an error or an unknown word, so every line advances at least one frame.
        Host.Step();
    }

    /// <summary>
    /// Invariant culture, so a dot is the decimal point whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>The first active object with that name, or showing that text.</summary>
    static GameObject Find(string what)
    {
        // Matches the name or the shown text ignoring case and takes the first in
        // FindObjectsOfType's order; an object without text compares against null and doesn't
        // match by text.
        GameObject found = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g =>
            what.Equals(g.name, StringComparison.OrdinalIgnoreCase) || what.Equals(g.GetComponent<TextMeshProUGUI>()?.text, StringComparison.OrdinalIgnoreCase));
        if (found == null) Console.WriteLine($"nothing called {what} on the screen");
        return found;
    }

    /// <summary>Clicks the nearest button up the parents, or presses the mouse on the object's collider.</summary>
    static void Click(string what)
    {
        GameObject target = Find(what);
        Button button = null;
        // Walks up from the target, so naming a card's text finds the Button on the card itself.
        for (Transform t = target?.transform; t != null && button == null; t = t.parent) button = t.GetComponent<Button>();
        if (button != null && !button.interactable) Console.WriteLine($"{button.name} is locked");
        else if (button != null) button.onClick.Invoke();
        else if (target?.GetComponent<BoxCollider2D>() != null)
        {
            // MoveOnto steps a frame with the mouse over the target, then the button is held for
            // one frame and let go; Run's closing Step sees the release.
            MoveOnto(target);
            Host.mouseButton = true;
            Host.Step();
            Host.mouseButton = false;
        }
        else if (target != null) Console.WriteLine($"{what} can't be clicked");
    }

    static void Hover(string what)
    {
        GameObject target = Find(what);
        if (target != null) MoveOnto(target);
    }

    static void MoveOnto(GameObject target)
    {
        Vector3 viewport = Camera.main.WorldToViewportPoint(target.transform.position);
        // Viewport 0..1 scales to pixels, so an object at the camera's centre lands at half Width
        // and half Height.
        Host.mouse = new Vector3(viewport.x * Host.Width, viewport.y * Host.Height);
        Host.Step();
    }

    static void Drag(float dx, float dy)
    {
        Host.mouseButton = true;
        Host.Step();
        // Ten frames of a tenth each: "drag 100 0" moves 10 pixels a frame with the button down.
        for (int i = 0; i < 10; i++)
        {
            Host.mouse += new Vector3(dx / 10, dy / 10);
            Host.Step();
        }
        Host.mouseButton = false;
    }

    static void Keys(KeyCode held, KeyCode pressed)
    {
        // The held key is down one frame before the second joins it, so a combination sees its
        // first key already held; both are released after.
        Host.keys.Add(held);
        Host.Step();
        Host.keys.Add(pressed);
        Host.Step();
        Host.keys.Clear();
    }

    static void Slide(string what, float value)
    {
        Slider slider = Find(what)?.GetComponent<Slider>();
        if (slider != null) slider.value = value;
        else Console.WriteLine($"no slider called {what}");
    }

    static void Wait(float seconds)
    {
        // Starts at 1 because Run steps once more after: "wait 2" makes 119 frames here plus that
        // one, 120 frames of 1/60 s. Zero or less waits only Run's frame.
        for (int i = 1; i < seconds * 60; i++) Host.Step();
    }
}
