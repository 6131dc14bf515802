/*
 * Keeps the in-game overlay in step with game state each frame. It shows a cooldown slider only
 * while showProgressBar is set, copies score, multiplier and coin text from properties other code
 * writes, and picks the item icon from the game mode or from the player's active power-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameController : MonoBehaviour {

  public RectTransform trCoolDown;
  public Slider sliderCoolDown;
  public Image imgItem;

  [SerializeField]
  float _progressValue;
  public float ProcessValue
  {
    get
    {
      return _progressValue;
    }
    set
    {
      // Values outside -1..1 are pinned to the edge, so 1.5 is stored as 1.0 and -3 as -1.0.
      _progressValue = Mathf.Clamp(value, -1.0f, 1.0f);
    }
  }

  public bool showProgressBar = false;

  public string MultiplerText
  {
    set;
    get;
  }

  public string ScoreText
  {
    set;
    get;
  }

  public string CoinText
  {
    set;
    get;
  }

  public Text lblScore;
  public Text lblMultipler;
  public Text lblPickedCoin;

  public Sprite bottleIcon;
  public Sprite goldenStaffIcon;
  public Sprite wormholeIcon;
  public Sprite wineBoosterIcon;
  public Sprite tigerClawIcon;

  // Update is called once per frame
  void Update () 
  {
    if (showProgressBar)
    {
      sliderCoolDown.value = this.ProcessValue;
    }
    // The slider object is toggled every frame, so clearing showProgressBar hides it at once, and
    // its last value is kept.
    trCoolDown.gameObject.SetActive(showProgressBar);

    // Until a GameController exists the labels keep whatever text they last had.
    if (GameController.Instance == null) return;

    lblScore.text = ScoreText;
    lblPickedCoin.text = CoinText;
    
    lblMultipler.text = MultiplerText;

    if (GameController.IsSurvival)
    {
      imgItem.sprite = bottleIcon;
    }
    else
    {
      // The icon follows the player's PowerUp component. With no component, or a type not listed
      // below, the previous sprite stays.
      PowerUp powerUp = PersonController.Instance.GetComponent<PowerUp>();
      if (powerUp != null)
      {
        switch (powerUp.powerUpType)
        {
          case PowerUp.PowerUpType.GoldenStaff: imgItem.sprite = goldenStaffIcon; break;
          case PowerUp.PowerUpType.WormHole: imgItem.sprite = wormholeIcon; break;
          case PowerUp.PowerUpType.WineBooster: imgItem.sprite = wineBoosterIcon; break;
          case PowerUp.PowerUpType.TigerClaw: imgItem.sprite = tigerClawIcon; break;
        }
      }
    }
  }
}
