/*
 * Plays the game's audio through one persistent object that owns two AudioSources: a looping one
 * for background music and one for short effects. Other scripts reach it through the static
 * instance property. They switch music with playSoundLoop and fire effects through the per-sound
 * methods. Music and effects can be muted, unmuted or given a new volume separately.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private static SoundManager _instance;
    public AudioSource audioLoop;
    public AudioSource audioFX;

    public AudioClip loopTitle;
    public AudioClip loopGame;
    public AudioClip clickSound;
    public AudioClip storeSound;
    public AudioClip jumpSound;
    public AudioClip hitSound;
    public AudioClip readySound;
    public AudioClip goSound;
    public AudioClip buySound;
    public AudioClip starSound;
    public AudioClip itemSound;
    public AudioClip feverSound;
    public AudioClip hitBarrierSound;

    /// <summary>
    /// Looks the component up in the scene on first use and caches it; the lookup gives null until
    /// a SoundManager exists.
    /// </summary>
    public static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        // The object survives scene loads, so the two sources created below keep playing across
        // scenes.
        DontDestroyOnLoad(this.gameObject);
        audioLoop = gameObject.AddComponent<AudioSource>();
        audioFX = gameObject.AddComponent<AudioSource>();

        audioLoop.loop = true;
        audioLoop.volume = .5f;
    }

    /// <summary>
    /// Stopping the effect source first cuts off any effect still playing on it before the new clip
    /// starts.
    /// </summary>
    public void playSFX(AudioClip sfx)
    {
        if (audioFX != null)
        {
            audioFX.Stop();
        }

        audioFX.PlayOneShot(sfx);
    }

    public void playSoundLoop(string type)
    {
        if (audioLoop != null)
        {
            audioLoop.Stop();
        }

        // Any type other than these two leaves the previous clip in place, so that clip restarts
        // from the beginning.
        if (type == "title")
        {
            audioLoop.clip = loopTitle;
        }
        else if (type == "game")
        {
            audioLoop.clip = loopGame;
        }

        audioLoop.Play();
    }

    /// <summary>
    /// Only the music source changes; effects keep their own volume.
    /// </summary>
    public void setVolume(float vol)
    {
        audioLoop.volume = vol;
    }

    public void clickSFX()
    {
        audioFX.PlayOneShot(clickSound);
    }

    public void storeSFX()
    {
        audioFX.PlayOneShot(storeSound);
    }

    public void jumpSFX()
    {
        audioFX.PlayOneShot(jumpSound);
    }
    public void hitSFX()
    {
        audioFX.PlayOneShot(hitSound);
    }

    public void readySFX()
    {
        audioFX.PlayOneShot(readySound);
    }

    public void goSFX()
    {
        audioFX.PlayOneShot(goSound);
    }

    public void buySFX()
    {
        audioFX.PlayOneShot(buySound);
    }

    public void starSFX()
    {
        audioFX.PlayOneShot(starSound);
    }

    public void itemSFX()
    {
        audioFX.PlayOneShot(itemSound);
    }

    public void feverSFX()
    {
        audioFX.PlayOneShot(feverSound);
    }

    public void hitBarrierSFX()
    {
        audioFX.PlayOneShot(hitBarrierSound);
    }
    public void MuteSoundLoop()
    {
        audioLoop.mute = true;
    }
    public void MuteSoundSFX()
    {
        audioFX.mute = true;
    }
    public void OpenSoundLoop()
    {
        audioLoop.mute = false;
    }
    public void OpenSoundSFX()
    {
        audioFX.mute = false;
    }
}
