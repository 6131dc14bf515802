using UnityEngine;

/// <summary>
/// Plays the bottle pickup sound: each bottle of a streak a little higher, a new streak from the
/// start.
/// </summary>
public class BottlesSoundsController : SingletonMono<BottlesSoundsController>
{
	private const float PitchStep = 0.05f;
	private const float MaxPitch = 2f;

	private AudioSource source;
	private float pitch = 1f;

	public static void PlayNext()
	{
		Instance.Play(Mathf.Min(Instance.pitch + PitchStep, MaxPitch));
	}

	public static void PlayNew()
	{
		Instance.Play(1f);
	}

	private void Play(float newPitch)
	{
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		pitch = newPitch;
		source.clip = SoundsProperties.Instance.bottlesSound;
		source.volume = AudioController.SoundVolume;
		source.pitch = pitch;
		source.Play();
	}
}
