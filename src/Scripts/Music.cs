/*
 * Keeps one persistent music player alive across scene loads and crossfades between two tracks.
 * The menu track plays on the first AudioSource and the game track on the second. Awake claims the
 * static slot, sets the starting volumes and schedules LoadMusic, which loads both clips and
 * starts the menu track. OnLevelWasLoaded then swaps tracks when the scene named Main is entered
 * or left. The static sources array is shared with ToggleMute, which also reads and writes
 * Play.mute.
 */
using UnityEngine;
using System.Collections;

public class Music : MonoBehaviour
{

    public AudioClip home, main;

    private static Music entity;
    private static AudioSource[] sources;
    private static bool portrait;
    private static string lastLoadedLevel = string.Empty;

    void Awake ()
    {
        // A second copy arriving with a reloaded scene removes itself, so the first instance and
        // its static state keep playing.
        if (entity != null)
        {
            Destroy (gameObject);
            return;
        }
        entity = this;
        DontDestroyOnLoad (gameObject);

        // Needs at least two AudioSource components on this object: index 0 carries the menu track
        // and starts silent so it can fade in, and index 1 carries the game track.
        sources = GetComponents<AudioSource> ();
        sources [0].volume = 0;
        sources [1].volume = 0.5f;

        Invoke ("LoadMusic", 0.2f);

        portrait = Screen.height > Screen.width;
        transform.position = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0);
    }

    void Update ()
    {
        // Recenters on every frame in which the current orientation differs from the one recorded
        // in Awake.
        if (portrait != Screen.height > Screen.width)
        {
            transform.position = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    void LoadMusic ()
    {
        if (Play.mute)
        {
            sources [0].mute = sources [1].mute = true;
        }
        home = Resources.Load ("BassaIsland") as AudioClip;
        main = Resources.Load ("Dubakupado") as AudioClip;
        PlayMenuMusic ();
    }

    void PlayMenuMusic ()
    {
        sources [0].clip = home;
        sources [0].Play ();
        StopCoroutine ("DecreaseVolume0");
        StartCoroutine ("IncreaseVolume0");
    }

    void PlayGameMusic ()
    {
        sources [1].clip = main;
        sources [1].Play ();
        sources [1].volume = 0.5f;
        StopCoroutine ("DecreaseVolume1");
        StartCoroutine ("IncreaseVolume1");
    }

    /// <summary>
    /// Only transitions into or out of Main change tracks, so moving between two other scenes
    /// leaves the menu track running. lastLoadedLevel starts empty, so the first scene never counts
    /// as leaving Main.
    /// </summary>
    void OnLevelWasLoaded ()
    {
        if (Application.loadedLevelName == "Main")
        {
            // The opposite fade is stopped first so that two coroutines don't push the same volume
            // in opposite directions.
            StopCoroutine ("IncreaseVolume0");
            StartCoroutine ("DecreaseVolume0");
            PlayGameMusic ();
        } else if (lastLoadedLevel == "Main")
        {
            StopCoroutine ("IncreaseVolume1");
            StartCoroutine ("DecreaseVolume1");
            PlayMenuMusic ();
        }
        lastLoadedLevel = Application.loadedLevelName;
    }

    /// <summary>
    /// Fades in by 0.01 every 0.05 s, so a fade from 0 to 1 takes about 100 steps, roughly 5
    /// seconds. The Decrease routines drop 0.025 per step, so fading out from 1 takes about 40
    /// steps, roughly 2 seconds.
    /// </summary>
    IEnumerator IncreaseVolume0 ()
    {
        while (sources [0].volume < 1)
        {
            yield return new WaitForSeconds (0.05f);
            sources [0].volume += 0.01f;
        }
    }

    IEnumerator DecreaseVolume0 ()
    {
        while (sources [0].volume > 0)
        {
            yield return new WaitForSeconds (0.05f);
            sources [0].volume -= 0.025f;
        }
    }

    IEnumerator IncreaseVolume1 ()
    {
        while (sources [1].volume < 1)
        {
            yield return new WaitForSeconds (0.05f);
            sources [1].volume += 0.01f;
        }
    }

    IEnumerator DecreaseVolume1 ()
    {
        while (sources [1].volume > 0)
        {
            yield return new WaitForSeconds (0.05f);
            sources [1].volume -= 0.025f;
        }
    }

    /// <summary>
    /// Mute is stored as the presence of the MUTE key, which Player.Load reads back with HasKey, so
    /// deleting the key is what unmutes on the next run.
    /// </summary>
    public static void ToggleMute ()
    {
        sources [1].mute = sources [0].mute = Play.mute = !Play.mute;
        if (Play.mute)
        {
            PlayerPrefs.SetInt ("MUTE", 1);
        } else
        {
            PlayerPrefs.DeleteKey ("MUTE");
        }
    }
}
