using UnityEngine;

/// <summary>
/// Kontroler sceny wyboru trybu
/// </summary>
public class SelectModeSceneController : MonoBehaviour
{
    /// <summary>
    /// Wybór UI
    /// </summary>
    public enum UIType
    {
		MainMenu,
        OptionsMenu,
        StatsMenu,
        StoreMenu,
        BottlesMenu,
        LocationMenu,
        None = 10
    }

    /// <summary>
    /// Singleton 
    /// </summary>
    public static SelectModeSceneController Instance;

    /// <summary>
    /// Menu głowne
    /// </summary>
    public MenuScreen mainMenu;

    /// <summary>
    /// Menu opcji
    /// </summary>
    public MenuScreen optionsMenu;

    /// <summary>
    /// Menu statystyk
    /// </summary>
    public MenuScreen statsMenu;

    /// <summary>
    /// Menu sklepu
    /// </summary>
    public MenuScreen storeMenu;

    /// <summary>
    /// Menu intrpejsu bufelków
    /// </summary>
    public MenuScreen bottlesMenu;

    /// <summary>
    /// Menu wyboru miejsca startu
    /// </summary>
    public MenuScreen locationMenu;

    /// <summary>
    /// Obecny typ wyświetlania
    /// </summary>
    public UIType CurrentType { get; private set; }

    private MenuScreen GetMenu(UIType type)
    {
        switch (type)
        {
            case UIType.MainMenu:
                return mainMenu;

            case UIType.OptionsMenu:
                return optionsMenu;

            case UIType.StatsMenu:
                return statsMenu;

            case UIType.StoreMenu:
                return storeMenu;

            case UIType.BottlesMenu:
                return bottlesMenu;

            case UIType.LocationMenu:
                return locationMenu;

            default:
                return null;
        }
    }
    /// <summary>
    /// Ustawnia widzialność całego menu
    /// </summary>
    /// <param name="type">Które menu zmieniać</param>
    /// <param name="v">Czy ma być widzialne</param>
    private void SetMenuVisibility(UIType type, bool v)
    {
        var o = GetMenu(type).gameObject;

        if (o != null)
        {
            o.SetActive(v);
        }
    }

    /// <summary>
    /// Chowa wybrany typ UI
    /// </summary>
    /// <param name="type"></param>
    private void HideMenu(UIType type) { SetMenuVisibility(type, false); }

    /// <summary>
    /// Pokazuje wybrany typ UI
    /// </summary>
    /// <param name="type"></param>
    private void ShowMenu(UIType type)
    {
        SetMenuVisibility(type, true);
        GetMenu(type).ResetCloudsDeltaTime();
    }

    /// <summary>
    /// Ustawia typ UI, przełącza widzialność
    /// </summary>
    /// <param name="type"></param>
    public void SetUiType(UIType type)
    {
        // Synchronizacja pozycji chmur
        var current = GetMenu(CurrentType);
        var next = GetMenu(type);
        if (current != null && next != null)
        {
            for (int i = 0; i != next.clouds.Count; ++i)
            {
                next.clouds[i].startingPos = current.clouds[i].pos;
                next.clouds[i].pos = current.clouds[i].pos;
            }
        }
        HideMenu(CurrentType);
        ShowMenu(type);
        CurrentType = type;
    }

	/// <summary>
	/// Dzieje się raz pierwszy, zaraz po załadowaniu obiektu
	/// </summary>
	private void Awake()
	{
		Instance = this;
        HideMenu(UIType.MainMenu);
        HideMenu(UIType.OptionsMenu);
        HideMenu(UIType.StatsMenu);
        HideMenu(UIType.StoreMenu);
        HideMenu(UIType.BottlesMenu);
		HideMenu(UIType.LocationMenu);
    }

    /// <summary>
	/// Dzieje się raz pierwszy
	/// </summary>
	private void Start()
    {
		// Pokazuje menu główne
        ShowMenu(UIType.MainMenu);
    }

	/// <summary>
	/// Wywoływane w każdej klatce
	/// </summary>
	private void Update()
    {
    }
}
