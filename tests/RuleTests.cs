// Rules the jobs rest on: character selection and queries, the store's product data, the score
// answer of the games services, the digit grouping and the coin balance.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Game
{
	/// <summary>
	/// The store answers below name the remove-ads product by this ID, so its entry updates the
	/// existing IAPHandler.IAP_REMOVE_ADS object in place instead of adding a second product.
	/// </summary>
	const string RemoveAdsID = "com.norritro.jumproom.iap.removeads";
	/// <summary>
	/// CharacterSystem keeps the selected character's save key under this PlayerPrefs key, so the
	/// tests can seed it before building a system and read it back after setting a selection.
	/// </summary>
	const string SelectedKey = "SELECTEDCHARACTER";

	/// <summary>
	/// Reaches the store's catalogue to take out a product a test added.
	/// </summary>
	class StoreCatalogue : SimpleIAP
	{
		/// <summary>
		/// Subclassing reaches the protected static _products catalogue, and removing the test's
		/// "rule-coins" entry keeps it from staying in the catalogue for tests that run later.
		/// </summary>
		public static void Forget(string productID)
		{
			_products.Remove(productID);
		}

		protected override void DoLoadProducts() { }
		protected override void DoPurchaseProduct(string productID) { }
		protected override void DoRestorePurchases() { }
	}

	/// <summary>
	/// The save key names the GameObject and is also the PlayerPrefs key for the unlock state, and
	/// Order decides the position in every sorted query result.
	/// </summary>
	static Character MakeCharacter(string saveKey, Character.UnlockType type, int order)
	{
		Character character = new GameObject(saveKey).AddComponent<Character>();
		character.SaveKey = saveKey;
		character.CharacterUnlockType = type;
		character.Order = order;
		return character;
	}

	/// <summary>
	/// Characters are added in argument order, which matters because selection falls back to the
	/// first one added.
	/// </summary>
	static CharacterSystem MakeSystem(params Character[] characters)
	{
		CharacterSystem system = new CharacterSystem();
		foreach (Character character in characters)
		{
			system.AddCharacter(character);
		}
		return system;
	}

	[Fact]
	public void TheSelectedCharacterFallsBackFromTheSavedOneToTheStartCharacterToTheFirstAdded()
	{
		// Ball is locked and not a start character, so it can only be chosen through a saved,
		// unlocked choice; an empty system selects null.
		Character ball = MakeCharacter("RULE-BALL", Character.UnlockType.Unlockable, 2);
		Character start = MakeCharacter("RULE-START", Character.UnlockType.StartCharacter, 5);
		Assert.Null(new CharacterSystem().SelectedCharacter);
		Assert.Same(start, MakeSystem(ball, start).SelectedCharacter);

		// The saved key names a character that is still locked, so it is ignored and the start
		// character wins.
		PlayerPrefs.SetString(SelectedKey, "RULE-BALL");
		Assert.Same(start, MakeSystem(ball, start).SelectedCharacter);
		// Ball is now unlocked, so a freshly built system honours the saved key.
		ball.Unlock();
		CharacterSystem system = MakeSystem(ball, start);
		Assert.Same(ball, system.SelectedCharacter);

		// The remembered choice counts only while it stays unlocked.
		ball.Lock();
		// The system was built before the lock, so the getter must check the lock state on each
		// read.
		Assert.Same(start, system.SelectedCharacter);

		// With no start character even a locked first character is chosen.
		Character moon = MakeCharacter("RULE-MOON", Character.UnlockType.Unlockable, 0);
		// Both characters are locked here, so only the order of adding decides.
		Assert.Same(moon, MakeSystem(moon, ball).SelectedCharacter);
	}

	[Fact]
	public void ChoosingALockedCharacterGivesTheStartCharacterAndAnUnknownOneSavesNothing()
	{
		Character start = MakeCharacter("RULE-START", Character.UnlockType.StartCharacter, 0);
		Character ball = MakeCharacter("RULE-BALL", Character.UnlockType.Unlockable, 1);
		CharacterSystem system = MakeSystem(start, ball);

		// A locked choice is replaced by the start character, and it is that character's key that
		// gets saved.
		system.SelectedCharacter = ball;
		Assert.Same(start, system.SelectedCharacter);
		Assert.Equal("RULE-START", PlayerPrefs.GetString(SelectedKey, ""));

		ball.Unlock();
		system.SelectedCharacter = ball;
		Assert.Same(ball, system.SelectedCharacter);
		Assert.Equal("RULE-BALL", PlayerPrefs.GetString(SelectedKey, ""));

		// A character the system doesn't hold is ignored even when unlocked: both the saved key
		// and the selection stay on ball.
		Character stranger = MakeCharacter("RULE-STRANGER", Character.UnlockType.Unlockable, 2);
		stranger.Unlock();
		system.SelectedCharacter = stranger;
		Assert.Equal("RULE-BALL", PlayerPrefs.GetString(SelectedKey, ""));
		Assert.Same(ball, system.SelectedCharacter);
	}

	[Fact]
	public void QueriesFilterByLockStateAndUnlockTypeSortedByOrder()
	{
		Character start = MakeCharacter("RULE-START", Character.UnlockType.StartCharacter, 3);
		Character ball = MakeCharacter("RULE-BALL", Character.UnlockType.Unlockable, 1);
		Character dot = MakeCharacter("RULE-DOT", Character.UnlockType.Unlockable, 0);
		Character friend = MakeCharacter("RULE-FRIEND", Character.UnlockType.Facebook, 2);
		Character bird = MakeCharacter("RULE-BIRD", Character.UnlockType.Twitter, 4);
		// UnlockType.None keeps a character out of every list query, even GetAllCharacters and
		// GetUnlockedCharacters despite AlwaysUnlocked, while the save-key lookup still finds it.
		Character random = MakeCharacter("RULE-RANDOM", Character.UnlockType.None, -1);
		random.AlwaysUnlocked = true;
		// Ball is passed twice but appears once in each result, so adding a duplicate is ignored.
		CharacterSystem system = MakeSystem(bird, start, ball, random, friend, dot, ball);
		ball.Unlock();

		// Results are sorted by Order ascending, not by the order of adding: dot 0, ball 1, friend
		// 2, start 3, bird 4.
		Assert.Equal(new[] { dot, ball, friend, start, bird }, system.GetAllCharacters());
		Assert.Equal(new[] { ball, start }, system.GetUnlockedCharacters());
		Assert.Equal(new[] { dot, friend, bird }, system.GetLockedCharacters());
		// Unlock types combine as flags, and a character matches when its type is any of the given
		// ones.
		Assert.Equal(new[] { dot, ball, friend }, system.GetAllCharactersWithUnlockTypes(Character.UnlockType.Unlockable | Character.UnlockType.Facebook));
		Assert.Equal(new[] { dot }, system.GetLockedCharactersWithUnlockTypes(Character.UnlockType.Unlockable));
		Assert.Equal(new[] { start }, system.GetUnlockedCharactersWithUnlockTypes(Character.UnlockType.StartCharacter));
		Assert.Same(random, system.GetCharacterWithSaveKey("RULE-RANDOM"));
		Assert.Null(system.GetCharacterWithSaveKey("RULE-NONE"));

		// The start character counts as valid only when there is exactly one: one passes, and both
		// two and none fail.
		Assert.True(system.HasValidStartCharacter);
		system.AddCharacter(MakeCharacter("RULE-START-2", Character.UnlockType.StartCharacter, 5));
		Assert.False(system.HasValidStartCharacter);
		system.RemoveCharacter(start);
		Assert.DoesNotContain(start, system.GetAllCharacters());
		Assert.False(MakeSystem(ball).HasValidStartCharacter);
	}

	[Fact]
	public void TheUnlockTypeAndTheSaveKeyDecideWhetherACharacterIsLocked()
	{
		// A start character is unlocked even without a save key to store anything under.
		Assert.False(MakeCharacter(string.Empty, Character.UnlockType.StartCharacter, 0).IsLocked);
		Character always = MakeCharacter(string.Empty, Character.UnlockType.None, 0);
		always.AlwaysUnlocked = true;
		Assert.False(always.IsLocked);
		Assert.True(MakeCharacter("RULE-FRIEND", Character.UnlockType.Facebook, 0).IsLocked);

		Character ball = MakeCharacter("RULE-BALL", Character.UnlockType.Unlockable, 0);
		List<string> events = new List<string>();
		ball.Unlocked += c => events.Add("unlocked");
		ball.Locked += c => events.Add("locked");
		Assert.True(ball.IsLocked);
		// Repeated calls change nothing and raise no event, so two unlocks and two locks give one
		// event each.
		ball.Unlock();
		ball.Unlock();
		Assert.False(ball.IsLocked);
		// Unlocking writes 0 under the save key; the default of 1 would show if nothing had been
		// written.
		Assert.Equal(0, PlayerPrefs.GetInt("RULE-BALL", 1));
		ball.Lock();
		ball.Lock();
		Assert.True(ball.IsLocked);
		Assert.Equal(new[] { "unlocked", "locked" }, events);

		// Without a save key there is nothing to remember the unlock by.
		Character nameless = MakeCharacter(string.Empty, Character.UnlockType.Unlockable, 0);
		nameless.Unlock();
		Assert.True(nameless.IsLocked);
	}

	[Fact]
	public void ProductsSerializeToFiveFieldsAndParseBack()
	{
		// The fields are joined by "<;>" in the order ID, Title, Description, Price and type
		// number, and Consumable writes 1.
		IAPProduct coins = new IAPProduct("coins", IAPProductType.Consumable);
		coins.Title = "Coins";
		coins.Description = "Pack";
		coins.Price = "0.99";
		Assert.Equal("coins<;>Coins<;>Pack<;>0.99<;>1", coins.GetAsSerializedString());

		foreach (IAPProductType type in new[] { IAPProductType.NonConsumable, IAPProductType.Consumable, IAPProductType.Unknown })
		{
			coins.Type = type;
			IAPProduct parsed = IAPProduct.CreateFromSerializedString(coins.GetAsSerializedString());
			Assert.Equal(new[] { "coins", "Coins", "Pack", "0.99" }, new[] { parsed.ID, parsed.Title, parsed.Description, parsed.Price });
			Assert.Equal(type, parsed.Type);
		}

		// An unrecognised type number still parses, as Unknown.
		Assert.Equal(IAPProductType.Unknown, IAPProduct.CreateFromSerializedString("a<;>b<;>c<;>d<;>7").Type);
		// Anything other than exactly five fields gives null: here one, four and six fields.
		Assert.Null(IAPProduct.CreateFromSerializedString(""));
		Assert.Null(IAPProduct.CreateFromSerializedString("a<;>b<;>c<;>d"));
		Assert.Null(IAPProduct.CreateFromSerializedString("a<;>b<;>c<;>d<;>0<;>e"));
		// The separator inside the title splits it into a sixth field, so the string no longer
		// parses.
		coins.Title = "Co<;>ins";
		Assert.Null(IAPProduct.CreateFromSerializedString(coins.GetAsSerializedString()));
	}

	[Fact]
	public void LoadedProductsUpdateKnownOnesAddNewOnesAndSkipBrokenEntries()
	{
		IAPProduct removeAds = IAPHandler.IAP_REMOVE_ADS;
		string[] saved = { removeAds.Title, removeAds.Description, removeAds.Price };
		IAPProduct[] loaded = null;
		// Both start out non-null, so the null asserts later show that the handlers really ran
		// with null.
		IAPProduct purchased = removeAds;
		IAPProduct failed = removeAds;
		Action<IAPProduct[]> productsLoaded = products => loaded = products;
		Action<IAPProduct> productPurchased = product => purchased = product;
		Action<IAPProduct> purchaseFailed = product => failed = product;
		SimpleIAP.productsLoaded += productsLoaded;
		SimpleIAP.productPurchased += productPurchased;
		SimpleIAP.purchaseProductFailed += purchaseFailed;
		try
		{
			// The store stand-in answers with the IDs and types it was given.
			OpenGame();
			// The load answer arrives on the next frame, and at first the catalogue holds only the
			// remove-ads product.
			SimpleIAP.LoadProducts();
			Host.Frame();
			Assert.True(SimpleIAP.IsProductsLoaded);
			Assert.Equal(new[] { removeAds }, loaded);

			GameObject store = SimpleIAP.Instance.gameObject;
			// Entries are joined by "<;next>", and the two-field middle entry is skipped without
			// stopping the rest.
			store.SendMessage("OnProductsLoaded", RemoveAdsID + "<;>Remove ads<;>No more ads<;>0.99<;>1"
				+ "<;next>broken<;>entry"
				+ "<;next>rule-coins<;>Coins<;>Pack<;>1.99<;>1");
			Assert.Same(removeAds, SimpleIAP.GetProduct(RemoveAdsID));
			Assert.Equal(new[] { "Remove ads", "No more ads", "0.99" }, new[] { removeAds.Title, removeAds.Description, removeAds.Price });
			// The entry's type field is 1, which makes a new product Consumable, yet the known
			// product is not turned Consumable.
			Assert.Equal(IAPProductType.NonConsumable, removeAds.Type);
			Assert.Equal(IAPProductType.Consumable, SimpleIAP.GetProduct("rule-coins").Type);
			// The loaded list has no fixed order, so the IDs are sorted before comparing.
			Assert.Equal(new[] { RemoveAdsID, "rule-coins" }, loaded.Select(p => p.ID).OrderBy(id => id));

			// Answers name products by ID; an unknown one reaches the handlers as null.
			store.SendMessage("OnProductPurchased", "rule-unknown");
			Assert.Null(purchased);
			// A purchase of a null product is reported as a failure carrying null.
			SimpleIAP.PurchaseProduct((IAPProduct)null);
			Assert.Null(failed);
		}
		finally
		{
			// The catalogue and IAP_REMOVE_ADS are static and shared, so both are restored even
			// when an assert fails.
			SimpleIAP.productsLoaded -= productsLoaded;
			SimpleIAP.productPurchased -= productPurchased;
			SimpleIAP.purchaseProductFailed -= purchaseFailed;
			StoreCatalogue.Forget("rule-coins");
			removeAds.Title = saved[0];
			removeAds.Description = saved[1];
			removeAds.Price = saved[2];
		}
	}

	[Fact]
	public void TheScoreAnswerCarriesScoreAndLeaderboardAndToleratesBadText()
	{
		List<string> submitted = new List<string>();
		List<string> failed = new List<string>();
		Action<long, string> scoreSubmitted = (score, id) => submitted.Add(score + "|" + id);
		Action<long, string> submitFailed = (score, id) => failed.Add(score + "|" + id);
		SimpleSocial.ScoreSubmitted += scoreSubmitted;
		SimpleSocial.SubmitScoreFailed += submitFailed;
		try
		{
			// Submitting before sign-in raises SubmitScoreFailed; after sign-in a score beyond the
			// int range arrives intact as a long.
			SimpleSocial.SubmitScore(1500, "board");
			Host.Frame();
			SimpleSocial.SignIn();
			Host.Frame();
			SimpleSocial.SubmitScore(9876543210L, "board");
			Host.Frame();
			Assert.Equal(new[] { "1500|board" }, failed);
			Assert.Equal(new[] { "9876543210|board" }, submitted);

			GameObject social = SimpleSocial.Instance.gameObject;
			// An answer reads as "score;leaderboard": fewer than two parts give 0 with an empty
			// ID, even "1500", an unparsable score gives 0, and a third part is ignored.
			foreach (string message in new[] { "many;board", "1500", "", "7;board;extra" })
			{
				social.SendMessage("OnScoreSubmitted", message);
			}
			Assert.Equal(new[] { "9876543210|board", "0|board", "0|", "0|", "7|board" }, submitted);
		}
		finally
		{
			SimpleSocial.ScoreSubmitted -= scoreSubmitted;
			SimpleSocial.SubmitScoreFailed -= submitFailed;
		}
	}

	[Fact]
	public void DigitsAreGroupedInThreesWithSpaces()
	{
		int[] numbers = { 0, 7, 999, 1000, 65536, 100000, 1234567, int.MaxValue };
		// Grouping covers the largest int value, which takes four groups.
		string[] expected = { "0", "7", "999", "1 000", "65 536", "100 000", "1 234 567", "2 147 483 647" };
		Assert.Equal(expected, numbers.Select(Utils.IntToStringWithThousandSeparator));
	}

	[Fact]
	public void CoinsRaiseChangedOnlyWhenTheBalanceChanges()
	{
		int changes = 0;
		Action changed = () => changes++;
		Coins.Changed += changed;
		try
		{
			// Changed fires only when the balance changes, so assigning 0 raising nothing shows
			// the balance was already 0.
			Coins.Value = 0;
			Assert.Equal(0, changes);
			Coins.Value = 40;
			Coins.Value = 40;
			// Counting a collected single coin doesn't touch the balance and raises no Changed
			// event.
			Coins.TotalSingleCoinsCollected++;
			Assert.Equal(1, changes);
			// The balance is persisted to PlayerPrefs on assignment.
			Assert.Equal(40, PlayerPrefs.GetInt("CNSAMT1039576830210", 0));
		}
		finally
		{
			Coins.Changed -= changed;
		}
	}
}
