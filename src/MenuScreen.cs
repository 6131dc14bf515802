using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Klasa zawierająca operacje wspólne dla wszystkich okien menu
/// </summary>
public class MenuScreen : MonoBehaviour
{
	/// <summary>
	/// Delegat do przekazywania informacji do klas dziedziczących, czy można obsługiwać dotykanie tła
	/// </summary>
	/// <param name="handleTap"></param>
	public delegate void MenuScreenEventHandler(bool handleTap);

	/// <summary>
	/// Zdarzenie do obsługi gui scroll view (np. Twoje statystyki)!!!
	/// </summary>
	public event MenuScreenEventHandler OnScrollViewGUI;

	/// <summary>
	/// Zdarzenie do obsługi gui non scroll view
	/// </summary>
	public event MenuScreenEventHandler OnNonScrollViewGUI;

	/// <summary>
	/// Klasa chmury
	/// </summary>
	[Serializable]
	public class MenuCloud
	{
		/// <summary>
		/// Obraz chmury
		/// </summary>
		public Texture2D image;

		/// <summary>
		/// Prędkość chmury
		/// </summary>
		public float speed;

		/// <summary>
		/// Startowa pozycja chmury
		/// </summary>
		public Vector2 startingPos;

		[HideInInspector()]
		public GUITexture guiTexture;

		[HideInInspector()]
		public Vector2 pos;
	}

	/// <summary>
	/// Klasa wyświelania tekstu menu
	/// </summary>
	[Serializable]
	public class MenuText
	{
		/// <summary>
		/// Pozycja tekstu
		/// </summary>
		public Vector2 position;

        /// <summary>
        /// Tekst
        /// </summary>
		public string text;
	}

    /// <summary>
    /// Wszystkie dostępne informacje wyświetlanej serii przycisków
    /// </summary>
    [Serializable]
    public class ButtonsSeriesInfo
    {
        /// <summary>
        /// Pozycja i wymiar etykiety nad tym przyciskiem
        /// </summary>
        public Rect labelRect;

        /// <summary>
        /// Odległość etykiety od przycisków
        /// </summary>
        public float labelBottomPadding;

        /// <summary>
        /// Odległość etykiety od poprzednich elementów
        /// </summary>
        public float labelTopPadding;

        /// <summary>
        /// Odległość pierwszego przycisku od etykiety oraz odległość przycisków pomiędzy sobą
        /// to wartości szerokości i wysokości tego prostokąta
        /// </summary>
        public Rect buttonsPadding;
    }
    /// <summary>
    /// Wszystkie informacje, które muszą być przekazane oknu dialogowemu
    /// </summary>
    [Serializable]
    public class DialogParams
    {
        /// <summary>
        /// GUI dla menu
        /// </summary>
        public GUISkin MenuSkin;

        /// <summary>
        /// GUI dla ingame
        /// </summary>
        public GUISkin InGameMenu;

        /// <summary>
        /// Czcionka dla tekstu wiadomości
        /// </summary>
        public Font MessageFont;

        /// <summary>
        /// Pozycja label
        /// </summary>
        public Rect LabelRect;

        /// <summary>
        /// Pozycja wiadomości
        /// </summary>
        public Rect MessageRect;

        /// <summary>
        /// Pozycja przycisków
        /// </summary>
        public Rect ButtonsRect;

        /// <summary>
        /// Pozycja i wymiar ramki dialogu, tło będzie zastosowane na całym oknie
        /// </summary>
        public Rect FrameRect;

        /// <summary>
        /// Background dialogu
        /// </summary>
        public Texture2D Background;

        /// <summary>
        /// Frame dialogu
        /// </summary>
        public Texture2D Frame;
    }

    /// <summary>
    /// Wszystkie dane, które powinny być wyświetlone w oknie dialogowym
    /// </summary>
    [Serializable]
    public class DialogInfo
    {
        public delegate void DialogEventHandler();

        public enum DialogButtonsType
        {
            YesNo,
            Ok
        }

        /// <summary>
        /// Label
        /// </summary>
        public string Label;

        /// <summary>
        /// Treść wiadomości
        /// </summary>
        public string Message;

