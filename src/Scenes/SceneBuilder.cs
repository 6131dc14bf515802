using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands in for the two scene files: registers the builders of level 0 (the menus) and level 1
/// (the game) with the engine, and holds what both builders share.
/// </summary>
public static class SceneBuilder
{
	public static void Register()
	{
		Host.RegisterLevel(0, MenuScene.Build);
		Host.RegisterLevel(1, GameScene.Build);
	}

	public static GameObject Create(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Create(string name)
	{
		return Create(name, null, Vector3.zero);
	}

	/// <summary>
	/// Blank placeholder art.
	/// </summary>
	public static Texture2D Art(string name)
	{
		return new Texture2D(64, 64) { name = name };
	}

	public static MenuScreen Menu(string name, string title, Transform parent)
	{
		MenuScreen menu = Create(name, parent, new Vector3(0, 0, 0)).AddComponent<MenuScreen>();
		menu.background = Art(name + "-background");
		menu.header = new MenuScreen.MenuText { position = new Vector2(0, 40), text = title };
		menu.scrollSmoothness = 5;
		return menu;
	}

	public static void Sounds()
	{
		SoundsProperties sounds = Create("SoundsProperties").AddComponent<SoundsProperties>();
		sounds.buttonsSound = new AudioClip { name = "button" };
		sounds.trainSound = new AudioClip { name = "train" };
		sounds.tigerPowerSound = new AudioClip { name = "tiger-power" };
		sounds.magnetSound = new AudioClip { name = "magnet" };
		sounds.bottleHugeSound = new AudioClip { name = "bottle-huge" };
		sounds.bottlesSound = new AudioClip { name = "bottles" };
		sounds.roosterSound = new AudioClip { name = "rooster" };
		sounds.crashSound = new AudioClip { name = "crash" };
		sounds.highscoreSound = new AudioClip { name = "highscore" };
		sounds.rebirthAudio = new AudioClip { name = "rebirth" };
	}

	/// <summary>
	/// The objects that both scenes hold: sounds, audio, input and stats.
	/// </summary>
	public static void Common()
	{
		Sounds();
		GameObject listener = Create("AudioListener");
		AudioController audio = Create("AudioController").AddComponent<AudioController>();
		audio.listener = listener.AddComponent<AudioListener>();
		Create("InputController").AddComponent<InputController>();
		Create("StatsController").AddComponent<StatsController>();
	}
}
