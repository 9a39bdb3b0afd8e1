/*
 * Central audio and vibration switchboard that survives scene loads. Sound, music and vibration
 * preferences are read from PlayerPrefs on Awake, flipped by the Toggle methods and written
 * straight back, and the playback helpers consult them before acting. Background music follows
 * Common.stateMusicBG: callers set the state, then call PlayTheme, which unmutes and starts the
 * matching theme while muting the other four.
 */
using UnityEngine;
using System.Collections;

public class Audio : MonoBehaviour
{
    private static Audio _instance;
    // Config
    public bool isVolumeSound = false;
    public bool isVolumeMusic = false;
    public bool isVibrate = false;

    // Sound
    public AudioSource themeMenu;
    public AudioSource themeGame;
    public AudioSource themeGameWithoutPrelude;
    public AudioSource themeGameover;
    public AudioSource themeStartContinue;

    public AudioSource click;

    public AudioSource score;

    public AudioSource scoreSpecial;
    public AudioSource heartItem;

    public AudioSource crash;
    public AudioSource crash2;
    public AudioSource crash3;
    public AudioSource crash4;
    public AudioSource crash5;

    public AudioSource move;
    public AudioSource roboStart;
    public AudioSource wallSound;
    public AudioSource rewind;

    public AudioSource move_left;
    public AudioSource move_right;

    public AudioSource menu_start;
    public AudioSource menu_smallButton;
    public AudioSource menu_onoffButton;
    public AudioSource menu_backButton;
    public AudioSource ingame_startButton;
    public AudioSource ingame_continueButton;
    public AudioSource ingame_giveupButton;
    public AudioSource ingame_retryButton;
    public AudioSource ingame_watchads;

    public AudioSource gameover_FullHeart;
    public AudioSource gameover_NewHighscore;

    public AudioSource inGame_NewLevel;
    public AudioSource inGame_NewLevel_Sound;
    public AudioSource inGame_GetReady;

    // Flags
    bool firstLoadSound;
    bool firstLoadMusic;
    bool firstLoadVibrate;

	public static Audio instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<Audio>();
			
			return _instance;
		}
	}
	
	void Awake() {
        // A missing key defaults to 1, so sound, music and vibration all start enabled on a fresh
        // install.
        isVolumeSound = PlayerPrefs.GetInt("isVolumeSound", 1) == 1;
        isVolumeMusic = PlayerPrefs.GetInt("isVolumeMusic", 1) == 1;
        isVibrate = PlayerPrefs.GetInt("isVibrate", 1) == 1;
		
		// Keeps the object and its AudioSources alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

    public void StopSound(AudioSource source)
    {
        source.Stop();
    }

    public void PlaySound(AudioSource source)
    {
        if (isVolumeSound)
        {
            source.Play();
        }
    }

    /// <summary>
    /// Plays only while sound effects are switched off, the reverse of PlaySound.
    /// </summary>
    public void PlaySoundOpposite(AudioSource source)
    {
        if (!isVolumeSound)
        {
            source.Play();
        }
    }

    public void PlaySoundAnyway(AudioSource source)
    {
        source.Play();
    }

    /// <summary>
    /// Skips the call when the source is already playing, so rapid repeats do not restart the clip
    /// from its start.
    /// </summary>
    public void PlaySoundOnlyNotPlay(AudioSource source)
    {
        if (isVolumeSound && !source.isPlaying)
        {
            source.Play();
        }
    }

    public void PlaySoundDelay(AudioSource source, float delay)
    {
        StartCoroutine(playSound(source, delay));
    }

    /// <summary>
    /// The sound setting is checked when the delay ends, not when the call is made, so turning
    /// sound off during the wait suppresses the sound.
    /// </summary>
    IEnumerator playSound(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySound(source);
    }

    /// <summary>
    /// Does nothing while music is off. Themes other than the chosen one are muted rather than
    /// stopped, so any that were playing keep running silently.
    /// </summary>
    public void PlayTheme(float delay = 0)
    {
        if (isVolumeMusic)
		{
			switch (Common.stateMusicBG)
	        {
	            case Common.StateMusic.GameNotPrelude:
	                themeMenu.mute = true;
	                themeGame.mute = true;
	                themeGameover.mute = true;
	                themeGameWithoutPrelude.mute = false;
	                themeStartContinue.mute = true;
                    // PlayDelayed starts the chosen theme after delay seconds; the default of 0
                    // starts it at once.
                    themeGameWithoutPrelude.PlayDelayed(delay);
	                break;
	            case Common.StateMusic.Game:
	                themeGameWithoutPrelude.mute = true;
	                themeMenu.mute = true;
	                themeGame.mute = false;
	                themeGameover.mute = true;
	                themeStartContinue.mute = true;
                    themeGame.PlayDelayed(delay);
	                break;
	            case Common.StateMusic.Gameover:
	                themeGameWithoutPrelude.mute = true;
	                themeMenu.mute = true;
	                themeGame.mute = true;
	                themeGameover.mute = false;
	                themeStartContinue.mute = true;
                    themeGameover.PlayDelayed(delay);
	                break;
	            case Common.StateMusic.Menu:
	                themeGameWithoutPrelude.mute = true;
	                themeMenu.mute = false;
	                themeGame.mute = true;
	                themeGameover.mute = true;
	                themeStartContinue.mute = true;
                    themeMenu.PlayDelayed(delay);
	                break;
	            case Common.StateMusic.Continue:
	                themeGameWithoutPrelude.mute = true;
	                themeMenu.mute = true;
	                themeGame.mute = true;
	                themeGameover.mute = true;
	                themeStartContinue.mute = false;
                    themeStartContinue.PlayDelayed(delay);
	                break;
	            case Common.StateMusic.None:
	                // State None silences every theme via StopThemeMusic; unknown states change
	                // nothing.
	                StopThemeMusic();
	                break;
	            default:
	                break;
	        }
		}
    }

    /// <summary>
    /// Mutes all five themes without stopping them, so their playback positions keep advancing.
    /// </summary>
    public void StopThemeMusic()
    {
        themeMenu.mute = true;
        themeGame.mute = true;
        themeGameover.mute = true;
        themeGameWithoutPrelude.mute = true;
        themeStartContinue.mute = true;
    }

    public void Vibrate()
    {
        if (isVibrate)
        {
            Handheld.Vibrate();
        }
    }

    public void ToggleSound()
    {
        isVolumeSound = !isVolumeSound;
        PlayerPrefs.SetInt("isVolumeSound", isVolumeSound ? 1 : 0);
    }

    public void ToggleMusic()
    {
        isVolumeMusic = !isVolumeMusic;
        // Only the menu theme follows the new setting here; the other themes keep their mute flags
        // until the next PlayTheme or StopThemeMusic.
        themeMenu.mute = !isVolumeMusic;
        // Starts the menu theme if it is not already running, even when music was just turned off,
        // in which case it plays muted.
        if (!themeMenu.isPlaying)
            themeMenu.Play();
        PlayerPrefs.SetInt("isVolumeMusic", isVolumeMusic ? 1 : 0);
    }

    public void ToggleVibrate()
    {
        isVibrate = !isVibrate;
        // A single vibration confirms the switch when it is turned on.
        if (isVibrate)
        {
            Handheld.Vibrate();
        }
        PlayerPrefs.SetInt("isVibrate", isVibrate ? 1 : 0);
    }

    /// <summary>
    /// Stop then Play rewinds the game theme to its start; nothing happens while music is off.
    /// </summary>
    public void RestartStartThemeMusic()
    {
        if (isVolumeMusic)
        {
            themeGame.Stop();
            themeGame.Play();
        }
    }
}