        /// <summary>
        /// Typ przycisków
        /// </summary>
        public DialogButtonsType ButtonsType;

        /// <summary>
        /// Parametry okna
        /// </summary>
        public DialogParams Params;

        /// <summary>
        /// Wywoływane, gdy ustawione na YesNo i zostanie wciśnięty Yes
        /// </summary>
        public event DialogEventHandler OnYes;

        /// <summary>
        /// Wywoływane, gdy ustawione na YesNo i na No lub Ok
        /// </summary>
        public event DialogEventHandler OnNo;

        /// <summary>
        /// Jako drugie wywoływane, gdy ustawione na Ok i zostanie wciśnięty Ok
        /// </summary>
        public event DialogEventHandler OnOk;

        /// <summary>
        /// Wywołaj, gdy wciśnie się "Yes"
        /// </summary>
        public void YesClicked()
        {
            if (OnYes != null)
            {
                OnYes();
            }
        }

        /// <summary>
        /// Wywołaj, gdy wciśnie się "No"
        /// </summary>
        public void NoClicked()
        {
            if (OnNo != null)
            {
                OnNo();
            }
        }

        /// <summary>
        /// Wywołaj, gdy wciśnie się "Ok"
        /// </summary>
        public void OkClicked()
        {
            if (OnOk != null)
            {
                OnOk();
            }
        }
    }

    /// <summary>
	/// Wartość delta po przesunięciu o kilka pikseli
	/// </summary>
	private const float MoveDelta = 100f;

	/// <summary>
	/// Background
	/// </summary>
	public Texture2D background;

	/// <summary>
	/// Chumry
	/// </summary>
	public List<MenuCloud> clouds;

	/// <summary>
	/// Rozmiar chmur
	/// </summary>
	public float cloudsSize;

	/// <summary>
	/// Tekst na górze menu
	/// </summary>
	public MenuText header;

	/// <summary>
	/// Pozycja rectu przewijalnego GUI
	/// </summary>
	public Rect scrollViewRect;

    /// <summary>
    /// Maksymalna wysokość scroll view
    /// </summary>
    public float scrollHeight;

    /// <summary>
    /// Tekstura strzałeczki wskazującej sklep
    /// </summary>
    public Texture storeArrow;

    /// <summary>
    /// Coeficient dla scroll
    /// </summary>
    public float scrollCoefficient = 1f;

    /// <summary>
	/// Czas od momentu narysowania chumr
	/// </summary>
	private DateTime lastCloudsDrawn;

	/// <summary>
	/// Pozycja scrolla
	/// </summary>
	private Vector2 scrollPosition;

	/// <summary>
	/// Lista z delta pozycji dotyku
	/// </summary>
	private List<Vector2> deltas;

	/// <summary>
	/// Maksymalna ilość delt zapisana
	/// </summary>
	public int scrollSmoothness;

	/// <summary>
	/// Id dotyku
	/// </summary>
	private int scrollTouchId;

	/// <summary>
	/// Początkowa pozycja dotyku
	/// </summary>
	private Vector2 scrollTouchStartPos;

    /// <summary>
    /// Pozycja X strzałki
    /// </summary>
    private float arrowX;

    /// <summary>
    /// Pozycja Y strzałki
    /// </summary>
    private float arrowY = 65f;

    /// <summary>
    /// Delta strzałki
    /// </summary>
    private float arrowDelta = 1f;

    /// <summary>
    /// Czy jest wyświetlany dialog
    /// </summary>
    private bool IsDialogShown { get; set; }

    /// <summary>
    /// Parametry dialogu
    /// </summary>
    public DialogParams dialogParams;

    /// <summary>
    /// Informacje o dialogu
    /// </summary>
    private DialogInfo dialogInfo;

    /// <summary>
    /// Ruch strzałki w górę i w dół
    /// </summary>
    private float arrowUpDown = 1f;

