/*
 * Runs the in-game overlay in three modes: gameplay HUD, pause menu and death screen, each tied to
 * a menu Transform that SetUiType deactivates and activates in turn. OnGUI draws the HUD and death
 * screen itself every GUI pass, while the pause menu is drawn through a callback registered on its
 * MenuScreen in Awake. Update keeps the in-game progress bar tied to either the active power-up or
 * the player's alcohol level. On the death screen the social buttons either start a login or, when
 * already logged in, capture a screenshot and upload it with the score; a finished login starts
 * the same upload through Soomla profile events.
 */
using System;
using UnityEngine;
using System.Collections;
using Soomla.Profile;
using Soomla;

public class UIController : MonoBehaviour
{
    public Texture2D cameraButton, pauseButton,
        goldenStaffIcon,
        wormholeIcon,
        wineBoosterIcon,
        tigerClawIcon;

    /// <summary>
    /// Layout rectangles in reference units; each is passed through Tools.ScaleRect or
    /// Tools.ScaledRect before drawing, and the death-screen and pause text rectangles are shifted
    /// down per row by the padding fields.
    /// </summary>
    public Rect cameraButtonRect, pauseButtonRect, playTimeRect,
        powerUpIconRect,
                        pauseMenuRightTextRect, pauseMenuLeftTextRect,
                        deathScreenTextRect, gameOverTextRect,
                        deathScreenScoreRect, deathScreenRightTextRect, deathScreenLeftTextRect,
                        deathScreenTwitterRect,
                        deathScreenFacebookRect;
    public InGameController inGameMenu;
    public Transform pausedMenu,  deathScreenMenu;
    /// <summary>
    /// Assigned in Awake with no check for an existing value, so the most recently awakened
    /// instance is the one other code reaches.
    /// </summary>
    public static UIController Instance;
    public Font Rightfont;
    public float pauseMenuTextPadding, deathScreenTextPadding,
                    buttonsPaddingY;
    public Vector2 buttonsSize, pauseButtonsPos;
    public Texture2D deathScreenTwitterButton,
        deathScreenFacebookButton;

    /// <summary>
    /// None is given 10, outside the 0 to 2 range of the others; GetMenu maps it, like any unlisted
    /// value, to null, so switching to None only hides the current menu.
    /// </summary>
    public enum UIType { InGame, Pause, DeathScreen, None = 10 }

    /// <summary>
    /// Starts as InGame, the enum's zero value, until SetUiType is first called.
    /// </summary>
    public UIType CurrentType { get; private set; }


    /// <summary>
    /// Reads the UISkinManager singleton on every access, so drawing uses the cloned, font-scaled
    /// skin once that manager has started.
    /// </summary>
    public GUISkin inGameSkin
    {
        get { return UISkinManager.Instance.skinInGame; }
    }

    public GUISkin menuSkin
    {
        get { return UISkinManager.Instance.skinMenu; }
    }

    /// <summary>
    /// Returning null lets SetMenuVisibility skip types with no menu instead of throwing.
    /// </summary>
    Transform GetMenu(UIType type)
    {
        switch (type)
        {
            case UIType.InGame: return inGameMenu.transform;
            case UIType.Pause: return pausedMenu;
            case UIType.DeathScreen: return deathScreenMenu;
            default: return null;
        }
    }

    void SetMenuVisibility(UIType type, bool v)
    {
        Transform menu = GetMenu(type);
        GameObject go = menu != null ? menu.gameObject : null;
        if (go != null)
            go.SetActive(v);
    }

    void HideMenu(UIType type)
    {
        SetMenuVisibility(type, false);
    }

    void ShowMenu(UIType type)
    {
        SetMenuVisibility(type, true);
    }

    /// <summary>
    /// Hides the old menu before showing the new one, so passing the current type ends with it
    /// shown. Because CurrentType starts as InGame, the first call hides the in-game menu whatever
    /// type is passed.
    /// </summary>
    public void SetUiType(UIType type)
    {
        HideMenu(CurrentType);
        ShowMenu(type);
        CurrentType = type;
    }

