/*
 * A notification that offers coins for sharing a screenshot and the score. Step sets Weight from
 * the launch count, the score-to-high-score ratio and the time since the last offer. Start shows
 * the panel and hooks the button and the static share-dialog event. ClickButton saves a screenshot
 * once and opens the dialog, and ShareDialogClosed pays a reward that shrinks with each past
 * share. OnDestroy undoes the hooks and tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class ShareRewardNotification : Notification
{
  private const string TIME_SHOWN_SAVE_KEY = "SHRRWRD-TMSHWN572947";
  private const string AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY = "SHRRWRD-AMTRCVED035853975";
  private const string ANALYTICS_SHOW_KEY = "Share Reward Show";
  private const string ANALYTICS_SUCCEEDED_KEY = "Share Reward Succeeded";
  private const double TIME_DELAY = 15.0;
  private const double NEW_HIGHSCORE_TIME_DELAY = 5.0;

  private int _stepCount;

  public AudioClip rewardAudioClip;
  public MenuButton Button;
  public GameObject ReceivedObject;
  public Text ReceivedLabel;
  private MenuHandler _menuHandler;
  private CanvasGroup _canvasGroup;
  private List<GoTween> _tweens = new List<GoTween>();
  private bool _hasBeenReceived;
  private int[] _rewardTable = new int[]{ 100,50,40,30,15,10,5 };
  private bool _screenshotSaved;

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
    Weight = 0;

    _stepCount++;
    // During the first two app launches, the first 15 Step calls keep Weight at zero.
    if(Globals.AppLaunchCount < 2 && _stepCount < 16)
    {
      return;
    }

    // The default "0" parses to binary time 0, which is DateTime.MinValue, so the first check sees
    // an enormous gap and both delays pass.
    string timeString = PlayerPrefs.GetString(TIME_SHOWN_SAVE_KEY, "0");

    long binaryTime;
    if(long.TryParse(timeString, out binaryTime))
    {
      DateTime now = DateTime.Now;
      DateTime then = DateTime.FromBinary(binaryTime);

      TimeSpan difference = now.Subtract(then);

      // Shown once in a while
      if(Globals.PreviousScoreToHighScorePercentage >= 1f && difference.TotalMinutes >= NEW_HIGHSCORE_TIME_DELAY
        || Globals.PreviousScoreToHighScorePercentage >= 0.5f && difference.TotalMinutes >= TIME_DELAY)
      {
        // Stamping the time whenever Weight is raised restarts both delays.
        PlayerPrefs.SetString(TIME_SHOWN_SAVE_KEY, DateTime.Now.ToBinary().ToString());
        Weight = 200;
      }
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


    // SimpleSocial.ShareDialogClosed is static, so OnDestroy must unsubscribe, or the event would
    // keep calling this destroyed component.
    SimpleSocial.ShareDialogClosed += ShareDialogClosed;

    Button.Click += ClickButton;

    GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ANALYTICS_SHOW_KEY, 1f);
  }


  private void ClickButton (MenuButton button)
  {
    if(!_screenshotSaved)
    {
      Screenshot.SaveScreenshotToFile(Globals.ImageSharePath);
      _screenshotSaved = true;
    }

    string shareMessage = Localization.GetString("share-message");
    shareMessage = shareMessage.Replace("%SCORE%", Globals.ScoreToShare.ToString());
    shareMessage = shareMessage.Replace("%HASHTAG%", Globals.APP_HASHTAG);
    shareMessage += " " + Globals.APP_URL;

    SimpleSocial.ShowShareDialogWithDelay(Globals.ImageSharePath, shareMessage, 0.2f);
  }

  private void ShareDialogClosed (bool succeeded)
  {
    // Once the reward has been paid, later dialog closes are ignored.
    if(_hasBeenReceived)
    {
      return;
    }

    if(!succeeded)
    {
      // On failure, ClickButton stays subscribed and the button is set unlocked.
      Button.Locked = false;
      return;
    }

    GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ANALYTICS_SUCCEEDED_KEY, 1f);

    Button.Click -= ClickButton;
    Button.Locked = true;
    Button.gameObject.SetActive(false);
    ReceivedObject.SetActive(true);

    Sound.CreateAndPlayOneShot(rewardAudioClip);

    _hasBeenReceived = true;

    // The count of past shares indexes the reward table, clamped to its last entry. Example: 0
    // past shares gives 100, 3 gives 30, and 9 clamps to index 6 for 5 coins. The counter is
    // raised afterwards, so the next share moves one step down the table.
    int amount = _rewardTable[Mathf.Clamp(AmountOfTimesReceived, 0, _rewardTable.Length - 1)];
    Coins.Value += amount;

    ReceivedLabel.text = "+" + amount.ToString();

    if(_menuHandler != null)
    {
      _menuHandler.ScreenFlash(Color.white, 1f, 0.5f);
    }


    AmountOfTimesReceived++;

    // Killing earlier tweens first keeps them from fighting over the scale while it pops from 1.2
    // back to 1.
    Go.killAllTweensWithTarget(ReceivedObject.transform);
    ReceivedObject.transform.localScale = Vector3.one * 1.2f;
    GoTween tween = Go.to(ReceivedObject.transform, 1.5f, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
    _tweens.Add(tween);
  }


  void OnDestroy()
  {
    SimpleSocial.ShareDialogClosed -= ShareDialogClosed;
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
