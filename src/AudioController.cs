/*
 * Plays background music and one-shot sounds, and saves both volumes. Awake sets the static
 * Instance. Start creates the two AudioSources and loads the saved volumes, so the static play
 * methods and GUI helpers need a started instance. Update applies the music volume every frame.
 */
using UnityEngine;

public class AudioController : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so other scripts can use it from their own Start.
    /// </summary>
    public static AudioController Instance;
 
	public AudioListener listener;
	
	/// <summary>
	/// One shared source for every sound effect, so a new sound cuts off the previous one.
	/// </summary>
	private AudioSource source;

    [HideInInspector]
	public AudioSource musicSource;


    public static bool IsMusicEnabled
    {
        set;
        get;
    }

    public static float MusicVolume
    {
        set;
        get;
    }

    public static float SoundVolume
    {
        set;
        get;
    }

    /// <summary>
    /// Null when no SoundsProperties singleton exists.
    /// </summary>
    public AudioClip ButtonsSound { get { return SingletonMono<SoundsProperties>.Instance ? SingletonMono<SoundsProperties>.Instance.buttonsSound : null; } }
	
	void Awake()
    {
        Instance = this;     
    }

	// Use this for initialization
	void Start () 
    {
        IsMusicEnabled = true;

        // Music plays from the listener's object and does not loop; the caller must replay a track
        // for it to repeat.
        musicSource = listener.gameObject.AddComponent<AudioSource>();
        musicSource.loop = false;

        source = AudioController.Instance.gameObject.AddComponent<AudioSource>();

        LoadVolumes();
	}

    public static void SaveVolumes()
    {
        // The sound volume is stored under the key "AudioVolume", not "SoundVolume".
        PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        PlayerPrefs.SetFloat("AudioVolume", SoundVolume);
    }

    public static void LoadVolumes()
    {
        // First run, with no saved keys, gives music 1.0 and sound 0.5.
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1.0f);
        SoundVolume = PlayerPrefs.GetFloat("AudioVolume", 0.5f);
    }
	
	// Update is called once per frame
	void Update()
    {
        // Set every frame, so turning IsMusicEnabled off mutes at once while keeping MusicVolume
        // for when it is turned back on.
        musicSource.volume = IsMusicEnabled ? MusicVolume : 0.0f;
	}

    public static void PlaySound(AudioClip clip)
    {
        // Stopping first restarts the shared source with the new clip.
        Instance.source.Stop();
        Instance.source.clip = clip;
        Instance.source.volume = SoundVolume;
        // With the minimum distance at the maximum, distance rolloff gives no lowering of volume
        // inside the maximum range.
        Instance.source.minDistance = Instance.source.maxDistance;

        Instance.source.Play();
    }

    public static void PlayMusic(AudioClip clip)
    {
        Instance.musicSource.clip = clip;
        Instance.musicSource.Play();
    }

    public static void StopMusic()
    {
        Instance.musicSource.Stop();
    }

    public static void PlayButtonSound()
    {
        PlaySound(Instance.ButtonsSound);
    }
		
	/// <summary>
	/// GUI.Button draws the button and returns true only in the event where it was clicked, so the
	/// click sound plays once per click; like GUI.Button, it must be called from OnGUI.
	/// </summary>
	public static bool ButtonSound(Rect rect, Texture2D texture)
	{
		bool result = GUI.Button(rect, texture);
		
		if(result)
        {
			PlayButtonSound();
        }
		
		return result;
	}
	
	public static bool ButtonSound(Rect rect, string caption)
	{
		bool result = GUI.Button(rect, caption);
		
		if(result)
        {
			PlaySound(Instance.ButtonsSound);
        }
		
		return result;
	}
	
	public static bool ButtonSound(Rect rect, string caption, GUIStyle style)
	{
		bool result = GUI.Button(rect, caption, style);
		
		if(result)
        {
			PlaySound(Instance.ButtonsSound);
        }
		
		return result;
	}

}
