/*
 * Drives the tutorial overlay, a flying arrow and a caption held in two GUITextures, while
 * GameController.IsTutorial is set outside survival mode. Start loads the tutorial textures into
 * two name-keyed dictionaries and scales the arrow distances by UISkinManager.ScreenRatio. Each
 * running frame, Update compares the player's terrain chunk index with obstacle chunks and with
 * textPosition to start arrows and captions, then animates their position and alpha from
 * Time.time. arrowNumber and textNumber only move forward through their arrays. After the last
 * caption finishes, the tutorial flag is cleared and 0 is saved under the "Tutorial" PlayerPrefs
 * key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    public Transform tutorialText;
    public Transform tutorialArrow;
    
    /// <summary>
    /// Each entry is compared for equality with the integer chunk index and is waited for in turn,
    /// since textNumber only advances once its entry is met.
    /// </summary>
    private float[] textPosition = { 15, 112, 129, 192, 208, 262, 279, 296, 312 }; //номер чанка, на котором надо вывести надпись (IndexNumber)
    private float textShowTime = 3;
    private float textFadeTime = 1.2f;   //на переходы затухания появления-исчезания
    private float textTime;             //текущее время
    
    /// <summary>
    /// Codes are 1 up, 2 down, 3 left and 4 right, per the switch in Update. arrowNumber indexes
    /// this array alongside ObstaclesController's tutorialObstaclePositions, so that array must not
    /// have more entries than this one.
    /// </summary>
    private int[] arrowDirection = new int[] { 3, 4, 4, 3, 2, 2, 2, 1, 1, 1 }; //направления стрелочек
    private int arrowDistanceToObstacle = 10;                                 //на каком расстоянии перед препятствием выводить стрелку (в чанках)
    private float arrowAppearDistance = 0.3f;     //за какое расстояние стрелка проявляется, на столько долетев становится видна
    private float arrowDisappearDistance = 0.4f;  //за какое расстояние стрелки исчезает
    /// <summary>
    /// Start and stop are the arrow's coordinate along its flight axis; these distances are
    /// multiplied by ScreenRatio once in Start.
    /// </summary>
    private float arrowStartPosition = 0.3f;
    private float arrowStopPosition = 0.9f;
    private float arrowFlyTime = 1;              //за сколько летит стрелка
    private float deltaCenterX = 0.36f;         //сдвиг центра по горизонтали
    private float deltaCenterY = 0.66f;         //сдвиг центра по вертикали
    private float arrowTime;                    //текущее время подлета
    private float arrowCurrentPosition;         //текущая позиция стрелки
    private int textNumber;                     //число вывод текста
    private int arrowNumber;                    //число вывод стрелочки
    private bool showArrow;                     //нужно ли показывать стрелочку или нет
    private bool showText;                      //нужно ли показывать надпись или нет
    private Dictionary<string, Texture2D> texArrows; //здесь лежат текстура с копиями стрелочек
    private Dictionary<string, Texture2D> texTexts;  //здесь лежат текстура с копиями текстов стрелочек

    public class Messages
    {
        float time;    //в течение этого времени окно будет выведено
        string name;   //имя, которое надо найти по ключу в texTexts
    }

    /// <summary>
    /// Keys containing "text_" are looked up among captions and all others among arrows; a key that
    /// is absent yields null.
    /// </summary>
    Texture2D GetTutTexture(string key)
    {
        bool istext = key.Contains("text_");
        if (istext && texTexts.ContainsKey(key))
            return texTexts[key];
        else if (!istext && texArrows.ContainsKey(key))
            return texArrows[key];
        else
            return null;
    }

    void Start()
    {
        // инициализация
        texArrows = new Dictionary<string, Texture2D>();
        texTexts = new Dictionary<string, Texture2D>();

        // Arrow & Text founding
        Texture2D[] texTuts = Resources.LoadAll<Texture2D>("Tutorial");
        Tools.AssertNotEquals(texTuts, null, "texTuts != null");
        Tools.AssertNotEquals(texTuts.Length, 0, "texTuts.Length != 0");
        foreach (Texture2D tex in texTuts)
        {
            // Names containing "arrow" go to texArrows and other names containing "text" go to
            // texTexts. An existing entry is replaced only when it is null or destroyed, so the
            // first valid texture with a given name is the one kept.
            if (tex.name.Contains("arrow") && (!texArrows.ContainsKey(tex.name) || !texArrows[tex.name]))
            {
                if (texArrows.ContainsKey(tex.name))
                    texArrows[tex.name] = tex;
                else
                    texArrows.Add(tex.name, tex);
            }
            else if (tex.name.Contains("text"))
            {
                if (!texTexts.ContainsKey(tex.name) || !texTexts[tex.name])
                {
                    if (texTexts.ContainsKey(tex.name))
                        texTexts[tex.name] = tex;
                    else
                        texTexts.Add(tex.name, tex);
                }
            }
        }
        Tools.AssertNotEquals(texArrows.Count, 0, "texArrows != 0");
        Tools.AssertNotEquals(texTexts.Count, 0, "texTexts != 0");

        // screen Scaling
        arrowAppearDistance *= UISkinManager.ScreenRatio;
        arrowDisappearDistance *= UISkinManager.ScreenRatio;
        arrowStartPosition *= UISkinManager.ScreenRatio;
        arrowStopPosition *= UISkinManager.ScreenRatio;
        deltaCenterX *= UISkinManager.ScreenRatio;
        deltaCenterY *= UISkinManager.ScreenRatio;

        if (GameController.IsTutorial)
        {
            arrowCurrentPosition = arrowStartPosition;
            
            if (arrowDirection.Length > 0)
            {
                // The format yields keys such as "arrow_13" for direction 3 and "text_11" for the
                // first caption, the same names that Update builds.
                tutorialArrow.guiTexture.texture = GetTutTexture(string.Format("arrow_1{0}", arrowDirection[0])); // устанавливает ту или иную стрелочку
                tutorialText.guiTexture.texture = GetTutTexture(string.Format("text_1{0}", 1)); // первый текст
            }
        }

        // Both insets go through Tools.ScaleRect whether or not the tutorial is active.
        tutorialArrow.guiTexture.pixelInset = Tools.ScaleRect(tutorialArrow.guiTexture.pixelInset);
        tutorialText.guiTexture.pixelInset = Tools.ScaleRect(tutorialText.guiTexture.pixelInset);
    }

    void Update()
    {
        if (GameController.IsTutorial && !GameController.IsSurvival)
        {
            if (!PersonController.stopped && !GameController.IsPaused)
            {
                // стрелка
                // чанк — PersonController.Instance.CurrentTerrainPart.IndexNumber (номер чанка, на котором находится спец)
                // позиция препятствия — ObstaclesController.Instance.tutorialObstaclePositions[arrowNumber] (есть по опорной позиции)
                if (ObstaclesController.Instance.tutorialObstaclePositions[arrowNumber] - PersonController.Instance.CurrentTerrainPart.IndexNumber == arrowDistanceToObstacle && !showArrow)
                {
                    showArrow = true;
                    arrowCurrentPosition = arrowStartPosition;
                    // Alpha starts at 0, so the fade-in begins from invisible; the RGB values are
                    // copied from the caption's colour.
                    tutorialArrow.guiTexture.color = new Color(tutorialText.guiTexture.color.r, tutorialText.guiTexture.color.g, tutorialText.guiTexture.color.b, 0);
                    tutorialArrow.guiTexture.texture = GetTutTexture("arrow_1" + arrowDirection[arrowNumber]); // устанавливает ту или иную стрелку
                    arrowTime = Time.time;
                }
                // While flying, alpha rises over the first arrowAppearDistance of the path and
                // falls over the last arrowDisappearDistance. With the unscaled 0.3 to 0.9 path
                // these ranges overlap between 0.5 and 0.6, where the later fade-out assignment
                // wins: at 0.55, alpha is (0.9 - 0.55) / 0.4 = 0.875.
                if (showArrow) // вывод стрелочки
                {
                    // Mathf.Lerp clamps t to 0..1, so once arrowFlyTime has passed the position
                    // equals arrowStopPosition and the stop check ends the flight.
                    arrowCurrentPosition = Mathf.Lerp(arrowStartPosition, arrowStopPosition, (Time.time - arrowTime) / arrowFlyTime);
                    // Up and right move from the low coordinate toward the high one, while down
                    // and left mirror this with 1 - position; the other axis stays at the centre
                    // offset.
                    switch (arrowDirection[arrowNumber])
                    {
                        case 1: tutorialArrow.position = new Vector3(deltaCenterX, arrowCurrentPosition, 0); break;      //вверх
                        case 2: tutorialArrow.position = new Vector3(deltaCenterX, 1 - arrowCurrentPosition, 0); break;  //вниз
                        case 3: tutorialArrow.position = new Vector3(1 - arrowCurrentPosition, deltaCenterY, 0); break;  //влево
                        case 4: tutorialArrow.position = new Vector3(arrowCurrentPosition, deltaCenterY, 0); break;      //вправо
                    }
                    //проявление
                    if (arrowCurrentPosition <= arrowStartPosition + arrowAppearDistance)
                        tutorialArrow.guiTexture.color = new Color(tutorialArrow.guiTexture.color.r, tutorialArrow.guiTexture.color.g, tutorialArrow.guiTexture.color.b, Mathf.Lerp(0, 1, (arrowCurrentPosition - arrowStartPosition) / arrowAppearDistance));
                    //затухание
                    if (arrowCurrentPosition >= arrowStopPosition - arrowDisappearDistance)
                        tutorialArrow.guiTexture.color = new Color(tutorialArrow.guiTexture.color.r, tutorialArrow.guiTexture.color.g, tutorialArrow.guiTexture.color.b, Mathf.Lerp(0, 1, (arrowStopPosition - arrowCurrentPosition) / arrowDisappearDistance));
                    //остановка
                    if (Mathf.Approximately(arrowCurrentPosition, arrowStopPosition))
                    {
                        showArrow = false;
                        // Once no further obstacle follows, arrowNumber stays on the last one, so
                        // arrowDirection is not indexed beyond tutorialObstaclePositions.Length -
                        // 1.
                        if (ObstaclesController.Instance.tutorialObstaclePositions.Length > arrowNumber + 1)
                            arrowNumber++;
                    }
                }
                // текст
                // чанк — PersonController.Instance.CurrentTerrainPart.IndexNumber (номер чанка, на котором находится спец)
                if (textNumber <= textPosition.Length - 1 && PersonController.Instance.CurrentTerrainPart.IndexNumber == textPosition[textNumber])  // показ текста
                {
                    showText = true;
                    tutorialText.guiTexture.texture = GetTutTexture("text_1" + (textNumber + 1)); // устанавливает ту или иную надпись
                    textTime = Time.time;
                    textNumber++;
                }
                // With textShowTime 3 and textFadeTime 1.2, alpha rises during the first 1.2 s and
                // then holds its last fade-in value until 1.8 s. It falls from 1.8 s to 3 s (at
                // 2.4 s it is 0.6 / 1.2 = 0.5), and the caption is switched off after 3 s.
                if (showText)
                {
                    if (Time.time < textTime + textFadeTime) //проявление
                        tutorialText.guiTexture.color = new Color(tutorialText.guiTexture.color.r, tutorialText.guiTexture.color.g, tutorialText.guiTexture.color.b, Mathf.Lerp(0, 1, (Time.time - textTime) / textFadeTime));
                    else if (Time.time > textTime + textShowTime - textFadeTime) //затухание
                        tutorialText.guiTexture.color = new Color(tutorialText.guiTexture.color.r, tutorialText.guiTexture.color.g, tutorialText.guiTexture.color.b, Mathf.Lerp(0, 1, (textTime + textShowTime - Time.time) / textFadeTime));
                    if (Time.time > textTime + textShowTime) //остановка
                    {
                        showText = false;
                        // Only after the last textPosition caption has finished does the tutorial
                        // end and the preference get stored as 0.
                        if (textNumber >= textPosition.Length)
                        {
                            GameController.IsTutorial = false;
                            PlayerPrefs.SetInt("Tutorial", 0);
                        }
                    }
                }
            }
            else
            {
                // While the player is stopped or the game is paused, both overlays are made
                // transparent. A flight still in progress gets its alpha back from the fade code
                // on the next running frame.
                tutorialText.guiTexture.color = new Color(tutorialText.guiTexture.color.r, tutorialText.guiTexture.color.g, tutorialText.guiTexture.color.b, 0); //скрыть текст
                tutorialArrow.guiTexture.color = new Color(tutorialText.guiTexture.color.r, tutorialText.guiTexture.color.g, tutorialText.guiTexture.color.b, 0); //скрыть стрелочку
            }
        }
    }
}
