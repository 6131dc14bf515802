using UnityEngine;

/// <summary>
/// The game's sound clips, set in the scene.
/// </summary>
public class SoundsProperties : SingletonMono<SoundsProperties>
{
	public AudioClip buttonsSound;
	public AudioClip trainSound;
	public AudioClip tigerPowerSound;
	public AudioClip magnetSound;
	public AudioClip bottleHugeSound;
	public AudioClip bottlesSound;
	public AudioClip roosterSound;
	public AudioClip crashSound;
	public AudioClip highscoreSound;
	public AudioClip rebirthAudio;
}