    /// <summary>
    /// Registers the pause-menu drawing callback, then deactivates all three menus; nothing is
    /// shown until SetUiType is called.
    /// </summary>
    void Awake()
    {
        Instance = this;
        // Throws if pausedMenu is unassigned or has no MenuScreen, since the component result is
        // used directly.
        pausedMenu.GetComponent<MenuScreen>().OnNonScrollViewGUI += new MenuScreen.MenuScreenEventHandler(DrawPauseMenu);   
        HideMenu(UIType.InGame);
        HideMenu(UIType.Pause);
        HideMenu(UIType.DeathScreen);
    }

    // Use this for initialization
    void Start()
    {
        // Clears the bar before the first Update sets its real value.
        inGameMenu.ProcessValue = 0;
    }
    /// <summary>
    /// OnDisable removes the same handlers, so a disabled controller ignores login and share
    /// results and is not held by the static events.
    /// </summary>
    void OnEnable()
    {
        ProfileEvents.OnLoginFinished += OnLoginFinished;
        ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;
    }
    void OnDisable()
    {
        ProfileEvents.OnLoginFinished -= OnLoginFinished;
        ProfileEvents.OnSocialActionFinished -= OnSocialActionFinished;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateAlcoholBar();
    }

    /// <summary>
    /// Outside survival mode the bar shows only when the player has a PowerUp component, at 1 minus
    /// its Progress, so it empties as Progress rises. In survival mode the bar always shows and its
    /// value is Alcohol divided by 100.
    /// </summary>
    void UpdateAlcoholBar()
    {
        if (!GameController.IsSurvival)
        {
            // GetComponent gives null when no PowerUp is attached, which hides the bar.
            PowerUp powerUp = PersonController.Instance.GetComponent<PowerUp>();
            if (powerUp != null)
            {
                inGameMenu.showProgressBar = true;
                inGameMenu.ProcessValue = 1 - powerUp.Progress;
            }
            else
            {
                inGameMenu.showProgressBar = false;
            }
        }
        else
        {
            inGameMenu.showProgressBar = true;
            inGameMenu.ProcessValue = PersonController.Instance.Alcohol / 100;
        }
    }