    /// <summary>
	/// Tworzy Gui Texture
	/// </summary>
	/// <param name="name">Nazwa obiektu</param>
	/// <param name="guiParent">Element parent</param>
	/// <param name="pos">Pozycja</param>
	/// <param name="texture">Tekstura</param>
	/// <returns>GUITexture stworzony obiekt</returns>
	public static GUITexture CreateGuiTexture(string name, Transform guiParent, Vector3 pos, Texture2D texture, Rect? pixelInset = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = guiParent;
        go.transform.localPosition = pos;
        GUITexture guiTexture = (GUITexture)go.AddComponent(typeof(GUITexture));
        guiTexture.texture = texture;
        guiTexture.pixelInset = pixelInset.HasValue ? pixelInset.Value : new Rect(0, 0, 0, 0);
        return guiTexture;
    }

    /// <summary>
	/// Tworzy GUI tekst
	/// </summary>
	/// <param name="name">Nazwa obiektu</param>
	/// <param name="guiParent">Element parent</param>
	/// <param name="pos">Pozycja</param>
	/// <param name="font">Font</param>
	/// <param name="content">text</param>
	/// <returns>GUIText stworzony obiekt</returns>
	private static GUIText CreateGuiText(string name, Transform guiParent, Vector3 pos, Font font, string content)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = guiParent;
		go.transform.localPosition = pos;
		GUIText guiText = (GUIText)go.AddComponent(typeof(GUIText));
		guiText.font = font;
		guiText.fontSize = 10;
		guiText.material.color = new Color(0f, 0f, 0f);
		guiText.text = content;
		guiText.anchor = TextAnchor.MiddleCenter;
		return guiText;
	}

	/// <summary>
	/// Resetuje delta czasu chmur
	/// </summary>
	public void ResetCloudsDeltaTime()
	{
		lastCloudsDrawn = DateTime.Now;
	}

	/// <summary>
	/// Dzieje się raz pierwszy
	/// </summary>
	private void Start()
    {
        dialogParams = new DialogParams
        {
            MenuSkin = SingletonMono<UISkinManager>.Instance.skinMenu,
            InGameMenu = SingletonMono<UISkinManager>.Instance.skinInGame,
            MessageFont = SingletonMono<UISkinManager>.Instance.skinMenu.font,
            LabelRect = new Rect(0f, 180f, 600f, 100f),
            MessageRect = new Rect(1f, 210f, 470f, 280f),
            ButtonsRect = new Rect(110f, 660f, 200f, 100f),
            FrameRect = new Rect(-10f, 140f, 625f, 700f),
            Background = Resources.Load("dialog-background") as Texture2D,
            Frame = Resources.Load("dialog-frame") as Texture2D
        };

        if (!dialogParams.Background)
        {
            dialogParams.Background = Resources.Load("dialog-background") as Texture2D;
        }

        if (!dialogParams.Frame)
        {
            dialogParams.Frame = Resources.Load("dialog-frame") as Texture2D;
        }

        CreateGuiTexture("Background", gameObject.transform, new Vector3(0.5f, 0.5f ,0), background);

		foreach (var cloud in clouds)
		{
			cloud.pos = cloud.startingPos;
			cloud.guiTexture = CreateGuiTexture("Cloud", transform, Vector3.zero, cloud.image);
			cloud.guiTexture.transform.localScale = new Vector3(cloud.image.width * cloudsSize, (cloud.image.height * cloudsSize) / ((float)Screen.height / Screen.width), 1);
		}

		ResetCloudsDeltaTime();

		// Pozycja scrolla
		scrollPosition = Vector2.zero;		
		ResetDeltas();
    }

    /// <summary>
	/// Wywoływane w każdej klatce
	/// </summary>
	private void Update()
	{
		DrawClouds();
    }

    /// <summary>
	/// Rysuje chmury
	/// </summary>
	private void DrawClouds()
	{
		// Pobierz czas w sekundach od ostatniego narysowanie
		float delta = (float)(DateTime.Now - lastCloudsDrawn).TotalMilliseconds / 1000;

		// Poruszaj chmury
		foreach (var cloud in clouds)
		{
			cloud.pos += new Vector2(cloud.speed * delta, 0);

			if (cloud.pos.x >= 1.2f)
			{
				cloud.pos = new Vector2(-0.2f, cloud.startingPos.y);
			}

			cloud.guiTexture.transform.localPosition = new Vector3(cloud.pos.x, cloud.pos.y, 1f);
		}

		// Ustaw czas od ostatniego narysowania na teraz
		lastCloudsDrawn = DateTime.Now;
	}

	/// <summary>
	/// Wyświetla dwie listy
	/// </summary>
	/// <param name="lists">ślownik zawierający informacje</param>
	/// <param name="skin">skin wyświetlanej treści</param>
	/// <param name="fontRight">czcionka listy poprawnej</param>
	/// <param name="fontLeft">czcionka listy z podpisami</param>
	/// <param name="rect">pozycja</param>
	/// <param name="padding">odległość w poziomie i pionie elementów listy</param>
	public static void DisplayListPair(Dictionary<string, string> lists, GUISkin skin, Font fontRight, Font fontLeft, Rect rect, Vector2 padding)
	{
        GUI.skin = skin;

		GUIStyle titleStyle = new GUIStyle
		{
			font = fontLeft,
			fontSize = skin.label.fontSize,
			alignment = TextAnchor.MiddleRight,
			normal = { textColor = Color.white }
		};

		GUIStyle scoreStyle = new GUIStyle
		{
			font = fontRight,
			fontSize = skin.label.fontSize,
			alignment = TextAnchor.MiddleLeft,
			normal = { textColor = new Color(1.0f, 0.75f, 0.15f) }
		};

		float yOffset = 0f;
		foreach (var pair in lists)
		{
			GUI.Label(Tools.ScaledRect(rect.x - padding.x / 2, rect.y + yOffset, rect.width / 2, rect.height, true, false), pair.Key, titleStyle);
			GUI.Label(Tools.ScaledRect(rect.x + padding.x / 2, rect.y + yOffset, rect.width / 2, rect.height, true, false), pair.Value, scoreStyle);
			yOffset += padding.y;
		}
	}

	/// <summary>
	/// Resetuje poprzednie delta dotyku
	/// </summary>
	private void ResetDeltas()
	{		
		deltas = new List<Vector2>();

		for (int i = 0; i != scrollSmoothness; ++i)
		{
			deltas.Add(Vector2.zero);
		}
	}

	/// <summary>
	/// Aktualizuje listę starych delt
	/// </summary>
	/// <param name="delta">nowa delta</param>
	private void UpdateDelta(Vector2 delta)
	{
		deltas.Add(delta);
		deltas.RemoveAt(0);
	}

	/// <summary>
	/// Pobiera wygładzoną deltę
	/// </summary>
	private Vector2 SmoothDelta
	{
		get
		{
			var result = deltas.Aggregate(Vector2.zero, (current, delta) => current + delta);
			return result / deltas.Count;
		}
	}

	/// <summary>
	/// Wywoływane zawsze, gdy się rysuje GUI
	/// </summary>
	private void OnGUI()
    {
		GUIStyle titleStyle = new GUIStyle
		{
			font = SingletonMono<UISkinManager>.Instance.skinMenu.font,
			fontSize = UISkinManager.GetFontSizeBaseOnResolution(65, UISkinManager.TARGET_SCREEN_HEIGHT),
			alignment = TextAnchor.MiddleCenter,
			normal = { textColor = new Color(1.0f, 0.75f, 0.15f) }
		};
		GUI.Label(Tools.ScaleRect(new Rect(header.position.x, header.position.y, Screen.width, MoveDelta), true, false), header.text, titleStyle);

		if (OnNonScrollViewGUI != null)
		{
            OnNonScrollViewGUI(!IsDialogShown);
		}

		GUISkin originalSkin = GUI.skin;
		Color originalTextColor = GUI.skin.label.normal.textColor;
		GUI.skin.label.normal.textColor = Color.green;

        if (OnScrollViewGUI != null)
        {
            GUI.skin = SingletonMono<UISkinManager>.Instance.skinMenu;

            var realScrollViewpos = scrollViewRect;
			var realScrollViewposScrolled = Tools.ScaledRect(realScrollViewpos.x, realScrollViewpos.y, realScrollViewpos.width, realScrollViewpos.height, true, false);
            realScrollViewposScrolled.width += GUI.skin.verticalScrollbar.fixedWidth + 1;
            realScrollViewposScrolled.x -= GUI.skin.verticalScrollbar.fixedWidth / 2;

            if (!IsDialogShown)
            {
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                {
                    scrollTouchStartPos = Input.touches[0].position;
                }

                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved && Tools.IsInsideRect(Input.touches[0].position, realScrollViewposScrolled))
                {
                    UpdateDelta(Input.touches[0].deltaPosition);
                }
                else
                {
                    UpdateDelta(Vector2.zero);
                }

                // Update scrolla
                scrollPosition += SmoothDelta * UISkinManager.ScreenRatio;
            }
            originalSkin.label.normal.textColor = originalTextColor;
		    scrollPosition = GUI.BeginScrollView(
				realScrollViewposScrolled,
                scrollPosition,
                Tools.ScaledRect(0, 0, scrollViewRect.width, scrollHeight, true, false), false, true);
            OnScrollViewGUI(!(Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) && Tools.ScaleScalar((Input.touches[0].position - scrollTouchStartPos).magnitude) > MoveDelta) && !IsDialogShown);
			GUI.EndScrollView();
		}
		else
		{
			originalSkin.label.normal.textColor = originalTextColor;
		}

        if (IsDialogShown)
        {
            GUI.Window(0, new Rect(0, 0, Screen.width, Screen.height), ShowDialogWindow, string.Empty);
        }

        if (SelectModeSceneController.Instance != null && SelectModeSceneController.Instance.CurrentType == SelectModeSceneController.UIType.StoreMenu && PlayerPrefs.GetInt("StoreArrow", 0) != 1)
        {
            if (Mathf.Abs(SmoothDelta.y) > 0.01f)
            {                
                PlayerPrefs.SetInt("StoreArrow", 1);
            }
            var oldDepth = GUI.depth;
            GUI.depth = 1;
            if (arrowDelta >= MoveDelta || arrowDelta < 0)
            {
                arrowUpDown *= -1;
            }
            arrowDelta += arrowUpDown;
            GUI.DrawTexture(
                Tools.ScaleRect(new Rect(arrowX, arrowY + arrowDelta / 8, MoveDelta, MoveDelta), true, true),
                Resources.Load("menuStoreArrow") as Texture);
            GUI.depth = oldDepth;
        }
    }

	/// <summary>
	/// Buduje serię wyświetlanych i grupowanych przycisków
	/// </summary>
	/// <param name="label">Etykieta nad grupą przycisków</param>
	/// <param name="buttons">Lista przycisków</param>
	/// <param name="info">Informacje o wyświetlaniu grupy przycisków</param>
	/// <param name="handleTap">Czy obsługa dotyku jest włączona</param>
	/// <returns>Wysokość zaaplikowanych przycisków</returns>
	public float DisplayButtonsSeries(string label, List<MenuListButton> buttons, ButtonsSeriesInfo info, bool handleTap)
	{
		GUIStyle valuesStyle = new GUIStyle
	    {
	        font = SingletonMono<UISkinManager>.Instance.skinMenu.font,
			fontSize = SingletonMono<UISkinManager>.Instance.skinMenu.label.fontSize + 5,
			alignment = TextAnchor.MiddleCenter,
			normal = { textColor = Color.white }
		};

		// Wyświetla etykietę
		GUI.Label(Tools.ScaleRect(info.labelRect, true, false), label, valuesStyle);

		float y = info.labelBottomPadding;
		// buttons
		foreach (var btn in buttons)
		{
            btn.DisplayButton(y, handleTap); 
            y += info.buttonsPadding.height;
            if (btn.IsChecked)
            {
                y += btn.CheckedInfo.backgroundRect.height - btn.Info.backgroundRect.height;
            }
        }

		return y - info.buttonsPadding.height + info.labelTopPadding;
	}

    /// <summary>
    /// Wyświetla okno dialogowe
    /// </summary>
    /// <param name="label">Nazwa dialogu</param>
    /// <param name="message">Wiadomość</param>
    /// <param name="buttonsType">Typ buttonów</param>
    /// <param name="onYes">Obsługa przycisku Tak</param>
    /// <param name="onNo">Obsługa przycisku Nie</param>
    /// <param name="onOk">Obsługa przycisku Ok</param>
    public void ShowDialog(string label, string message, DialogInfo.DialogButtonsType buttonsType, DialogInfo.DialogEventHandler onYes = null, DialogInfo.DialogEventHandler onNo = null, DialogInfo.DialogEventHandler onOk = null)
    {
        if (IsDialogShown)
        {
            return;
        }

        IsDialogShown = true;
        dialogInfo = new DialogInfo
        {
            Label = label,
            Message = message,
            Params = dialogParams,
            ButtonsType = buttonsType
        };

        dialogInfo.OnNo += onNo;
        dialogInfo.OnNo += () => { IsDialogShown = false; };
        dialogInfo.OnYes += onYes;
        dialogInfo.OnYes += () => { IsDialogShown = false; };
        dialogInfo.OnOk += onOk;
        dialogInfo.OnOk += () => { IsDialogShown = false; };
    }

    /// <summary>
    /// Szkielet okna dialogowego
    /// </summary>
    /// <param name="windowID"></param>
    private void ShowDialogWindow(int windowID)
    {
        GUI.skin = dialogInfo.Params.MenuSkin;
        GUI.color = new Color(1f, 1f, 1f, 0.6f);
        GUI.Label(new Rect(-0.5f * Screen.width, -0.5f * Screen.height, 2 * Screen.width, 2 * Screen.height), dialogInfo.Params.Background, dialogInfo.Params.InGameMenu.button);
        GUI.color = new Color(1f, 1f, 1f, 1f);
        GUI.Label(Tools.ScaleRect(dialogInfo.Params.FrameRect, true, false), dialogInfo.Params.Frame, dialogInfo.Params.InGameMenu.button);

        var labelStyle = new GUIStyle(GUI.skin.label)
        {
            font = dialogInfo.Params.MessageFont,
            alignment = TextAnchor.MiddleCenter,
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(60, UISkinManager.TARGET_SCREEN_HEIGHT),
            normal = { textColor = new Color(1.0f, 0.75f, 0.15f) }
        };

        GUI.Label(
            Tools.ScaleRect(dialogInfo.Params.LabelRect, true, false),
            dialogInfo.Label,
            labelStyle);

        var messageStyle = new GUIStyle
        {
            font = dialogInfo.Params.MessageFont,
            fontSize = UISkinManager.GetFontSizeBaseOnResolution(40, UISkinManager.TARGET_SCREEN_HEIGHT),
            alignment = TextAnchor.MiddleCenter,
            normal = { textColor = Color.white },
            wordWrap = true
        };

        GUI.Label(Tools.ScaleRect(dialogInfo.Params.MessageRect, true, false), dialogInfo.Message, messageStyle);

        if (dialogInfo.ButtonsType == DialogInfo.DialogButtonsType.YesNo)
        {
            var buttonsXOffset = 0f;
            if (AudioController.ButtonSound(
            Tools.ScaledRect(-dialogInfo.Params.ButtonsRect.x - buttonsXOffset, dialogInfo.Params.ButtonsRect.y, Mathf.RoundToInt(dialogInfo.Params.ButtonsRect.width), Mathf.RoundToInt(dialogInfo.Params.ButtonsRect.height), true, false),
            "Yes",
            GUI.skin.button))
            {
                dialogInfo.YesClicked();
            }

            if (AudioController.ButtonSound(
            Tools.ScaledRect(dialogInfo.Params.ButtonsRect.x + buttonsXOffset, dialogInfo.Params.ButtonsRect.y, Mathf.RoundToInt(dialogInfo.Params.ButtonsRect.width), Mathf.RoundToInt(dialogInfo.Params.ButtonsRect.height), true, false),
            "No",
            GUI.skin.button))
            {
                dialogInfo.NoClicked();
            }
        }
        else if (dialogInfo.ButtonsType == DialogInfo.DialogButtonsType.Ok)
        {
            if (AudioController.ButtonSound(
            Tools.ScaledRect(0f, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height, true, false),
            "OK",
            GUI.skin.button))
            {
                dialogInfo.OkClicked();
            }
        }
    }
}
