// The scenes and assets, built in code as the engine would load them from its files: only the
// objects and fields the scripts read. Missing art is blank: null clips and materials where the
// scripts allow it, blank sprites where they index.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The top-level objects made by Root for the current scene. Each scene builder clears it
	/// first, so Roots and Program.Look see only the newest scene.
	/// </summary>
	static List<GameObject> _roots = new List<GameObject>();
	static GameObject _coinPrefab;
	static GameObject _lockedCharacterPrefab;
	static GameObject _facebookCharacterPrefab;
	static Character _randomCharacter;
	/// <summary>
	/// Filled once, in the order Register adds them, and copied into every game scene's
	/// NotificationSystem.
	/// </summary>
	static List<Notification> _notificationPrefabs = new List<Notification>();

	/// <summary>
	/// The GameHandler of the last built game scene; BuildCharacterScene sets it to null, while
	/// BuildInitializationScene leaves it as it is. Program.Look reads it.
	/// </summary>
	public static GameHandler Game;

	/// <summary>
	/// Builds the assets once and registers the three scenes.
	/// </summary>
	public static void Register()
	{
		// Each character is a circle of radius 0.5 with a Character, made a prefab and a resource
		// under "Characters/" plus its name. Order runs 0 to 4 for these five.
		AddCharacter("Circle", "CHARACTER-CIRCLE", Character.UnlockType.StartCharacter, 0, new Color(1f, 0.8f, 0.2f));
		AddCharacter("Ball", "CHARACTER-BALL", Character.UnlockType.Unlockable, 1, new Color(0.9f, 0.3f, 0.3f));
		AddCharacter("Dot", "CHARACTER-DOT", Character.UnlockType.Unlockable, 2, new Color(0.3f, 0.9f, 0.4f));
		AddCharacter("Moon", "CHARACTER-MOON", Character.UnlockType.Unlockable, 3, new Color(0.8f, 0.8f, 1f));
		AddCharacter("Friend", "CHARACTER-FACEBOOK", Character.UnlockType.Facebook, 4, new Color(0.2f, 0.4f, 0.9f));
		// Random, with order -1 and no unlock type, is the only character kept, for the character
		// scene, and it is marked always unlocked.
		_randomCharacter = AddCharacter("Random", "CHARACTER-RANDOM", Character.UnlockType.None, -1, Color.white);
		_randomCharacter.AlwaysUnlocked = true;

		// A grey and a half-transparent blue circle, with no Character component, that the
		// character scene gets for its two kinds of locked slot.
		_lockedCharacterPrefab = Host.Prefab(Circle("Locked", null, 0f, 0f, 0.5f, Color.gray).gameObject);
		_facebookCharacterPrefab = Host.Prefab(Circle("FacebookLocked", null, 0f, 0f, 0.5f, new Color(0.2f, 0.4f, 0.9f, 0.5f)).gameObject);

		// Coin is added before Host.Prefab, so the prefab carries it; the effect colour matches
		// the circle's gold.
		_coinPrefab = Circle("Coin", null, 0f, 0f, 0.3f, new Color(1f, 0.85f, 0f)).gameObject;
		Coin coin = _coinPrefab.AddComponent<Coin>();
		coin.collectEffectColor = new Color(1f, 0.85f, 0f);
		Host.Prefab(_coinPrefab);

		// Five notification prefabs, in this order.
		_notificationPrefabs.Add(CharacterUnlockPrefab());
		_notificationPrefabs.Add(FreeGiftPrefab());
		_notificationPrefabs.Add(VideoRewardPrefab());
		_notificationPrefabs.Add(ShareRewardPrefab());
		_notificationPrefabs.Add(CoinsLeftPrefab());

		// Only the builders are handed over here, by name; nothing in the scenes is built until
		// that scene is loaded.
		Host.AddScene("InitializationScene", BuildInitializationScene);
		Host.AddScene("GameScene", BuildGameScene);
		Host.AddScene("CharacterScene", BuildCharacterScene);
	}

	/// <summary>
	/// Yields lazily. A root that has been destroyed compares equal to null and is skipped, as is
	/// one that a script has deactivated.
	/// </summary>
	public static IEnumerable<GameObject> Roots()
	{
		foreach (GameObject root in _roots)
		{
			if (root != null && root.activeInHierarchy)
			{
				yield return root;
			}
		}
	}

	static void BuildInitializationScene()
	{
		// Drops the previous scene's roots so that Roots lists only this scene.
		_roots.Clear();
		Root("InitializationSceneHandler").AddComponent<InitializationSceneHandler>();
	}

	static void BuildGameScene()
	{
		_roots.Clear();
		// The camera at z = -20, with the default rotation, faces +z toward the room at z = 0.
		Camera camera = MainCamera();

		// Three themes, each a background colour, a point colour and a decoration colour, which
		// the Colorer calls below use as Color1, Color2 and Color3.
		ThemeHandler themes = Root("ThemeHandler").AddComponent<ThemeHandler>();
		themes.Themes.Add(Theme(new Color(0.16f, 0.5f, 0.73f), new Color(0.95f, 0.77f, 0.06f), new Color(0.08f, 0.25f, 0.37f)));
		themes.Themes.Add(Theme(new Color(0.56f, 0.27f, 0.68f), new Color(0.18f, 0.8f, 0.44f), new Color(0.28f, 0.14f, 0.34f)));
		themes.Themes.Add(Theme(new Color(0.91f, 0.3f, 0.24f), new Color(0.2f, 0.29f, 0.37f), new Color(0.46f, 0.15f, 0.12f)));

		// The canvas: menu, labels, buttons and pop-ups, in world units of 100 px.
		GameObject canvas = Root("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>().worldCamera = camera;
		canvas.AddComponent<CanvasScaler>().referencePixelsPerUnit = 100f;
		// FullScreenColor and Flash are full-canvas images. Flash starts at alpha 0 and goes to
		// MenuHandler as FlashCanvasGroup.
		CanvasGroup fullScreen = Group("FullScreenColor", canvas.transform);
		fullScreen.gameObject.AddComponent<Image>();
		CanvasGroup flash = Group("Flash", canvas.transform);
		flash.gameObject.AddComponent<Image>();
		flash.alpha = 0f;

		// Main menu buttons: four in a row at y -3.8 and two at -2.6. Each handler sits on its
		// button's object, where CharactersButtonHandler, for one, looks up the MenuButton.
		CanvasGroup mainMenu = Group("MainMenu", canvas.transform);
		Label("TapToPlay", mainMenu.transform, 0f, 1.5f, "tap-to-play").gameObject.AddComponent<ScaleSway>().maxDistance = new Vector3(0.05f, 0.05f, 0f);
		MuteButtonHandler mute = Button("MuteButton", mainMenu.transform, -1.8f, -3.8f).gameObject.AddComponent<MuteButtonHandler>();
		mute.image = mute.gameObject.AddComponent<Image>();
		mute.SpriteWhenMuted = new Sprite();
		mute.SpriteWhenUnmuted = new Sprite();
		Button("RateButton", mainMenu.transform, -0.6f, -3.8f).gameObject.AddComponent<RateButtonHandler>();
		MenuButton removeAds = Button("RemoveAdsButton", mainMenu.transform, 0.6f, -3.8f);
		removeAds.gameObject.AddComponent<RemoveAdsButtonHandler>();
		// The blink works on the button's own Image, going from white to gold.
		ColorBlinkImage blink = removeAds.gameObject.AddComponent<ColorBlinkImage>();
		blink.Image = removeAds.gameObject.AddComponent<Image>();
		blink.NormalColor = Color.white;
		blink.BlinkColor = new Color(1f, 0.85f, 0f);
		Button("RestoreButton", mainMenu.transform, 1.8f, -3.8f).gameObject.AddComponent<RestorePurchasesButtonHandler>();
		Button("TutorialButton", mainMenu.transform, -1.2f, -2.6f).gameObject.AddComponent<TutorialButtonHandler>();
		Button("CharactersButton", mainMenu.transform, 1.2f, -2.6f).gameObject.AddComponent<CharactersButtonHandler>();

		CanvasGroup gameOver = Group("GameOver", canvas.transform);
		Label("GameOverTitle", gameOver.transform, 0f, 3f, "game-over");
		// The score and best labels have no key, so only code sets their text.
		Text scoreLabel = Label("ScoreLabel", gameOver.transform, 0f, 2.4f, null);
		Text bestLabel = Label("BestLabel", gameOver.transform, 0f, 1.9f, null);
		bestLabel.gameObject.AddComponent<UIContentFitter>().MaxWidth = 300f;
		Button("ShareButton", gameOver.transform, 0f, -2.4f).gameObject.AddComponent<ShareButtonHandler>();
		// An empty RectTransform 0.6 above centre that the NotificationSystem is given as the
		// parent for notification UI.
		Transform notificationParent = Ui("Notifications", canvas.transform, 0f, 0.6f).transform;

		CanvasGroup tutorial = Group("Tutorial", canvas.transform);
		Label("TutorialText", tutorial.transform, 0f, 1.5f, "tutorial");
		// TutorialHand is a sibling of Tutorial, not its child, so hiding one leaves the other; it
		// starts inactive, 1.5 below centre.
		CanvasGroup tutorialHand = Group("TutorialHand", canvas.transform);
		tutorialHand.transform.localPosition = new Vector3(0f, -1.5f, 0f);
		TutorialHandAnimation hand = tutorialHand.gameObject.AddComponent<TutorialHandAnimation>();
		hand.MoveDistance = 0.2f;
		hand.TapCircle = Ui("TapCircle", tutorialHand.transform, 0f, 0f);
		tutorialHand.gameObject.SetActive(false);

		// Top right, at (2, 4.5), with no key.
		Text coinsLabel = Label("CoinsLabel", canvas.transform, 2f, 4.5f, null);

		MenuHandler menu = canvas.AddComponent<MenuHandler>();
		menu.FlashCanvasGroup = flash;

		// NotificationSystem is a scene root, outside the canvas; it gets its own copy of the
		// prefab list.
		NotificationSystem notifications = Root("NotificationSystem").AddComponent<NotificationSystem>();
		notifications.NotificationPrefabs.AddRange(_notificationPrefabs);
		notifications.NotificationUiParent = notificationParent;

		// The room: points, spike walls, crusher, score.
		Point topPoint = MakePoint("TopPoint", 3.3f);
		// Both points are world objects, not UI, placed 3.3 above and below centre.
		Point bottomPoint = MakePoint("BottomPoint", -3.3f);
		// The spike rows are 6 wide and 1 high at y ±4.5, so their inner edges are at ±4. A player
		// of radius 0.5 centred on the top point reaches 3.8, still short of the spikes.
		SpikeWall topSpikes = Rectangle("TopSpikes", null, 0f, 4.5f, 6f, 1f).gameObject.AddComponent<SpikeWall>();
		SpikeWall bottomSpikes = Rectangle("BottomSpikes", null, 0f, -4.5f, 6f, 1f).gameObject.AddComponent<SpikeWall>();
		// Crusher reads child 0 as the left wall and child 1 as the right, so the walls must be
		// added in this order.
		GameObject crusherObject = Root("Crusher");
		Rectangle("LeftWall", crusherObject.transform, -3.3f, 0f, 1f, 10f);
		Rectangle("RightWall", crusherObject.transform, 3.3f, 0f, 1f, 10f);
		Crusher crusher = crusherObject.AddComponent<Crusher>();
		// At z = 10 the score is farther from the camera than the room at z = 0.
		TextMesh scoreText = Root("ScoreText").AddComponent<TextMesh>();
		scoreText.transform.position = new Vector3(0f, 0f, 10f);
		GameObject arrow = Root("TutorialArrow");
		arrow.AddComponent<SpriteRenderer>().sprite = new Sprite();

		// Background decoration.
		GameObject halloweenObject = Root("Halloween");
		Halloween halloween = halloweenObject.AddComponent<Halloween>();
		halloween.MainCamera = camera;
		// Pumpkin hangs under Halloween, with PumpkinSprite and Line under Pumpkin; the pumpkin's
		// renderer is also the only entry in BackgroundSpriteRenderers.
		GameObject pumpkinObject = new GameObject("Pumpkin");
		pumpkinObject.transform.parent = halloweenObject.transform;
		Pumpkin pumpkin = pumpkinObject.AddComponent<Pumpkin>();
		pumpkin.PumpkinSpriteRenderer = new GameObject("PumpkinSprite").AddComponent<SpriteRenderer>();
		pumpkin.PumpkinSpriteRenderer.transform.parent = pumpkinObject.transform;
		pumpkin.LineGameObject = new GameObject("Line");
		pumpkin.LineGameObject.transform.parent = pumpkinObject.transform;
		pumpkin.PumpkinSprites = new Sprite[] { new Sprite() };
		halloween.BackgroundSpriteRenderers = new SpriteRenderer[] { pumpkin.PumpkinSpriteRenderer };
		GameObject particles = Root("Particles");
		particles.AddComponent<ParticleSystem>().duration = 2f;
		particles.AddComponent<DestroyParticleSystemWhenCompleted>();

		GameObject gameObject = Root("GameHandler");
		// GameHandler gets every reference built above. None of these is looked up at run time.
		GameHandler game = gameObject.AddComponent<GameHandler>();
		game.coinPrefab = _coinPrefab;
		game.mainCamera = camera;
		game.notificationSystem = notifications;
		game.themeHandler = themes;
		game.menu = menu;
		game.fullScreenColorCanvasGroup = fullScreen;
		game.mainMenuCanvasGroup = mainMenu;
		game.gameOverCanvasGroup = gameOver;
		game.tutorialCanvasGroup = tutorial;
		game.tutorialHandCanvasGroup = tutorialHand;
		game.gameOverScoreLabel = scoreLabel;
		game.gameOverBestScoreLabel = bestLabel;
		game.CoinsLabel = coinsLabel;
		game.tutorialArrowObject = arrow;
		game.topPoint = topPoint;
		game.bottomPoint = bottomPoint;
		game.topSpikes = topSpikes;
		game.bottomSpikes = bottomSpikes;
		game.crusher = crusher;
		game.scoreTextMesh = scoreText;
		// Needed before Crusher.Start runs, since Start subscribes to this handler's ScoreChanged.
		crusher.gameHandler = game;
		// Lets Program.Look read the game state without a search.
		Game = game;

		// Theme colours: the background (with the score), the points, the decoration.
		Colorer(gameObject, themes, "GameHandler", "BackgroundColor", ThemeObjectColorer.ThemeColor.Color1);
		// Point.UpdateRingColor reads Color every frame, so a new theme colour shows on the ring
		// right away.
		Colorer(topPoint.gameObject, themes, "Point", "Color", ThemeObjectColorer.ThemeColor.Color2);
		Colorer(bottomPoint.gameObject, themes, "Point", "Color", ThemeObjectColorer.ThemeColor.Color2);
		Colorer(halloweenObject, themes, "Halloween", "BackgroundColor", ThemeObjectColorer.ThemeColor.Color3);
	}

	static void BuildCharacterScene()
	{
		_roots.Clear();
		// This scene has no GameHandler, so Look prints no point or game lines here.
		Game = null;
		Camera camera = MainCamera();

		// The same canvas setup as the game scene, at 100 pixels per unit.
		GameObject canvas = Root("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>().worldCamera = camera;
		canvas.AddComponent<CanvasScaler>().referencePixelsPerUnit = 100f;

		GameObject scrollerObject = Root("Scroller");
		HorizontalScroller scroller = scrollerObject.AddComponent<HorizontalScroller>();
		// The scroller works against this scene's own camera.
		scroller.ReferenceCamera = camera;

		CharacterSceneHandler handler = Root("CharacterSceneHandler").AddComponent<CharacterSceneHandler>();
		handler.ScreenFlashCanvasGroup = Group("ScreenFlash", canvas.transform);
		handler.NameLabel = Label("NameLabel", canvas.transform, 0f, 3.2f, null);
		handler.AmountLabel = Label("AmountLabel", canvas.transform, 0f, 4.2f, null);
		handler.CloseButton = Button("CloseButton", canvas.transform, -2f, 4.3f);
		// The Select, Facebook and Locked buttons share the spot (0, -2.5), so a tap by name lands
		// on the same point for each of the three.
		handler.SelectButton = Button("SelectButton", canvas.transform, 0f, -2.5f);
		Label("SelectLabel", handler.SelectButton.transform, 0f, 0f, "select");
		handler.FacebookButton = Button("FacebookButton", canvas.transform, 0f, -2.5f);
		handler.LockedButton = Button("LockedButton", canvas.transform, 0f, -2.5f);
		Label("LockedLabel", handler.LockedButton.transform, 0f, 0f, "locked");
		handler.Scroller = scroller;
		// Random and both locked-slot prefabs are built once in Register and reused each time this
		// scene is built.
		handler.RandomCharacterPrefab = _randomCharacter;
		handler.lockedCharacterPrefab = _lockedCharacterPrefab;
		handler.facebookCharacterPrefab = _facebookCharacterPrefab;
	}

	static CharacterUnlockNotification CharacterUnlockPrefab()
	{
		GameObject root = NotificationRoot("CharacterUnlockNotification");
		CharacterUnlockNotification n = root.AddComponent<CharacterUnlockNotification>();
		n.Button = Button("UnlockButton", root.transform, 0f, -0.6f);
		// Title and name label share y 0.4.
		n.TitleGameObject = Label("UnlockTitle", root.transform, 0f, 0.4f, "new-character").gameObject;
		n.PriceGameObject = Label("UnlockPrice", root.transform, 0f, -0.2f, null).gameObject;
		// The price has no key, so its text, 100, is set here directly.
		n.PriceGameObject.GetComponent<Text>().text = "100";
		n.NameLabel = Label("UnlockedName", root.transform, 0f, 0.4f, null);
		// Host.Prefab hands back the same component type it is given, so the list keeps a typed
		// notification.
		return Host.Prefab(n);
	}

	static FreeGiftNotification FreeGiftPrefab()
	{
		GameObject root = NotificationRoot("FreeGiftNotification");
		FreeGiftNotification n = root.AddComponent<FreeGiftNotification>();
		n.Button = Button("GiftButton", root.transform, 0f, -0.6f);
		n.GiftObject = Label("GiftTitle", root.transform, 0f, 0.4f, "free-gift").gameObject;
		n.ReceivedObject = Label("GiftReceived", root.transform, 0f, 0.4f, "gift-received").gameObject;
		// GiftAmount is a child of ReceivedObject, so it shows and hides along with it.
		n.ReceivedLabel = Label("GiftAmount", n.ReceivedObject.transform, 0f, -0.4f, null);
		return Host.Prefab(n);
	}

	static VideoRewardNotification VideoRewardPrefab()
	{
		GameObject root = NotificationRoot("VideoRewardNotification");
		VideoRewardNotification n = root.AddComponent<VideoRewardNotification>();
		n.TitleLabel = Label("VideoTitle", root.transform, 0f, 0.4f, "video-reward");
		n.Button = Button("VideoButton", root.transform, 0f, -0.6f);
		// A plain holder, so the amount label inside it shows and hides with it.
		n.ReceivedObject = Ui("VideoReceived", root.transform, 0f, 0f);
		n.ReceivedLabel = Label("VideoAmount", n.ReceivedObject.transform, 0f, 0f, null);
		return Host.Prefab(n);
	}

	static ShareRewardNotification ShareRewardPrefab()
	{
		GameObject root = NotificationRoot("ShareRewardNotification");
		ShareRewardNotification n = root.AddComponent<ShareRewardNotification>();
		// The title is not stored; only the button and the received parts are linked.
		Label("ShareRewardTitle", root.transform, 0f, 0.4f, "share-reward");
		n.Button = Button("ShareRewardButton", root.transform, 0f, -0.6f);
		n.ReceivedObject = Ui("ShareReceived", root.transform, 0f, 0f);
		n.ReceivedLabel = Label("ShareAmount", n.ReceivedObject.transform, 0f, 0f, null);
		return Host.Prefab(n);
	}

	static CoinsLeftForNextCharacterNotification CoinsLeftPrefab()
	{
		GameObject root = NotificationRoot("CoinsLeftForNextCharacterNotification");
		Label("CoinsLeftTitle", root.transform, 0f, 0.4f, "coins-left");
		Text label = Label("CoinsLeftLabel", root.transform, 0f, -0.2f, null);
		// Here the component is added after the labels; only Label is linked.
		CoinsLeftForNextCharacterNotification n = root.AddComponent<CoinsLeftForNextCharacterNotification>();
		n.Label = label;
		return Host.Prefab(n);
	}

	static Character AddCharacter(string name, string saveKey, Character.UnlockType unlockType, int order, Color color)
	{
		Character character = Circle(name, null, 0f, 0f, 0.5f, color).gameObject.AddComponent<Character>();
		character.SaveKey = saveKey;
		character.DisplayName = name;
		character.CharacterUnlockType = unlockType;
		character.Order = order;
		Host.Prefab(character);
		Host.AddResource("Characters/" + name, character.gameObject);
		return character;
	}

	/// <summary>
	/// Notification roots get a RectTransform and a CanvasGroup and are not added to _roots, since
	/// they serve as prefabs.
	/// </summary>
	static GameObject NotificationRoot(string name)
	{
		GameObject root = new GameObject(name, typeof(RectTransform));
		root.AddComponent<CanvasGroup>();
		return root;
	}

	/// <summary>
	/// The ring is added before Point and linked to it; Point's touch test uses outerRadius 0.45
	/// times the x scale.
	/// </summary>
	static Point MakePoint(string name, float y)
	{
		GameObject pointObject = Root(name);
		pointObject.transform.position = new Vector3(0f, y, 0f);
		RingMesh ring = pointObject.AddComponent<RingMesh>();
		ring.outerRadius = 0.45f;
		ring.innerRadius = 0.3f;
		Point point = pointObject.AddComponent<Point>();
		point.ringMesh = ring;
		return point;
	}

	static void Colorer(GameObject target, ThemeHandler themes, string component, string member, ThemeObjectColorer.ThemeColor color)
	{
		ThemeObjectColorer colorer = target.AddComponent<ThemeObjectColorer>();
		colorer.ThemeHandler = themes;
		colorer.ComponentClassName = component;
		colorer.FieldOrPropertyName = member;
		colorer.TargetThemeColor = color;
	}

	static ThemeHandler.Theme Theme(Color color1, Color color2, Color color3)
	{
		ThemeHandler.Theme theme = new ThemeHandler.Theme();
		theme.Color1 = color1;
		theme.Color2 = color2;
		theme.Color3 = color3;
		return theme;
	}

	/// <summary>
	/// The MainCamera tag is what Camera.main looks for, which Program's tap and the player's death
	/// shake use.
	/// </summary>
	static Camera MainCamera()
	{
		GameObject cameraObject = Root("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0f, 0f, -20f);
		return cameraObject.AddComponent<Camera>();
	}

	/// <summary>
	/// Every object made here is listed in _roots; children are made with Ui or new GameObject
	/// instead and are not listed.
	/// </summary>
	static GameObject Root(string name, params System.Type[] components)
	{
		GameObject root = new GameObject(name, components);
		_roots.Add(root);
		return root;
	}

	static GameObject Ui(string name, Transform parent, float x, float y)
	{
		// Parenting comes before localPosition, so x and y are in the parent's space.
		GameObject ui = new GameObject(name, typeof(RectTransform));
		ui.transform.parent = parent;
		ui.transform.localPosition = new Vector3(x, y, 0f);
		return ui;
	}

	static CanvasGroup Group(string name, Transform parent)
	{
		return Ui(name, parent, 0f, 0f).AddComponent<CanvasGroup>();
	}

	/// <summary>
	/// A label; with a key, UITextLocalization fills it from the strings file.
	/// </summary>
	static Text Label(string name, Transform parent, float x, float y, string key)
	{
		Text text = Ui(name, parent, x, y).AddComponent<Text>();
		// A null key leaves the text empty for code to fill.
		if (key != null)
		{
			text.gameObject.AddComponent<UITextLocalization>().stringKey = key;
		}
		return text;
	}

	static MenuButton Button(string name, Transform parent, float x, float y)
	{
		return Ui(name, parent, x, y).AddComponent<MenuButton>();
	}

	static CircleMesh Circle(string name, Transform parent, float x, float y, float radius, Color color)
	{
		// Circles are never listed in _roots, even with no parent; here they are only made for
		// prefabs.
		GameObject circleObject = new GameObject(name);
		circleObject.transform.parent = parent;
		circleObject.transform.localPosition = new Vector3(x, y, 0f);
		CircleMesh circle = circleObject.AddComponent<CircleMesh>();
		circle.radius = radius;
		circle.color = color;
		return circle;
	}

	static RectangleMesh Rectangle(string name, Transform parent, float x, float y, float width, float height)
	{
		// Without a parent the rectangle is a listed root. The crusher's walls have one, so Roots
		// shows the crusher and not its walls.
		GameObject rectangleObject = parent == null ? Root(name) : new GameObject(name);
		rectangleObject.transform.parent = parent;
		rectangleObject.transform.localPosition = new Vector3(x, y, 0f);
		RectangleMesh rectangle = rectangleObject.AddComponent<RectangleMesh>();
		rectangle.width = width;
		rectangle.height = height;
		return rectangle;
	}
}
