using UnityEngine;
using System.Collections.Generic;

public class StatsMenuController : MonoBehaviour
{
    /// <summary>
    /// Pozycja nagłówka
    /// </summary>
    public Rect headerRect;

    /// <summary>
    /// Nazwa statystyki dla pojedyńczego przebiegu
    /// </summary>
    public Rect singleHeaderRect;

    /// <summary>
    /// Pozycja tekstu dla singiel run
    /// </summary>
    public Rect singleTextRect;

    /// <summary>
    /// Odległość w poziomie i pionie dla wyświetlania singlu
    /// </summary>
    public Vector2 singleTextPadding;

    /// <summary>
    /// Pozycja w pionie opisu wszystkich statystyk
    /// </summary>
    public Rect totalHeaderRect;

    /// <summary>
    /// Pozycja tekstu w pionie dla all time
    /// </summary>
    public Rect totalTextRect;

    /// <summary>
    /// Odległość w poziomie i pionie dla wyświetlania całkowitego
    /// </summary>
    public Vector2 totalTextPadding;

    /// <summary>
    /// Pozycja w pionie opisu przycisku
    /// </summary>
    public Rect buttonBackRect;

    /// <summary>
    /// Pobiera domyślny skin Menu
    /// </summary>
    public GUISkin menuSkin { get { return SingletonMono<UISkinManager>.Instance.skinMenu; } }

    public GUISkin inGameSkin { get { return SingletonMono<UISkinManager>.Instance.skinInGame; } }

	/// <summary>
	/// Dzieje się raz pierwszy
	/// </summary>
	private void Start()
    {
	}

    /// <summary>
	/// Wywoływane zawsze, gdy się rysuje GUI
	/// </summary>
	private void OnGUI()
    {
        GUI.skin = menuSkin;
        GUIStyle titleStyle = new GUIStyle
        {
            font = menuSkin.font,
            fontSize = menuSkin.label.fontSize,
            alignment = TextAnchor.MiddleCenter,
			normal = { textColor = new Color(1.0f, 0.75f, 0.15f) }
        };

		GUI.Label(Tools.ScaleRect(singleHeaderRect, true, false), "Single Run", titleStyle);

        var singleRunStats = new Dictionary<string, string>
        {
            { "Highest Score:", string.Format("{0:N0}", StatsController.Instance.HighestScore) },
            { "Longest Run:", string.Format("{0} m", StatsController.Instance.LongestFly) },
            { "Max Coins:", string.Format("{0}", StatsController.Instance.MaxBottles) }
        };
		MenuScreen.DisplayListPair(singleRunStats, menuSkin, inGameSkin.font, menuSkin.font, singleTextRect, singleTextPadding);

		GUI.Label(Tools.ScaleRect(totalHeaderRect, true, false), "All Time", titleStyle);

        var allTimeStats = new Dictionary<string, string>
        {
            { "Total Games:", string.Format("{0}", StatsController.Instance.TotalGames) },
            { "Total Distance:", string.Format("{0:N0}", StatsController.Instance.TotalDistance) },
            { "Total Coins:", string.Format("{0:N0}", StatsController.Instance.TotalBottles) }
        };
		MenuScreen.DisplayListPair(allTimeStats, menuSkin, inGameSkin.font, menuSkin.font, totalTextRect, totalTextPadding);

        if (AudioController.ButtonSound(Tools.ScaleRect(buttonBackRect, true, false), "Back"))
        {
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }
    }
}
