// Stand-in for the Unity engine's audio and the device's microphone (neither can be had here).
// The speaker is standard output; the microphone records the samples of a WAV file (16-bit PCM)
// set as its source, at the stand-in's clock, or silence when none is set.
using System;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, frequency;
        internal Func<int, float> sample = i => 0;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++) data[i] = sample((offsetSamples + i) % samples);
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, isPlaying;

        public void Play()
        {
            isPlaying = true;
            Speak(clip, loop ? " (looping)" : "");
        }

        public void PlayOneShot(AudioClip clip) { Speak(clip, ""); }

        static void Speak(AudioClip clip, string how)
        {
            Console.WriteLine(clip == null ? "[speaker] error: no clip to play" : "[speaker] play " + clip.name + how);
        }
    }

    public static class Microphone
    {
        /// <summary>The WAV file the microphone hears; set by the host or a test.</summary>
        public static string source;
        /// <summary>The device's microphones; with none, Start records nothing, as on a device without one.</summary>
        public static string[] devices = { "Microphone" };
        static float[] wav = new float[0];
        static int wavRate = 1;
        static AudioClip recording;
        static float startTime;
        static bool loop;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (devices.Length == 0) return null;
            Read();
            Microphone.loop = loop;
            startTime = Time.time;
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            AudioClip clip = recording;
            // Each place of the clip holds the newest sample recorded there.
            clip.sample = p =>
            {
                int recorded = Recorded(), i = recorded - 1 - ((recorded - 1 - p) % clip.samples + clip.samples) % clip.samples;
                long w = (long)i * wavRate / clip.frequency;
                return i < 0 || w >= wav.Length ? 0 : wav[w];
            };
            return clip;
        }

        public static void End(string deviceName) { recording = null; }

        public static bool IsRecording(string deviceName) { return recording != null && (loop || Recorded() < recording.samples); }

        public static int GetPosition(string deviceName)
        {
            if (recording == null) return 0;
            int recorded = Recorded();
            return loop ? recorded % recording.samples : Math.Min(recorded, recording.samples);
        }

        // The device has recorded up to the end of the current frame.
        static int Recorded() { return (int)((Time.time + Time.deltaTime - startTime) * recording.frequency); }

        static void Read()
        {
            wav = new float[0];
            if (source == null) return;
            using (var reader = new BinaryReader(File.OpenRead(source)))
            {
                reader.ReadBytes(12);
                int channels = 1;
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        reader.ReadInt16();
                        channels = reader.ReadInt16();
                        wavRate = reader.ReadInt32();
                        reader.ReadBytes(size - 8);
                    }
                    else if (id == "data")
                    {
                        wav = new float[size / 2 / channels];
                        for (int i = 0; i < wav.Length; i++)
                        {
                            wav[i] = reader.ReadInt16() / 32768f;
                            reader.ReadBytes(2 * (channels - 1));
                        }
                        return;
                    }
                    else reader.ReadBytes(size);
                }
            }
        }
    }
}
