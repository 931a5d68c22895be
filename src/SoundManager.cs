/*
 * Provides one persistent sound player with a source for looping background music and one for
 * short effects. The static constructor builds it on first use of the class, and the play methods
 * then act on the shared instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public static SoundManager instance;

    private AudioSource oneShotAudio;
    private AudioSource bgAudio;

    private AudioClip click, bg, dead, success, jump;


    /// <summary>
    /// Runs on first access to SoundManager, so the first read of instance creates the object;
    /// DontDestroyOnLoad keeps it, its sources and clips alive across scene loads.
    /// </summary>
    static SoundManager()
    {
        GameObject go = new GameObject("SoundManager");
        DontDestroyOnLoad(go);

        instance = go.AddComponent<SoundManager>();

        instance.oneShotAudio = go.AddComponent<AudioSource>();
        instance.bgAudio = go.AddComponent<AudioSource>();

        // Loading with "as AudioClip" gives null if the asset is missing or is not an AudioClip.
        instance.click = Resources.Load("Musics/button") as AudioClip;
        instance.bg = Resources.Load("Musics/background") as AudioClip;
        instance.dead = Resources.Load("Musics/dead") as AudioClip;
        instance.success = Resources.Load("Musics/success") as AudioClip;
        instance.jump = Resources.Load("Musics/jump") as AudioClip;

        instance.bgAudio.clip = instance.bg;
        // The background track loops at volume 0.01, while effects play through the other source
        // at its default volume.
        instance.bgAudio.volume = 0.01f;
        instance.bgAudio.loop = true;
    }

    public void playBgMusic()
    {
        // The isPlaying check lets each visit to the start scene call this without restarting the
        // track.
        if (!bgAudio.isPlaying)
        {
            bgAudio.Play();
        }
    }

    public void playClick()
    {
        oneShotAudio.PlayOneShot(click);
    }

    public void playDead()
    {
        oneShotAudio.PlayOneShot(dead);
    }

    public void playSuccess()
    {
        oneShotAudio.PlayOneShot(success);
    }

    public void playJump()
    {
        oneShotAudio.PlayOneShot(jump);
    }

}
