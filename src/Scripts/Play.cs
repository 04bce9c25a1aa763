/*
 * Plays short one-shot sound effects through a pool of AudioSources held on a single persistent
 * object. Awake keeps the first instance, grabs its AudioSources into a static array and preloads
 * three clips. Every other clip is loaded from Resources on first use and cached in a static field
 * or array slot. Each public static method resolves its clip and hands it to Sound, so these
 * methods depend on Awake having run. Monster maps a Tile value to one of the effects.
 */
using UnityEngine;

public class Play : MonoBehaviour
{
    /// <summary>
    /// Shared mute flag: Player.Load sets it from the MUTE key, Music.ToggleMute flips it, and
    /// Sound checks it before every effect.
    /// </summary>
    public static bool mute;
    static Play ent = null;

    static AudioSource[] sources;
    static AudioClip[] coughs, purrs, screams, fizzles;
    static AudioClip success, ice, chime, laugh, growl, victory, fail, flyin, chain, spring, explosion, swoosh;

    void Awake ()
    {
        if (ent != null)
        {
            Destroy (gameObject);
            return;
        }
        ent = this;
        DontDestroyOnLoad (gameObject);

        sources = GetComponents<AudioSource> ();
        // Array sizes fix how many numbered variants each random picker chooses from; for example,
        // 10 purrs means Purr_0 through Purr_9 can be requested.
        purrs = new AudioClip[10];
        screams = new AudioClip[6];
        fizzles = new AudioClip[5];

        spring = Resources.Load ("Sounds/Spring") as AudioClip;
        explosion = Resources.Load ("Sounds/Explosion") as AudioClip;
        swoosh = Resources.Load ("Sounds/Swoosh") as AudioClip;
    }

    public static void Robot ()
    {
        // Random.Range with ints excludes the upper bound, so i is always a valid index. A slot
        // that is still empty, or whose load returned nothing, is loaded again the next time that
        // index is picked.
        int i = Random.Range (0, fizzles.Length);
        if (!fizzles [i])
        {
            fizzles [i] = Resources.Load ("Sounds/Fizz_" + i) as AudioClip;
        }
        Sound (fizzles [i]);
    }

    public static void Long ()
    {
        int i = Random.Range (0, screams.Length);
        if (!screams [i])
        {
            screams [i] = Resources.Load ("Sounds/Scream_" + i) as AudioClip;
        }
        Sound (screams [i]);
    }

    public static void Short ()
    {
        int i = Random.Range (0, purrs.Length);

        if (!purrs [i])
        {
            purrs [i] = Resources.Load ("Sounds/Purr_" + i) as AudioClip;
        }
        Sound (purrs [i]);
    }

    public static void Cough ()
    {
        // Unlike the other pickers, this one loads both cough clips together on the first call,
        // and the array's null check stands in for per-slot checks.
        if (coughs == null)
        {
            coughs = new AudioClip[2];
            coughs [0] = Resources.Load ("Sounds/Cough_0") as AudioClip;
            coughs [1] = Resources.Load ("Sounds/Cough_1") as AudioClip;
        }

        Sound (coughs [Random.Range (0, 2)]);

    }

    public static void Laugh ()
    {
        if (!laugh)
        {
            laugh = Resources.Load ("Sounds/Laugh") as AudioClip;
        }
        Sound (laugh);
    }

    public static void Growl ()
    {
        if (!growl)
        {
            growl = Resources.Load ("Sounds/Growl") as AudioClip;
        }
        Sound (growl);
    }

    public static void Success ()
    {
        if (!success)
        {
            success = Resources.Load ("Sounds/Success") as AudioClip;
        }
        Sound (success);
    }

    public static void Ice ()
    {
        if (!ice)
        {
            ice = Resources.Load ("Sounds/Ice") as AudioClip;
        }
        Sound (ice);
    }

    public static void Chime ()
    {
        if (!chime)
        {
            chime = Resources.Load ("Sounds/Chime") as AudioClip;
        }
        Sound (chime);

    }

    public static void Chain ()
    {
        if (!chain)
        {
            chain = Resources.Load ("Sounds/Chain") as AudioClip;
        }
        Sound (chain);
    }

    public static void Victory ()
    {
        if (!victory)
        {
            victory = Resources.Load ("Sounds/Victory") as AudioClip;
        }
        Sound (victory);
    }

    public static void Fail ()
    {
        if (!fail)
        {
            fail = Resources.Load ("Sounds/Fail") as AudioClip;
        }
        Sound (fail);
    }

    public static void FlyIn ()
    {
        if (!flyin)
        {
            flyin = Resources.Load ("Sounds/FlyIn") as AudioClip;
        }
        Sound (flyin);
    }

    /// <summary>
    /// These three methods do no lazy loading and rely on the clips loaded in Awake.
    /// </summary>
    public static void Swoosh ()
    {
        Sound (swoosh);
    }
    public static void Explosion ()
    {
        Sound (explosion);
    }
    public static void Spring ()
    {
        Sound (spring);
    }

    /// <summary>
    /// Tiles without a dedicated sound fall back to a random purr through Short.
    /// </summary>
    public static void Monster (Tile type)
    {
        switch (type)
        {
            case Tile.GLIME:
                Robot ();
                break;
            case Tile.COUGH:
                Cough ();
                break;
            case Tile.FANG:
                Growl ();
                break;
            case Tile.WORM:
                Chain ();
                break;
            case Tile.ZUB:
                Laugh ();
                break;
            default:
                Short ();
                break;
        }
    }

    /// <summary>
    /// When mute is set, nothing plays. Otherwise the clip goes to the first source that is not
    /// playing, and if every source is busy the sound is dropped. The number of AudioSource
    /// components therefore caps how many effects can overlap.
    /// </summary>
    static void Sound (AudioClip clip)
    {
        if (mute)
        {
            return;
        }
        for (int i = 0; i < sources.Length; i++)
        {
            if (!sources [i].isPlaying)
            {
                sources [i].clip = clip;
                sources [i].Play ();
                break;
            }
        }
    }
}
