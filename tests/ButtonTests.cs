// The main-menu and game-over buttons: mute, rate, remove ads, restore and share.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ButtonTests : Game
{
	/// <summary>
	/// Opens the game with the store's products loaded, so a RemoveAds tap buys at once.
	/// </summary>
	static void OpenGameWithProducts()
	{
		OpenGame();
		Assert.True(SimpleIAP.IsProductsLoaded);
		Assert.True(IsShown("RemoveAdsButton"));
	}

	[Fact]
	public void MuteTogglesTheListenerAndIsKeptForTheNextStart()
	{
		// The saved mute flag starts at 0, so the check of volume 1 below is about an unmuted
		// start.
		PlayerPrefs.SetInt("GAMEMUTED", 0);
		OpenGame();
		// The handler is fetched before the tap so that its sprite fields can be compared after
		// the toggle.
		MuteButtonHandler mute = GameObject.Find("MuteButton").GetComponent<MuteButtonHandler>();
		Assert.Equal(1f, AudioListener.volume);

		Tap("MuteButton");
		Assert.True(Globals.IsAudioMuted);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Same(mute.SpriteWhenMuted, mute.image.sprite);
		// Muting changes only the audio and the icon; the game stays on the main menu, so the tap
		// does not start a round.
		Assert.Equal(GameHandler.State.MainMenu, Handler.state);

		// A new start of the program reads the saved flag.
		Host.Reset();
		// Launch goes through InitializationScene, so the volume of 0 here can only come from the
		// saved flag.
		Launch();
		Assert.Equal(0f, AudioListener.volume);

		Tap("MuteButton");
		Assert.False(Globals.IsAudioMuted);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		OpenGame();
		// Printed captures console output, and the OpenURL call is seen there as a printed line.
		string printed = Printed(() => Tap("RateButton"));
		Assert.Contains("Application.OpenURL: " + Globals.APP_URL, printed);
		Assert.Equal(GameHandler.State.MainMenu, Handler.state);
	}

	[Fact]
	public void AnUnpaidStoreKeepsTheAdsAndHasNothingToRestore()
	{
		IAPProduct failed = null;
		int restoreFailures = 0;
		Action<IAPProduct> purchaseFailed = product => failed = product;
		Action restoreFailed = () => restoreFailures++;
		// These are static events, so they are removed in finally; if left attached, they would
		// write into this test's locals during later tests.
		SimpleIAP.purchaseProductFailed += purchaseFailed;
		SimpleIAP.restorePurchasesFailed += restoreFailed;
		try
		{
			OpenGameWithProducts();
			Tap("RemoveAdsButton");
			Host.Run(0.2f);
			// Without JavaStore.AnswerPaid, the purchase fails and reports the product, ads stay
			// enabled and the button stays.
			Assert.Same(IAPHandler.IAP_REMOVE_ADS, failed);
			Assert.True(AdsHelper.IsAdsEnabled);
			Assert.True(IsShown("RemoveAdsButton"));

			Tap("RestoreButton");
			Host.Run(0.2f);
			// With nothing bought, one Restore tap gives exactly one failure.
			Assert.Equal(1, restoreFailures);
			Assert.True(AdsHelper.IsAdsEnabled);
		}
		finally
		{
			SimpleIAP.purchaseProductFailed -= purchaseFailed;
			SimpleIAP.restorePurchasesFailed -= restoreFailed;
		}
	}

	[Fact]
	public void RestoreAfterAReinstallReportsTheBoughtProductAndTurnsAdsOff()
	{
		IAPProduct purchased = null;
		int restored = 0;
		Action<IAPProduct> productPurchased = product => purchased = product;
		Action purchasesRestored = () => restored++;
		try
		{
			OpenGameWithProducts();
			JavaStore.AnswerPaid = true;
			Tap("RemoveAdsButton");
			Host.Run(0.2f);
			Assert.False(AdsHelper.IsAdsEnabled);
			Assert.False(IsShown("RemoveAdsButton"));

			// The next game scene starts without the button.
			UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
			Host.Run(0.2f);
			Assert.False(IsShown("RemoveAdsButton"));

			// Reinstalled: the saved data is gone, the store still knows the purchase.
			PlayerPrefs.DeleteAll();
			// With the prefs wiped, ads read as enabled again, so the disabled check at the end
			// can only come from the restore.
			OpenGameWithProducts();
			Assert.True(AdsHelper.IsAdsEnabled);
			// Subscribed only now, so the purchase made above does not set purchased and the
			// checks see the restore alone.
			SimpleIAP.productPurchased += productPurchased;
			SimpleIAP.purchasesRestored += purchasesRestored;

			Tap("RestoreButton");
			Host.Run(0.2f);
			Assert.Same(IAPHandler.IAP_REMOVE_ADS, purchased);
			Assert.Equal(1, restored);
			Assert.False(AdsHelper.IsAdsEnabled);
			Assert.False(IsShown("RemoveAdsButton"));
		}
		finally
		{
			SimpleIAP.productPurchased -= productPurchased;
			SimpleIAP.purchasesRestored -= purchasesRestored;
		}
	}

	[Fact]
	public void ShareAfterARoundSavesTheScreenshotAndSharesTheScore()
	{
		bool? shared = null;
		Action<bool> closed = result => shared = result;
		SimpleSocial.ShareDialogClosed += closed;
		try
		{
			// A screenshot left by an earlier run would make the existence check pass without this
			// share.
			if (File.Exists(Globals.ImageSharePath))
			{
				File.Delete(Globals.ImageSharePath);
			}
			OpenGame();
			TapEmpty();
			PlayTo(2);
			Die();
			Assert.Equal(GameHandler.State.GameOver, Handler.state);

			string printed = Printed(() =>
			{
				Tap("ShareButton");
				Host.Run(0.5f);
			});

			Assert.True(File.Exists(Globals.ImageSharePath));
			// The share call is picked out of the printed lines so that its path and text are
			// checked in the same call.
			string call = Array.Find(printed.Split('\n'), line => line.Contains("SimpleSocial.showShareDialog("));
			Assert.NotNull(call);
			Assert.Contains(Globals.ImageSharePath, call);
			Assert.Contains("2 points! #JumpRoom " + Globals.APP_URL, call);
			// ShareDialogClosed fired with true within the half-second run, and the panel stays on
			// game over.
			Assert.True(shared);
			Assert.Equal(GameHandler.State.GameOver, Handler.state);
		}
		finally
		{
			SimpleSocial.ShareDialogClosed -= closed;
		}
	}
}
