using UnityEngine;

/// <summary>
/// Music and the game's sound effects. The music source keeps playing in menus; the effects source
/// pauses with the game.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	public AudioClip buttonClick;
	public float musicVolume = 0.5f;
	public float clickVolume = 1.0f;

	static SoundManager manager;
	AudioSource music;
	AudioSource effects;

	void Awake()
	{
		manager = this;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		music.volume = musicVolume;
		effects = gameObject.AddComponent<AudioSource>();
		// GameManager's Awake, before this one, has made EventManager's lists.
		EventManager.RegisterAction(PauseEffects, GameActionType.AudioPause);
		EventManager.RegisterAction(PlayEffects, GameActionType.AudioPlay);
	}

	void PauseEffects()
	{
		effects.Pause();
	}

	void PlayEffects()
	{
		effects.UnPause();
	}

	static void PlayMusic(AudioClip clip)
	{
		if (manager.music.clip == clip && manager.music.isPlaying) return;
		manager.music.clip = clip;
		manager.music.Play();
	}

	public static void PlayMenuMusic()
	{
		PlayMusic(manager.menuMusic);
	}

	public static void PlayGameMusic()
	{
		PlayMusic(manager.gameMusic);
	}

	public static void ButtonClick()
	{
		manager.music.PlayOneShot(manager.buttonClick, manager.clickVolume);
	}

	public static void PlaySound(AudioClip clip, float volume)
	{
		manager.effects.PlayOneShot(clip, volume);
	}
}
