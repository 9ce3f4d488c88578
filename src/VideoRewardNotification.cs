/*
 * A notification that offers coins for watching a rewarded ad. Step raises Weight when an ad is
 * ready, and ClickButton hides the button and requests the ad. The static AdsHelper events then
 * either pay a reward that shrinks with each past view or hide the title. OnDestroy removes those
 * handlers, the menu button and the tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class VideoRewardNotification : Notification
{
  private const string AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY = "ADVDRVRD-AMTRCVD294839507";

  public AudioClip rewardAudioClip;
  public Text TitleLabel;
  public MenuButton Button;
  public GameObject ReceivedObject;
  public Text ReceivedLabel;
  private MenuHandler _menuHandler;
  private CanvasGroup _canvasGroup;
  private List<GoTween> _tweens = new List<GoTween>();
  private int[] _rewardTable = new int[]{ 100,50,40,30,20 };


  public int AmountOfTimesReceived
  {
    get
    {
      return PlayerPrefs.GetInt(AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY, 0);
    }
    set
    {
      PlayerPrefs.SetInt(AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY, value);
    }
  }

  public override void Step()
  {
    // Weight goes to 100 only on the step just before each interstitial slot. Example: with
    // ShowInterstitialAdOnStepCount at 3, counts 2, 5 and 8 all give remainder 2. That setting
    // must be nonzero, or the modulo throws.
    int remainder = Globals.InterstitialAdStepCount % Globals.ShowInterstitialAdOnStepCount;
    if(AdsHelper.IsIncentivizedAdAvailable && remainder == Globals.ShowInterstitialAdOnStepCount - 1)
    {
      Weight = 100;
    }
    else
    {
      Weight = 0;
    }
  }


  void Start()
  {
    Button.gameObject.SetActive(true);
    ReceivedObject.SetActive(false);
    _menuHandler = GetComponentInParent<MenuHandler>();
    if(_menuHandler != null)
    {
      _menuHandler.AddButton(Button);
    }

    _canvasGroup = GetComponent<CanvasGroup>();
    _canvasGroup.alpha = 0f;
    GoTween tween = Go.to(_canvasGroup, 0.4f, new GoTweenConfig().floatProp("alpha", 1f));
    _tweens.Add(tween);


    transform.localScale = Vector3.one * 0.9f;
    tween = Go.to(transform, 2f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
    _tweens.Add(tween);

    Button.Click += ClickButton;

    AdsHelper.IncentivizedAdCompleted += IncentivizedAdCompleted;
    AdsHelper.IncentivizedAdFailed += IncentivizedAdFailed;
  }


  private void ClickButton (MenuButton button)
  {
    // The button is taken out of play before the ad starts, and the failure handler does not bring
    // it back.
    Button.Click -= ClickButton;
    Button.Locked = true;
    Button.gameObject.SetActive(false);

    AdsHelper.ShowIncentivizedAdIfAvailable();
  }

  private void IncentivizedAdCompleted ()
  {
    ReceivedObject.SetActive(true);

    Sound.CreateAndPlayOneShot(rewardAudioClip);

    // Resetting the step count restarts the interstitial cycle used by Step after a rewarded view.
    Globals.InterstitialAdStepCount = 0;

    // Past views index the reward table, clamped to its end. Example: 0 views gives 100, 2 gives
    // 40, and 4 or more gives 20.
    int amount = _rewardTable[Mathf.Clamp(AmountOfTimesReceived, 0, _rewardTable.Length - 1)];
    Coins.Value += amount;

    ReceivedLabel.text = "+" + amount.ToString();

    if(_menuHandler != null)
    {
      _menuHandler.ScreenFlash(Color.white, 1f, 0.5f);
    }


    AmountOfTimesReceived++;

    Go.killAllTweensWithTarget(ReceivedObject.transform);
    ReceivedObject.transform.localScale = Vector3.one * 1.2f;
    GoTween tween = Go.to(ReceivedObject.transform, 1.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
    _tweens.Add(tween);
  }

  private void IncentivizedAdFailed ()
  {
    TitleLabel.gameObject.SetActive(false);
  }


  void OnDestroy()
  {
    // The AdsHelper events are static, so these handlers must be removed, or they would run
    // against a destroyed object.
    AdsHelper.IncentivizedAdCompleted -= IncentivizedAdCompleted;
    AdsHelper.IncentivizedAdFailed -= IncentivizedAdFailed;
    if(_menuHandler != null && Button != null)
    {
      _menuHandler.RemoveButton(Button);
    }

    foreach(GoTween tween in _tweens)
    {
      tween.destroy();
    }
  }
}
