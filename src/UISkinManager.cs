/*
 * Keeps one set of three GUI skins alive across scene loads, with font sizes scaled to the screen
 * height. Awake loads any unassigned skin from Resources and replaces each one with an
 * instantiated copy, so scaling never changes the shared asset. Start then scales every built-in
 * and custom style of each copy once. Sizes are authored for a 640 by 960 reference, and
 * GetFontSizeBaseOnResolution multiplies them by screen height over 960.
 */
using UnityEngine;


public class UISkinManager : SingletonMono<UISkinManager>
{
    public const int TARGET_SCREEN_WIDTH = 640;
    public const int TARGET_SCREEN_HEIGHT = 960;
    public GUISkin skinMenu, skinInGame, skinOption;

    void UpdateSkins()
    {
        UpdateFontSize(ref skinMenu);
        UpdateFontSize(ref skinInGame);
        UpdateFontSize(ref skinOption);
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (!skinMenu)
            skinMenu = Resources.Load<GUISkin>("GUISkins/DM_GUI_Menu_Skin");
        if (!skinInGame)
            skinInGame = Resources.Load<GUISkin>("GUISkins/DM_GUI_In-Game_Menu_Skin");
        if (!skinOption)
            skinOption = Resources.Load<GUISkin>("GUISkins/DM_GUI_Options_Menu_Skin");

        // Cloning must come before UpdateSkins runs in Start, or the scaling would be written into
        // the loaded assets themselves.
        CloneSkin(ref skinMenu);
        CloneSkin(ref skinInGame);
        CloneSkin(ref skinOption);
    }

    // Use this for initialization
    void Start()
    {
        // Scaling multiplies the current size, so it must run only once per copy; running
        // UpdateSkins again would scale the sizes twice.
        UpdateSkins();
    }

    /// <summary>
    /// Writes the copy back through ref and also returns it; a null skin stays null.
    /// </summary>
    public static GUISkin CloneSkin(ref GUISkin skin)
    {
        if (skin != null)
            skin = Instantiate(skin) as GUISkin;
        return skin;
    }

    /// <summary>
    /// Styles are changed in place; box and button are reassigned, but for a non-null style
    /// CalcFontSize returns the same object, so the other calls need no assignment.
    /// </summary>
    public static void UpdateFontSize(ref GUISkin skin)
    {
        if (skin == null)
            return;

        skin.box = CalcFontSize(skin.box);
        skin.button = CalcFontSize(skin.button);
        CalcFontSize(skin.toggle);
        CalcFontSize(skin.label);
        CalcFontSize(skin.textArea);
        CalcFontSize(skin.textField);
        CalcFontSize(skin.window);
        CalcFontSize(skin.horizontalSlider);
        CalcFontSize(skin.horizontalSliderThumb);
        CalcFontSize(skin.verticalSlider);
        CalcFontSize(skin.verticalSliderThumb);
        CalcFontSize(skin.horizontalScrollbar);
        CalcFontSize(skin.horizontalScrollbarThumb);
        CalcFontSize(skin.horizontalScrollbarLeftButton);
        CalcFontSize(skin.horizontalScrollbarRightButton);
        CalcFontSize(skin.verticalScrollbar);
        CalcFontSize(skin.verticalScrollbarThumb);
        CalcFontSize(skin.verticalScrollbarUpButton);
        CalcFontSize(skin.verticalScrollbarDownButton);
        CalcFontSize(skin.scrollView);

        // Null entries in customStyles are skipped.
        foreach (GUIStyle style in skin.customStyles)
        {
            if (style == null)
                continue;
            CalcFontSize(style);
        }
    }

    public static GUIStyle CalcFontSize(GUIStyle style)
    {
        if (style == null)
            return null;

        int newFontSize = GetFontSizeBaseOnResolution(style.fontSize, TARGET_SCREEN_HEIGHT);
        if (style.fontSize != newFontSize)
        {
            style.fontSize = newFontSize;
        }
        return style;
    }

    /// <summary>
    /// Rounds size times height over target: 24 on a 1136-pixel-high screen gives 28.4, rounded to
    /// 28. A size of 0, the font's default, stays 0, and a target height of zero or less returns 1
    /// instead of dividing by zero.
    /// </summary>
    public static int GetFontSizeBaseOnResolution(int currentSize, int targetScreenHeight = TARGET_SCREEN_HEIGHT)
    {
        if (targetScreenHeight <= 0)
            return 1;

        return Mathf.RoundToInt(currentSize * (1f * Screen.height / (targetScreenHeight)));
    }
    /// <summary>
    /// Current-to-reference ratios, for example 1.5 on a 1440-pixel-high screen and 2 on a
    /// 1280-pixel-wide one.
    /// </summary>
    public static float ScreenRatio { get { return 1f * Screen.height / TARGET_SCREEN_HEIGHT; } }
    public static float ScreenWRatio { get { return 1f * Screen.width / TARGET_SCREEN_WIDTH; } }
}
