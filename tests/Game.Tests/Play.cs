/*
 * Resets the program's shared static state before each test and captures what it prints. The
 * static constructor starts the local promotion server once and points http_proxy at it. Each
 * constructor then sets a fresh data directory, an Android device with a silent microphone and
 * cleared module statics, installs the scenes, stops their audio and redirects Console last.
 * Dispose puts Console back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh on the host's scenes: new saved data, no voice, the device.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The Console.Out from before redirection, which Dispose restores.
    /// </summary>
    readonly TextWriter console = Console.Out;

    static Play()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + PromoServer.Start());
    }

    protected Play()
    {
        // A new GUID directory for each test, so saved data starts empty.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Application.platform = RuntimePlatform.Android;
        Application.isEditor = false;
        Microphone.source = null;
        Microphone.devices = new[] { "Microphone" };
        Screen.width = 1920;
        GameValue.login = false;
        GameMode.mode = GameMode.MODE_LEVEL;
        Ground.groundGenNum = 1;
        // These private statics survive scene loads, so they are reset through reflection.
        Static(typeof(StartController), "showPromotioned", false);
        Static(typeof(PromotionHttp), "infos", null);
        Static(typeof(Controller), "failCount", 1);
        Scenes.Install();
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) source.isPlaying = false;
        Console.SetOut(output);
    }

    public void Dispose() { Console.SetOut(console); }

    static void Static(Type type, string field, object value)
    {
        // Finds only static non-public fields. A wrong name makes GetField return null, and
        // SetValue then throws.
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>What the program wrote since the last call.</summary>
    protected string Output()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>
    /// Unlike Output, this leaves the captured text in place, so Until can poll it and a later
    /// Output still returns it.
    /// </summary>
    protected bool Said(string text) { return output.ToString().Contains(text); }

    /// <summary>Runs frames until done, for at most the given game time; paced runs leave fetches real time.</summary>
    protected static bool Until(Func<bool> done, float seconds = 10, bool paced = false)
    {
        // The frame cap is seconds divided by the fixed step: with a 0.02 s step, 10 s allows 500
        // frames.
        for (int frame = 0; frame * Time.fixedDeltaTime < seconds; frame++)
        {
            if (done()) return true;
            Engine.Step();
            // A short real sleep per frame gives fetches from the local server time to finish.
            if (paced) Thread.Sleep(5);
        }
        // A last check after the final frame, so a condition met by that frame still counts.
        return done();
    }

    protected static void Load(string scene) { Program.Load(scene); }
    protected static void Wait(float seconds) { Engine.Run(seconds); }
    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }
    protected static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>A voice for the microphone: (seconds, loudness) parts of a 440 Hz tone, as a 16-bit WAV.</summary>
    protected static string Voice(params float[] parts)
    {
        const int rate = 44100;
        string file = Path.Combine(Application.persistentDataPath, "voice.wav");
        // Each (seconds, loudness) pair adds seconds × 44100 samples of a sine scaled by loudness
        // × 32767. For example, Voice(1, 0, 0.4f, 0.95f) gives 44100 silent samples and then 17640
        // loud ones. A trailing odd value is ignored.
        short[] samples = Enumerable.Range(0, parts.Length / 2)
            .SelectMany(p => Enumerable.Range(0, (int)(parts[2 * p] * rate)).Select(i => (short)(parts[2 * p + 1] * 32767 * Math.Sin(2 * Math.PI * 440 * i / rate))))
            .ToArray();
        using (var writer = new BinaryWriter(File.Create(file)))
        {
            // Char arrays write the four tag bytes bare, whereas Write(string) would add a length
            // prefix.
            writer.Write("RIFF".ToCharArray());
            // Standard mono 16-bit PCM WAV header: RIFF size is 36 plus the data bytes, then fmt
            // length 16, format 1, one channel, the rate, rate × 2 bytes per second, block align 2
            // and 16 bits.
            writer.Write(36 + samples.Length * 2);
            writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            writer.Write(rate * 2);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write("data".ToCharArray());
            writer.Write(samples.Length * 2);
            foreach (short s in samples) writer.Write(s);
        }
        return Microphone.source = file;
    }
}
