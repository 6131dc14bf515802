/*
 * Lets the player change the music and sound volumes, the tutorial flag and the default camera,
 * and saves them when they leave. Start reads the saved values into private fields. Each OnGUI
 * pass draws the controls, which change only those fields. Pressing Back writes the fields to
 * PlayerPrefs and AudioController, then returns to the main menu.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour
{
    /// <summary>
    /// Pozycja opcji
    /// </summary>
    public Rect OptionRect;

    /// <summary>
    /// Pozycja lewego panelu różnych opcji
    /// </summary>
    public Vector2 optionsPos;

    /// <summary>
    /// Ofset dla lewo prawo
    /// </summary>
    public Vector2 optionsPadding;

    /// <summary>
    /// Rozmiar thumba suwaka
    /// </summary>
    public float sliderThumbSize;

    /// <summary>
    /// Pozycja przycisku do wstecz
    /// </summary>
    public Rect backButtonRect;

    /// <summary>
    /// Looked up from the UISkinManager singleton on every access, so the skin is never cached
    /// here.
    /// </summary>
    public GUISkin menuSkin
    {
        get
        {
            return SingletonMono<UISkinManager>.Instance.skinMenu;
        }
    }

    public GUISkin optionsMenuSkin
    {
        get
        {
            return SingletonMono<UISkinManager>.Instance.skinOption;
        }
    }

    /// <summary>
	/// Głośność dźwięków
	/// </summary>
	private float audioVolume;

    /// <summary>
    /// Głośność muzyki
    /// </summary>
    private float musicVolume;
	
	/// <summary>
	/// Czy jest samouczek
	/// </summary>
	private bool tutorial;

    /// <summary>
    /// Czy ma być privew kamera na tył
    /// </summary>
    private bool firstPersonCamera;
	
	/// <summary>
	/// Dzieje się raz pierwszy
	/// </summary>
	private void Start()
    {
		// If no value is saved, Tutorial defaults to 1 (on) and Camera to 0 (third person). Any
		// stored value other than 1 counts as off.
		tutorial = PlayerPrefs.GetInt("Tutorial", 1) == 1 ? true : false;
		firstPersonCamera = PlayerPrefs.GetInt("Camera", 0) == 1 ? true : false;
		// LoadVolumes runs before SoundVolume and MusicVolume are read, so the sliders start from
		// the loaded values.
		AudioController.LoadVolumes();
		audioVolume = AudioController.SoundVolume;
		musicVolume = AudioController.MusicVolume;
    }

    /// <summary>
	/// Wywoływane zawsze, gdy się rysuje GUI
	/// </summary>
	private void OnGUI()
    {
        GUI.skin = SingletonMono<UISkinManager>.Instance.skinMenu;
        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true, false),
			"Back"))
		{
			// This is the only place the edited fields are written out. The volumes are assigned
			// to AudioController before SaveVolumes is called.
			PlayerPrefs.SetInt("Tutorial", tutorial ? 1 : 0);
            PlayerPrefs.SetInt("Camera", firstPersonCamera ? 1 : 0);
			AudioController.SoundVolume = audioVolume;
			AudioController.MusicVolume = musicVolume;
			AudioController.SaveVolumes();
			// SetUiType hides this screen's menu and shows the main menu.
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);

            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            parameters.Add("Tutorial", tutorial ? "On" : "Off");
            parameters.Add("Camera", firstPersonCamera ? "1stPerson" : "3rdPerson");
            parameters.Add("SoundVolume", audioVolume.ToString());
            parameters.Add("MusicVolume", musicVolume.ToString());
		}

        GUI.skin = SingletonMono<UISkinManager>.Instance.skinOption;
        GUIStyle labelStyle = new GUIStyle
        {
            font = menuSkin.font,
            fontSize = menuSkin.label.fontSize,
            alignment = TextAnchor.UpperRight,
            normal = { textColor = Color.white }
        };

        GUIStyle valuesStyle = new GUIStyle
        {
            font = menuSkin.font,
            fontSize = menuSkin.label.fontSize,
            alignment = TextAnchor.UpperLeft,
            normal = { textColor = new Color(1.0f, 0.75f, 0.15f) }
        };

		// These lines change the shared option skin on every frame. The thumb is 2 units wider
		// than the slider thumb size before scaling.
		GUI.skin.horizontalSliderThumb.fixedWidth = Tools.ScaleScalar(sliderThumbSize + 2f);
		GUI.skin.horizontalSliderThumb.fixedHeight = Tools.ScaleScalar(sliderThumbSize);
		// The top padding is the negative ceiling of the scaled fifth of the thumb size. For
		// example, if it scales to 5.2, the padding is -6.
		GUI.skin.horizontalSlider.padding = new RectOffset(0, 0, -Mathf.CeilToInt(Tools.ScaleScalar(sliderThumbSize / 5)), 0);

		// Each row adds optionsPadding.y. With optionsPos.y 100 and a padding of 60, the rows
		// start at 100, 160, 220 and 280. Labels sit at optionsPos.x minus optionsPadding.x, and
		// controls at plus.
		float yOffset = 0;

		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + yOffset, 200, 50, true, false), "Music", labelStyle);
		// The slider rect starts 18 units below the row top. The value is kept between 0 and 1.
		musicVolume = GUI.HorizontalSlider(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + yOffset + 18, 135, 18, true, false), musicVolume, 0f, 1f);
		yOffset += optionsPadding.y;

		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + yOffset, 200, 50, true, false), "Sound", labelStyle);
		audioVolume = GUI.HorizontalSlider(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + yOffset + 18, 135, 18, true, false), audioVolume, 0f, 1f);
		yOffset += optionsPadding.y;

		GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x + 20, optionsPos.y + yOffset, 200, 50, true, false), "Tutorial", labelStyle);

        GUI.skin = optionsMenuSkin;
        // Each click flips the flag, and the button caption shows the current state.
        if (AudioController.ButtonSound(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + yOffset + 5, 120, 45, true, false), tutorial ? "On" : "Off"))
		{
			tutorial = !tutorial;
		}
        yOffset += optionsPadding.y;

        
        GUI.skin = menuSkin;
        GUI.Label(Tools.ScaledRect(optionsPos.x - optionsPadding.x + 20, optionsPos.y + yOffset, 200, 50, true, false), "Default Camera", labelStyle);

        GUI.skin = optionsMenuSkin;
		// The caption "1" stands for first-person camera and "3" for third-person.
		if (AudioController.ButtonSound(Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + yOffset + 8, 120, 45, true, false), firstPersonCamera ? "1" : "3"))
		{
            firstPersonCamera = !firstPersonCamera;
		}		
    }
}
