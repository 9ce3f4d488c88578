// The character scene: the carousel, select, locked, the page-visit unlock and the random choice.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CharacterSceneTests : Game
{
	// Items sit 1.5 units apart: Random, Circle (centred at start), Ball, Dot, Moon, Friend.
	static readonly Vector2 DragStart = new Vector2(360, 900);

	/// <summary>
	/// Looked up on each access, because reloading the scene replaces the scroller object.
	/// </summary>
	static HorizontalScroller Scroller
	{
		get { return GameObject.Find("Scroller").GetComponent<HorizontalScroller>(); }
	}

	/// <summary>
	/// The character system keeps its choice for the whole run: an earlier Random choice is
	/// always unlocked, so it would still be selected.
	/// </summary>
	static void SelectStartCharacter()
	{
		Globals.CharacterSystem.SelectedCharacter = Globals.CharacterSystem.GetCharacterWithSaveKey("CHARACTER-CIRCLE");
	}

	static void OpenCharacters()
	{
		// Called before OpenGame, so every test enters the carousel centred on Circle.
		SelectStartCharacter();
		OpenGame();
		Tap("CharactersButton");
		Host.Run(0.5f);
		Assert.Equal("CharacterScene", SceneName);
	}

	static void DragBy(float dx)
	{
		// Two seconds let the carousel settle after the release, so ScrollValue and the labels are
		// read at rest.
		Host.Drag(DragStart, DragStart + new Vector2(dx, 0f));
		Host.Run(2f);
	}

	[Fact]
	public void SelectingAnUnlockedCharacterMakesTheNextRoundUseIt()
	{
		// A saved 0 under a character key makes it unlocked; without this, the same drag lands on
		// a Locked item.
		PlayerPrefs.SetInt("CHARACTER-BALL", 0);
		OpenCharacters();
		Assert.Equal("Circle", Label("NameLabel"));

		// A 100-pixel drag to the left moves one item on, from Circle to Ball.
		DragBy(-100f);
		Assert.Equal("Ball", Label("NameLabel"));
		Tap("SelectButton");
		Host.Run(0.5f);

		Assert.Equal("GameScene", SceneName);
		Assert.Equal("Ball", Player.name);
		Assert.Equal("CHARACTER-BALL", PlayerPrefs.GetString("SELECTEDCHARACTER", ""));
	}

	[Fact]
	public void ALockedCharacterShowsOnlyTheLockedButtonAndCloseKeepsTheChoice()
	{
		OpenCharacters();
		// Only Circle is unlocked at the start; six items are shown but five are counted, so
		// Random is left out.
		Assert.Equal("1 / 5", Label("AmountLabel"));

		DragBy(-100f);
		// A locked character appears as a clone of the Locked object, with a placeholder name.
		Assert.Equal("Locked(Clone)", Scroller.SelectedItem.name);
		Assert.Equal("...", Label("NameLabel"));
		Assert.True(IsShown("LockedButton"));
		Assert.False(IsShown("SelectButton"));
		Assert.False(IsShown("FacebookButton"));

		Tap("LockedButton");
		Host.Run(0.3f);
		Assert.Equal("CharacterScene", SceneName);

		Tap("CloseButton");
		Host.Run(0.5f);
		Assert.Equal("GameScene", SceneName);
		Assert.Equal("Circle", Player.name);
	}

	[Fact]
	public void TheFacebookCharacterUnlocksThroughItsPage()
	{
		OpenCharacters();
		// A long drag to the left stops at the last item, the Facebook character.
		DragBy(-1000f);
		Assert.True(IsShown("FacebookButton"));
		Assert.False(IsShown("SelectButton"));
		// Kept to prove a reload: a destroyed Unity object compares equal to null.
		GameObject oldScroller = Scroller.gameObject;

		string printed = Printed(() =>
		{
			Tap("FacebookButton");
			Host.Run(0.3f);
		});

		Assert.Contains("SimpleSocial.openFacebookPage(" + Globals.FACEBOOK_PAGE_ID, printed);
		// Opening the page is enough to unlock and select the character; the scene then reloads.
		Assert.False(Globals.CharacterSystem.GetCharacterWithSaveKey("CHARACTER-FACEBOOK").IsLocked);
		Assert.Equal("CHARACTER-FACEBOOK", PlayerPrefs.GetString("SELECTEDCHARACTER", ""));

		// Reloaded: a new carousel centred on the unlocked character, with the flash.
		Assert.Equal("CharacterScene", SceneName);
		Assert.True(oldScroller == null);
		Assert.Equal("Friend", Scroller.SelectedItem.name);
		Assert.Equal("Friend", Label("NameLabel"));
		Assert.Equal("2 / 5", Label("AmountLabel"));
		Assert.True(IsShown("SelectButton"));
		Assert.True(IsShown("ScreenFlash"));
	}

	[Fact]
	public void TheRandomItemGivesEachRoundAnUnlockedCharacter()
	{
		// With Ball and Dot unlocked, Random can draw from Circle, Ball and Dot.
		PlayerPrefs.SetInt("CHARACTER-BALL", 0);
		PlayerPrefs.SetInt("CHARACTER-DOT", 0);
		try
		{
			OpenCharacters();
			DragBy(400f);
			Assert.Equal("Random", Label("NameLabel"));
			Tap("SelectButton");
			Host.Run(0.5f);
			Assert.Equal("GameScene", SceneName);
			Assert.Equal("CHARACTER-RANDOM", PlayerPrefs.GetString("SELECTEDCHARACTER", ""));

			HashSet<string> players = new HashSet<string>();
			// Each of eight reloads draws a player; a single name across all of them would mean
			// the choice is not made per round.
			for (int round = 0; round < 8; round++)
			{
				players.Add(Player.name);
				UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
				Host.Run(0.1f);
			}
			Assert.Subset(new HashSet<string> { "Circle", "Ball", "Dot" }, players);
			Assert.True(players.Count > 1, "always " + string.Join(",", players));
		}
		finally
		{
			// The Random choice is kept for the whole run, so Circle is put back for the later
			// tests.
			SelectStartCharacter();
		}
	}

	[Fact]
	public void DragsMoveTheCarouselAndItSpringsBackInsideItsEnds()
	{
		OpenCharacters();
		HorizontalScroller scroller = Scroller;
		// ScrollValue is the item index times 1.5, and Circle is index 1.
		Assert.Equal(1.5f, scroller.ScrollValue);

		DragBy(-100f);
		// One item's drag settles within half an item of 3.0, which is Ball.
		Assert.InRange(scroller.ScrollValue, 2.25f, 3.75f);
		DragBy(100f);
		Assert.InRange(scroller.ScrollValue, 0.75f, 2.25f);
		Assert.Equal("Circle", Label("NameLabel"));

		// Past either end the carousel comes back to the end item.
		DragBy(-1000f);
		// Friend is index 5, so the value is 5 × 1.5 = 7.5.
		Assert.Equal(7.5f, scroller.ScrollValue);
		DragBy(1000f);
		Assert.Equal(0f, scroller.ScrollValue);
		Assert.Equal("Random", Label("NameLabel"));
	}
}
