/*
 * Parses typed lines and drives the loaded scene with them: wait runs frames of the engine loop,
 * press calls a method on a component found by its type, slide sets a named slider, load rebuilds
 * a scene, and show prints the visible Canvas parts, the sounds played and PLAYER's position. Do
 * catches and prints any failure inside a command, such as a missing word, so the input loop
 * carries on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: wait S, press Type Method [argument] [n], slide Name value, load Scene, show.
/// </summary>
public static class Commands
{
    public static void Do(string line)
    {
        // Repeated spaces count as one separator, and a blank line gives no words and is skipped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words[1])); break;
                case "press": Press(words); break;
                case "slide": GameObject.Find(words[1]).GetComponent<Slider>().value = Number(words[2]); break;
                case "load": Application.LoadLevel(words[1]); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            // Invoke wraps whatever the pressed method throws, so the inner message is printed
            // when there is one.
            Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>Calls a public method on the n-th active component of the type, as a button's click does.</summary>
    static void Press(string[] words)
    {
        Type type = typeof(Control).Assembly.GetType(words[1]);
        MethodInfo method = type.GetMethod(words[2]);
        ParameterInfo[] parameters = method.GetParameters();
        // Each parameter takes the next word in order. For a one-parameter method, word 3 is its
        // argument and word 4, if present, is n.
        object[] args = parameters.Select((p, i) => Convert.ChangeType(words[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        int n = words.Length > 3 + args.Length ? int.Parse(words[3 + args.Length]) : 0;
        // Only exact type matches count, so subclasses are not found. An n past the last match
        // makes ElementAt throw, and Do reports it.
        method.Invoke(UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.GetType() == type).ElementAt(n), args);
    }

    /// <summary>Prints what the player sees: the Canvas's active parts, the sounds last played and PLAYER's position.</summary>
    public static void Show()
    {
        foreach (Transform t in GameObject.Find("Canvas").GetComponentsInChildren<Transform>().Skip(1))
        {
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            Slider slider = t.GetComponent<Slider>();
            if ((text && !text.enabled) || (image && !image.enabled)) continue;
            Console.WriteLine("  " + t.name + (text ? ": " + (text.text ?? "").Replace("\n", " | ") : "")
                + (image ? " (fill " + image.fillAmount.ToString("0.00") + ")" : "") + (slider ? " = " + slider.value : ""));
        }
        foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.played))
        {
            Console.WriteLine("  sound " + a.name + ": " + a.played.name);
        }
        GameObject player = GameObject.Find("PLAYER");
        if (player) Console.WriteLine("  PLAYER at " + player.transform.position);
    }
}
