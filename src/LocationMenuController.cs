/*
 * Shows a horizontal strip of location cards, one per game mode, that swipes move one card at a
 * time. Tapping the centred card starts that mode. Start hooks DisplayLocations into the menu's
 * non-scrolling GUI, and DisplayLocations lays out every card from startPosition. During a slide,
 * Update copies the animated x into startPosition. Move animates the slide and changes
 * currentLocation only when the motion ends. Card 0 is always open, card 1 opens with the
 * "SurvivalMode" promotion, and every other card is locked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Location menu controller.
/// </summary>
public class LocationMenuController : MonoBehaviour 
{
	#region Constants
	/// <summary>
	/// Duration handed to the slide motion for a one-card move.
	/// </summary>
	private const float LocationsListMovingTime = 0.2f;
	#endregion Constants

	#region Information
	
	#region Location
	public List<Texture2D> locationsTextures;
	public Vector2 locationsSize;
	public Rect locationsPadding;
	public Vector2 startPosition;
	#endregion Location
	
	#region Buttons
	public Texture2D lockTexture;
	public Rect lockedRect;
	public Rect buttonBackRect;
	
	public Font buttonNameFont;
	public GUISkin noBordersSkin;
	#endregion Buttons
	
	#endregion Information
	
	#region Menu mechanism
	#region Local information
	private int currentLocation;
	private bool moving;
	private MotionsCollection movingMotion;

	public Texture2D buttonBackground;
	#endregion Local information
	
	/// <summary>
	/// The strip's initial position. Move measures each destination from it rather than from the
	/// moving startPosition, so repeated slides don't drift.
	/// </summary>
	private Vector2 stPos;
	
	#region MonoBehaviour
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		currentLocation = 0;
		moving = false;

		stPos = startPosition;

		GetComponent<MenuScreen>().OnNonScrollViewGUI += DisplayLocations;
	}
	/// <summary>
	/// Handles the swipe input.
	/// </summary>
	private void Update()
	{
		if (InputController.Instance.IsInput(InputController.InputType.SwipeLeft))
		{
			Next();
		}
		if (InputController.Instance.IsInput(InputController.InputType.SwipeRight))
		{
			Previous();
		}
		if (moving)
		{
			// Only x is animated; the motion's abstract vector carries the current x between the
			// old position and destX.
			startPosition = new Vector2(movingMotion[0].AbstractVector.x, startPosition.y);
		}
	}
	
	/// <summary>
	/// Gets the locked value for location.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	private static bool GetLocked(int index)
	{
		switch (index)
		{
		case 0:
			return false;
		case 1:
			return !GameConstants.IsPromotionGot("SurvivalMode");
		default:
			return true;
		}
	}
	/// <summary>
	/// Runs the location.
	/// </summary>
	/// <param name="index">Index.</param>
	private static void RunLocation(int index)
	{
		// A locked mode only brings up a warning dialog on whatever MenuScreen is in the scene,
		// and nothing else changes.
		if (GetLocked(index))
		{
			MenuScreen m = FindObjectOfType(typeof(MenuScreen)) as MenuScreen;
			if (m)
			{
				m.ShowDialog("Warning", "This mode currently locked!\nif you want to play.\nPurchase it in Upgrade!", MenuScreen.DialogInfo.DialogButtonsType.Ok);
			}
			return;
		}
		switch (index)
		{
			case 0:
				PlayerPrefs.SetInt("GameMode", (int)GameController.GameMode.Normal);
				break;
			case 1:
				PlayerPrefs.SetInt("GameMode", (int)GameController.GameMode.Survival);
				break;
			default:
				return;
		}
		
		SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
		
		// The mode is read back right after being written. GetHashCode on an enum yields its
		// integer value, so the dashboard opens only when online in Normal mode. Offline, or in
		// Survival, scene 1 loads asynchronously instead.
		if (IntervalInternetChecker.IsConnected && PlayerPrefs.GetInt("GameMode", 0) == GameController.GameMode.Normal.GetHashCode() )
		{
			Nextpeer.LaunchDashboard();
		}
		else
		{
			Application.LoadLevelAsync(1);
		}

	}
	/// <summary>
	/// Diplay the menu.
	/// </summary>
	/// <param name='handleTap'>
	/// Whether to handle the tap event or not.
	/// </param>
	private void DisplayLocations(bool handleTap)
	{
		GUI.skin = noBordersSkin;
		
		for (int i = 0; i < locationsTextures.Count; i++)
		{
			// Card i sits at startPosition.x + (i+1)·padding.x + i·(padding.width + size.x),
			// before scaling. For example, with padding.x 10, padding.width 5 and size.x 200, card
			// 1 sits 225 right of the start. Its y grows by padding.y per card.
			Rect startRect = Tools.ScaledRect(startPosition.x + (i + 1) * locationsPadding.x + i * locationsPadding.width + i * locationsSize.x, startPosition.y + (i + 1) * locationsPadding.y, locationsSize.x, locationsSize.y, true, true);
			
			GUI.BeginGroup(startRect);
			
			// A click counts only on the current card, when taps are allowed and the touch wasn't
			// already used elsewhere, so clicks on neighbouring cards do nothing.
			if (GUI.Button(new Rect(0, 0, startRect.width, startRect.height), locationsTextures[i]) && i == currentLocation && handleTap && !InputController.Instance.IsTouchHandled)
			{
				AudioController.PlayButtonSound();
				
				RunLocation(i);
			}

			if (GetLocked(i))
			{
				// Inside the group, lockedRect is relative to the card's own top-left corner.
				GUI.Button(Tools.ScaleRect(lockedRect), lockTexture);
			}

			GUI.EndGroup();
		}
	}
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = UISkinManager.Instance.skinMenu;
		
		if (AudioController.ButtonSound(Tools.ScaleRect(buttonBackRect, true, false), "Back"))
		{
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
		}
	}
	#endregion MonoBehaviour
	
	#region Locations control
	/// <summary>
	/// Move.
	/// </summary>
	/// <param name='next'>
	/// Next.
	/// </param>
	private void Move(bool next)
	{
		// Swipes that arrive during a slide are dropped rather than queued.
		if (moving)
		{
			return;
		}
		
		// The strip shifts left by one card stride (size.x + padding.x + padding.width) per index.
		// With a stride of 215, moving from card 0 to card 1 targets stPos.x - 215.
		float destX = stPos.x + (locationsSize.x + locationsPadding.x + locationsPadding.width) * (currentLocation + (next ? 1 : -1)) * (-1);
		
		movingMotion = new MotionsCollection();
		movingMotion.AddMotion(Motion.AddMotion(
			gameObject, Motion.MotionType.Abstract, Motion.BehaviourType.FromTo, Motion.FunctionType.SquareRoot,
			LocationsListMovingTime, 0, new Vector3(startPosition.x, 0, 0), new Vector3(destX, 0, 0), false, true));
		
		moving = true;
		movingMotion.OnMotionsEnd += () =>
		{
			moving = false;
			// The index and the final position are set only when the motion ends, so startPosition
			// snaps exactly to destX.
			currentLocation += next ? 1 : -1;
			
			startPosition = new Vector2(destX, startPosition.y);
		};
	}
	/// <summary>
	/// Next this instance.
	/// </summary>
	private void Next()
	{
		// At the last card a further left swipe is ignored, just as Previous stops at card 0.
		if (currentLocation == locationsTextures.Count - 1)
		{
			return;
		}
		
		Move(true);
	}
	/// <summary>
	/// Previous this instance.
	/// </summary>
	private void Previous()
	{
		if (currentLocation == 0)
		{
			return;
		}
		
		Move(false);
	}
	#endregion Locations control
	#endregion Menu mechanism
}
