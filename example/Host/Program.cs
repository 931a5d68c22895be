using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part and no more: loads SceneStart and reads the player's input from standard input,
/// one command a line (click NAME, slide VALUE, wait SECONDS, load NAME, show). The optional WAV
/// file is the microphone.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Microphone.source = args.FirstOrDefault();
        Scenes.Install();
        Load(Constants.Scene.START);
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "slide": Slide(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "load": Load(arg); break;
            case "show": Show(); break;
            case "": break;
            default: Console.WriteLine("commands: click NAME, slide VALUE, wait SECONDS, load NAME, show"); break;
        }
    }

    /// <summary>Runs the frames of that time, at the pace of a clock, so fetches finish as they would.</summary>
    public static void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 1; frame <= Mathf.RoundToInt(seconds / Time.fixedDeltaTime); frame++)
        {
            Engine.Step();
            Thread.Sleep(Math.Max(0, (int)(frame * Time.fixedDeltaTime * 1000 - clock.ElapsedMilliseconds)));
        }
    }

    /// <summary>Opens a scene by name, as the editor does: it is built at the end of a frame.</summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>A button press: calls the public method on the active script that has it, unless its button is hidden.</summary>
    public static void Click(string method)
    {
        Scenes.buttons.RemoveAll(b => b == null);
        if (Scenes.buttons.Exists(b => b.name == method && !b.activeInHierarchy))
        {
            Console.WriteLine("the " + method + " button is hidden");
            return;
        }
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (m == null) continue;
            m.Invoke(script, null);
            return;
        }
        Console.WriteLine("no button for " + method);
    }

    /// <summary>Moves the sensitivity slider and calls what it is wired to.</summary>
    public static void Slide(float value)
    {
        Slider slider = Object.FindObjectOfType<Slider>();
        if (slider == null)
        {
            Console.WriteLine("no slider");
            return;
        }
        slider.value = value;
        Object.FindObjectOfType<Man>().sliderChange();
    }

    /// <summary>Prints the screen: each active text, and each active object with a Renderer with its position, and each image
    /// that shows a sprite.</summary>
    public static void Show()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>()) Console.WriteLine(text.name + ": " + text.text);
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.sprite != null)) Console.WriteLine(image.name + " shows a " + image.sprite.rect.width + "x" + image.sprite.rect.height + " image");
        foreach (Renderer r in Object.FindObjectsOfType<Renderer>()) Console.WriteLine(r.name + " at " + r.transform.position);
    }
}