    void OnGUI()
    {
        // Sets this script's draw order among OnGUI scripts; in Unity GUI, lower depth draws on
        // top, so this draws beneath scripts with smaller values.
        GUI.depth = 5;

        switch (CurrentType)
        {
            case UIType.InGame:
                {
                    DrawInGameMenu();
                    break;
                }
            // Nothing is drawn here; the pause menu comes from DrawPauseMenu via the MenuScreen
            // callback registered in Awake.
            case UIType.Pause:
                {
                    break;
                }
            case UIType.DeathScreen:
                {
                    DrawDeathScreenMenu();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Switches to the menu skin for the buttons and text, then restores the in-game skin before
    /// the social buttons, which are drawn with it.
    /// </summary>
    void DrawDeathScreenMenu()
    {
        GUI.skin = menuSkin;
        // The two buttons reuse the pause-menu position, starting 15 units lower and stepping down
        // by buttonsPaddingY.
        float offsetY = 15;

        GUI.backgroundColor = Color.white;
        // PLAY AGAIN
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + offsetY, buttonsSize.x, buttonsSize.y, forceRetina: true), "Play again"))
        {
            GameController.Instance.Reset(1);
        }
        offsetY += buttonsPaddingY;
        GUI.backgroundColor = Color.white;
        // MAIN MENU
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + offsetY, buttonsSize.x, buttonsSize.y, forceRetina: true), "Main Menu"))
        {
            GameController.Instance.Reset(0);
        }
        GUIStyle f = new GUIStyle();
        f.font = menuSkin.font;
        f.alignment = TextAnchor.MiddleCenter;
        f.normal.textColor = Color.green;
        f.fontSize = menuSkin.label.fontSize;

        // Font sizes are authored for a 960-pixel-high screen and scaled by current height, so 45
        // becomes 90 on a 1920-pixel-high screen.
        GUI.Label(Tools.ScaleRect(deathScreenTextRect, true, false), "You lose again!",
            new GUIStyle()
            {
                font = menuSkin.font,
                alignment = TextAnchor.MiddleCenter,
                normal = { textColor = new Color(1f, 1f, 1f) },
                fontSize = UISkinManager.GetFontSizeBaseOnResolution(45, UISkinManager.TARGET_SCREEN_HEIGHT)
            });

        GUI.Label(Tools.ScaleRect(gameOverTextRect, true, false), "GAME OVER",
            new GUIStyle()
            {
                font = menuSkin.font,
                alignment = TextAnchor.MiddleCenter,
                normal = { textColor = new Color(1f, 0.75f, 0.15f) },
                fontSize = UISkinManager.GetFontSizeBaseOnResolution(55, UISkinManager.TARGET_SCREEN_HEIGHT)
            });

        GUIStyle rightTextStyle = new GUIStyle()
        {
            font = menuSkin.font,
            alignment = TextAnchor.MiddleCenter,
            normal = { textColor = new Color(1f, 0.75f, 0.15f) },
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(60, UISkinManager.TARGET_SCREEN_HEIGHT)
        };
        // The N0 format adds group separators and no decimals, so 1234567 shows as 1,234,567 under
        // an English culture.
        GUI.Label(Tools.ScaleRect(deathScreenScoreRect, true, false), string.Format("{0:N0}", StatsController.Instance.Score), rightTextStyle);

        GUIStyle grayTextStyle = new GUIStyle()
        {
            font = menuSkin.font,
            alignment = TextAnchor.MiddleRight,
            normal = { textColor = Color.white },
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(45, UISkinManager.TARGET_SCREEN_HEIGHT)
        };

        GUIStyle diamondTxtStyle = new GUIStyle()
        {
            font = Rightfont,
            alignment = TextAnchor.MiddleLeft,
            normal = { textColor = new Color(1f, 0.75f, 0.15f) },
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(50, UISkinManager.TARGET_SCREEN_HEIGHT)
        };

        //==============================Score Section==============================//

        offsetY = 0;

        // Distance label
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + offsetY,
                                       deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Distance:"), grayTextStyle);

        // Distance
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + offsetY,
                                       deathScreenRightTextRect.width, deathScreenRightTextRect.height, forceRetina: true),
                                         string.Format("{0} m", StatsController.Instance.Distance), diamondTxtStyle);
        // Each row moves down by deathScreenTextPadding; a label and its value share one offset so
        // they stay on the same line.
        offsetY += deathScreenTextPadding;


        // Coins label
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + offsetY,
                                       deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Coins:"), grayTextStyle);

        // Coins
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + offsetY,
                                      deathScreenRightTextRect.width, deathScreenRightTextRect.height, forceRetina: true),
                                        string.Format("{0}", StatsController.Instance.BottlesCount), diamondTxtStyle);
        offsetY += deathScreenTextPadding;

        // Multiplier label
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + offsetY,
                                       deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Multiplier:"), grayTextStyle);

        // Multiplier
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + offsetY,
                                       deathScreenRightTextRect.width, deathScreenRightTextRect.height, forceRetina: true),
                                        string.Format("{0} x", StatsController.Instance.Multiplier), diamondTxtStyle);
        // Restores the skin for the social buttons and for any later GUI code in this pass.
        GUI.skin = inGameSkin;

        DrawSocialButtons();                                      
    }

    /// <summary>
    /// When logged out, a tap only starts login, and sharing follows from OnLoginFinished. When
    /// logged in, the tap goes to the share method, which checks login again.
    /// </summary>
    void DrawSocialButtons() {
        if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenTwitterRect), deathScreenTwitterButton))
        {
            if (SNSController.IsTwitterLoggedIn)
            {
                ShareOnTwitter();
            }
            else
            {
                SNSController.LoginTwitter();
            }
        }

        if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenFacebookRect), deathScreenFacebookButton))
        {
            if (SNSController.IsFacebookLoggedIn)
            {
                ShareOnFacebook();
            }
            else
            {
                SNSController.LoginFacebook();
            }
        }
    }
    /// <summary>
    /// Called by the pause MenuScreen. When handleTap is false every button still draws, but its
    /// action is skipped and pressed text stays white instead of dark red.
    /// </summary>
    void DrawPauseMenu(bool handleTap)
    {
        GUI.skin = menuSkin;

        // Copying GUI.skin.button keeps the skin's look and changes only the pressed text color.
        GUIStyle buttonStyle = new GUIStyle(GUI.skin.button) { active = { textColor = handleTap ? new Color(0.2f, 0, 0) : Color.white } };

        float offsetY = 0;
        // RESUME
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + offsetY, buttonsSize.x, buttonsSize.y, forceRetina: true), "Resume", buttonStyle) && handleTap)
        {
            GameController.Resume();
        }
        offsetY += buttonsPaddingY;
        // RESTART
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + offsetY, buttonsSize.x, buttonsSize.y, forceRetina: true), "New Game", buttonStyle) && handleTap)
        {
            // The reset and dashboard steps run in the lambda passed to the YesNo dialog rather
            // than at once.
            pausedMenu.GetComponent<MenuScreen>().ShowDialog(
                "Good Decision?",
                "Are you sure you want to start a new game?\nYour progress would be lost.",
                MenuScreen.DialogInfo.DialogButtonsType.YesNo,
                () =>
                {
                    // A forfeit is reported only inside a tournament and outside the editor,
                    // before the reset, so the tournament is closed before play restarts.
                    if (Nextpeer.IsCurrentlyInTournament() && !Application.isEditor)
                    {
                        Nextpeer.ReportForfeitForCurrentTournament();
                    }
                    GameController.Instance.Reset(1);

                    // GetHashCode on an enum value gives its underlying integer, so this compares
                    // the stored mode number with Normal's; the dashboard opens only when
                    // connected, in Normal mode and outside the editor.
                    if (IntervalInternetChecker.IsConnected && PlayerPrefs.GetInt("GameMode", 0) ==
                        GameController.GameMode.Normal.GetHashCode() &&
                        !Application.isEditor)
                        Nextpeer.LaunchDashboard();
                });
        }

        offsetY += buttonsPaddingY;
        // MAIN MENU
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + offsetY, buttonsSize.x, buttonsSize.y, forceRetina: true), "Main Menu", buttonStyle) && handleTap)
        {
            pausedMenu.GetComponent<MenuScreen>().ShowDialog(
                "Good Decision?",
                "Are you sure you want to return to menu?\nYour progress would be lost.",
                MenuScreen.DialogInfo.DialogButtonsType.YesNo,
                () =>
                {
                    // Same flow as New Game, but it resets with 0 and has no editor check on
                    // either Nextpeer call.
                    if (Nextpeer.IsCurrentlyInTournament())
                    {
                        Nextpeer.ReportForfeitForCurrentTournament();
                    }
                    GameController.Instance.Reset(0);

                    if (IntervalInternetChecker.IsConnected && PlayerPrefs.GetInt("GameMode", 0) ==
                        GameController.GameMode.Normal.GetHashCode())
                        Nextpeer.LaunchDashboard();
                });
        }

        // Labels are right-aligned and values left-aligned, so each pair meets at the boundary
        // between the left and right text rectangles.
        GUIStyle labelStyle = new GUIStyle()
        {
            font = menuSkin.font,
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(65, UISkinManager.TARGET_SCREEN_HEIGHT),
            alignment = TextAnchor.MiddleRight,
            normal = { textColor = Color.white },
        };
        GUIStyle rightTextStyle = new GUIStyle()
        {
            font = menuSkin.font,
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(45, UISkinManager.TARGET_SCREEN_HEIGHT),
            alignment = TextAnchor.MiddleLeft,
            normal = { textColor = new Color(1f, 0.75f, 0.15f) },
        };

        //==============================Score Section==============================//

        offsetY = 0;

        // Score label
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + offsetY,
                                       pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Score:"), labelStyle);

        // Score
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + offsetY,
                                       pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, forceRetina: true),
                                         string.Format("{0:N0}", StatsController.Instance.Score), rightTextStyle);
        // Each of the four rows moves down by pauseMenuTextPadding, with label and value sharing
        // the offset.
        offsetY += pauseMenuTextPadding;

        // Distance label
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + offsetY,
                                       pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Distance:"), labelStyle);

        // Distance
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + offsetY,
                                       pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, forceRetina: true),
                                         string.Format("{0} m", StatsController.Instance.Distance), rightTextStyle);
        offsetY += pauseMenuTextPadding;


        // Coins label
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + offsetY,
                                       pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Coins:"), labelStyle);

        // Coins
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + offsetY,
                                      pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, forceRetina: true),
                                        string.Format("{0}", StatsController.Instance.BottlesCount), rightTextStyle);
        offsetY += pauseMenuTextPadding;

        // Multiplier label
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + offsetY,
                                       pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, forceRetina: true),
                                         string.Format("{0}", "Multiplier:"), labelStyle);

        // Multiplier
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + offsetY,
                                       pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, forceRetina: true),
                                        string.Format("{0} x", StatsController.Instance.Multiplier), rightTextStyle);
    }

    void DrawInGameMenu()
    {
        GUI.skin = inGameSkin;

        // Any view other than ThirdPerson switches to ThirdPerson, and ThirdPerson switches to
        // FirstPerson.
        if (AudioController.ButtonSound(Tools.ScaleRect(cameraButtonRect, true), cameraButton))
        {
            PersonController.PersonView = PersonController.PersonView == PersonController.ViewType.ThirdPerson ?
                PersonController.ViewType.FirstPerson : PersonController.ViewType.ThirdPerson;
        }

        // Pausing goes through GameController; the switch to the pause menu's UI type is not made
        // here.
        if (AudioController.ButtonSound(Tools.ScaleRect(pauseButtonRect, new Tools.BoolVector2() { y = true }), pauseButton))
        {
            GameController.Pause();
        }
    }

    void FacebookShareOnClicked()
    {
    }
    void TwitterShareOnClicked()
    {
    }
    static void OnFacebookLogin()
    {
        FacebookShowPostMessageDialog();
    }
    public static void FacebookShowPostMessageDialog()
    {
    }

    /// <summary>
    /// Shows its dialog through the MenuScreen on deathScreenMenu, which must carry one or this
    /// throws.
    /// </summary>
    void OnFacebookMessageSent()
    {
        deathScreenMenu.GetComponent<MenuScreen>().ShowDialog("Sent successfully",
            "Your message was sent successfully.", MenuScreen.DialogInfo.DialogButtonsType.Ok);
    }

    /// <summary>
    /// Coroutine started by the share methods and OnLoginFinished. It captures the whole screen
    /// after rendering, uploads it with msg to the given provider, then frees the texture.
    /// </summary>
    public IEnumerator TakeScreenshot(Provider provider, String msg)
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 drops alpha, and false turns off mipmaps for this one-off capture.
        Texture2D snap = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        snap.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        // Commits the read pixels to the texture before it is handed to the upload.
        snap.Apply();

        SoomlaProfile.UploadImage(provider, msg, "screenShot.png", snap, "");
        // Frees the screen-sized texture that each share allocates.
        Destroy(snap);
    }

    /// <summary>
    /// Any finished login, for either provider, shares to that profile's provider at once,
    /// finishing the flow that DrawSocialButtons began with a login.
    /// </summary>
    void OnLoginFinished(UserProfile profile, string payload)
    {
        // The score is read when the login finishes, not when the share button was pressed.
        string msg = "I just made " + StatsController.Instance.Score + " in Ninja Sky Run! Download Today";
        StartCoroutine(TakeScreenshot(profile.Provider, msg));
    }

    /// <summary>
    /// Every finished social action, whatever its provider or type, shows the same success dialog
    /// on the death screen.
    /// </summary>
    private void OnSocialActionFinished(Provider provider, SocialActionType action, string payload)
    {
        deathScreenMenu.GetComponent<MenuScreen>().ShowDialog("Sent successfully",
            "Your message was sent successfully.", MenuScreen.DialogInfo.DialogButtonsType.Ok);

    }

    /// <summary>
    /// Repeats the login check made in DrawSocialButtons, so a direct call also falls back to login
    /// when logged out.
    /// </summary>
    void ShareOnFacebook()
    {
        if (SNSController.IsFacebookLoggedIn)
        {
            string msg = "I just made " + StatsController.Instance.Score + " in Ninja Sky Run! Download Today";
            StartCoroutine(TakeScreenshot(Provider.FACEBOOK, msg));
        }
        else
        {
            SNSController.LoginFacebook();
        }
    }

    /// <summary>
    /// Twitter counterpart of ShareOnFacebook with the same message and fallback to login.
    /// </summary>
    void ShareOnTwitter()
    {
        if (SNSController.IsTwitterLoggedIn)
        {
            string msg = "I just made " + StatsController.Instance.Score + " in Ninja Sky Run! Download Today";
            StartCoroutine(TakeScreenshot(Provider.TWITTER, msg));
        }
        else
        {
            SNSController.LoginTwitter();
        }
    }
}
