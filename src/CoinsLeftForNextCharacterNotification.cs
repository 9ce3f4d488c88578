/*
 * Shows coin progress toward 100 as "coins / 100" and fades in over 0.2 seconds. Step gives weight
 * 1 only when coins are under 100 and more than 5 games have been played.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CoinsLeftForNextCharacterNotification : Notification
{
	public Text Label;

	List<GoTween> _tweens = new List<GoTween>();

    public override void Step()
    {
		if (Coins.Value < 100 && Globals.TotalGamesPlayed > 5)
		{
			Weight = 1;
		}
		else
		{
			Weight = 0;
		}
    }

	void Awake()
	{
		var canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;

		var tween = Go.to(canvasGroup, 0.2f, new GoTweenConfig().floatProp("alpha", 1f));
		_tweens.Add(tween);

		Label.text = Coins.Value + " / 100";
	}

	void OnDestroy()
	{
		foreach (var t in _tweens)
		{
			t.destroy();
		}
	}
}
