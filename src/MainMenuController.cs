/*
 * Draws the main menu as a column of buttons. Most of them switch SelectModeSceneController to
 * another screen; others show a promotion, restore purchases or buy ad removal. While a level is
 * loading, a "Loading..." label replaces all the buttons.
 */
using UnityEngine;
using Iddiction;
using Soomla.Store;

public class MainMenuController : MonoBehaviour {

	public Vector2 buttonsSize;
	public Vector2 buttonsPos;
	public float buttonsPaddingY;

	public Texture2D presentsTexture;
	public float presentsTextureWidth;

  static bool isInitialized = false;

	private void OnGUI()
	{
		GUI.skin = UISkinManager.Instance.skinMenu;
		// Unity draws scripts with a lower GUI.depth on top, so this menu sits beneath any script
		// with depth below 5.
		GUI.depth = 5;
	
		if (!Application.isLoadingLevel)
		{	
			// Buttons start 70 units above buttonsPos.y and step down by buttonsPaddingY. With y
			// 300 and padding 80, Play is at 230, More 310, Options 390, Stats 470 and Upgrades
			// 550.
			float yOffset = -70;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x),
				Mathf.RoundToInt(buttonsSize.y), true, false), "Play"))
			{
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.LocationMenu);
			}

			yOffset += buttonsPaddingY;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x),
				Mathf.RoundToInt(buttonsSize.y), true, false), "More"))
			{
				Iddiction.Xplode.PresentPromotion("breakpoint1", null, null);

			}

			yOffset += buttonsPaddingY;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x),
				Mathf.RoundToInt(buttonsSize.y), true, false), "Options"))
			{
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
			}

			yOffset += buttonsPaddingY;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x),
				Mathf.RoundToInt(buttonsSize.y), true, false), "Stats"))
			{
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
			}

			yOffset += buttonsPaddingY;
			if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x),
				Mathf.RoundToInt(buttonsSize.y), true, false), "Upgrades"))
			{
				SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
			}

			// An extra 20-unit gap, then Restore and Remove ads share one row, offset 160 to each
			// side at 70% of the normal button size.
			yOffset += buttonsPaddingY + 20;
			if (GUI.Button(Tools.ScaledRect(buttonsPos.x - 160, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x * 0.7f),
				Mathf.RoundToInt(buttonsSize.y * 0.7f), true, false), "Restore"))
			{
				// Asks the store to restore the user's earlier purchases.
				SoomlaStore.RestoreTransactions();
			}
			if (GUI.Button(Tools.ScaledRect(buttonsPos.x + 160, buttonsPos.y + yOffset,
				Mathf.RoundToInt(buttonsSize.x * 0.7f),
				Mathf.RoundToInt(buttonsSize.y * 0.7f), true, false), "Remove ads"))
			{

        StoreInventory.BuyItem(GameConstants.UpgradeEverythingInAppPurchaseId_removeads);

			}
      

		}
		else
		{
			GUIStyle loadStyle = new GUIStyle()
			{
				font = GUI.skin.font,
				fontSize = UISkinManager.GetFontSizeBaseOnResolution(70, UISkinManager.TARGET_SCREEN_HEIGHT),
				alignment = TextAnchor.MiddleCenter,
				normal =
				{
					textColor = new Color(1.0f, 0.75f, 0.15f)
				}
			};
			
			// Takes the place of every button until the load finishes, which blocks navigation
			// meanwhile.
			GUI.Label(Tools.ScaledRect(0, 0, 100, 50, true, true), "Loading...", loadStyle);
		}

	}

	// Use this for initialization
  void Start () 
  {
    if (!isInitialized)
    {
			isInitialized = true;
    }
  }
}
