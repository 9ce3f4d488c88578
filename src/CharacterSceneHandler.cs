/*
 * Builds a character selection screen. Start fills a HorizontalScroller with one object per
 * character, with the random-character prefab first, then hooks scroller and button events.
 * Unlocked characters are spawned through the character system. Locked ones get a generic locked
 * or Facebook prefab carrying a new Character copied from the original. Selecting an item sets the
 * name label, adds a sway and picks one of the Select, Facebook or Locked buttons. The Facebook
 * button unlocks the character, opens the page and reloads the scene, and a static flag that
 * outlives the reload makes the next Start play an unlock sound and a screen flash.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class CharacterSceneHandler : MonoBehaviour {
    public AudioClip scrollAudioClip, unlockAudioClip;

    public CanvasGroup ScreenFlashCanvasGroup;
    public Text NameLabel;
    public Text AmountLabel;
    public MenuButton CloseButton, SelectButton, FacebookButton, LockedButton;
    public HorizontalScroller Scroller;
    public Character RandomCharacterPrefab;
    public GameObject lockedCharacterPrefab;
    public GameObject facebookCharacterPrefab;

    /// <summary>
    /// Stays false until the first ItemSelected call, so the first selection event plays no scroll
    /// sound and later ones do.
    /// </summary>
    bool firstBlipSkipped = false;
    List<GameObject> _instantiatedCharacters = new List<GameObject>();
    Sound ScrollSound;
    List<GoTween> _tweens = new List<GoTween>();

    void Start() {
        ScrollSound = Sound.Create(new AudioClip[]{ scrollAudioClip });
        ScrollSound.Volume = 0.28f;

        NameLabel.text = string.Empty;
        // Shows unlocked count over total, e.g. "3 / 10"; the random entry is not counted because
        // it is added only to the local list below.
        AmountLabel.text = Globals.CharacterSystem.GetUnlockedCharacters().Count + " / " + Globals.CharacterSystem.GetAllCharacters().Count;

        Character selectedCharacter = null;

        var allCharacters = new List<Character>();
        // The random-character prefab goes first, so it becomes the scroller's first item, and it
        // passes through the same locked/unlocked branch as every other entry.
        allCharacters.Add(RandomCharacterPrefab);
        allCharacters.AddRange(Globals.CharacterSystem.GetAllCharacters());

        for (int i = 0, l = allCharacters.Count; i < l; i++) {
            Character character = allCharacters[i];

            GameObject g = null;
            // Locked characters are not spawned from their own prefab; a substitute object gets a
            // fresh Character with the display name, unlock type, SaveKey and Order copied, which
            // is what ItemSelected and the Facebook button later read.
            if (character.IsLocked) {
                if (character.CharacterUnlockType == Character.UnlockType.Facebook) {
                    g = Instantiate(facebookCharacterPrefab);
                } else {
                    g = Instantiate(lockedCharacterPrefab);
                }

                Character c = g.AddComponent<Character>();
                c.DisplayName = character.DisplayName;
                c.CharacterUnlockType = character.CharacterUnlockType;
                c.SaveKey = character.SaveKey;
                c.Order = character.Order;
            } else {
                g = Globals.CharacterSystem.InstantiateCharacter(character).gameObject;
            }

            Scroller.AddItem(g);
            _instantiatedCharacters.Add(g);

            // Reference comparison against the system's selected character; on a match the spawned
            // object's Character is kept so the scroller can start on it.
            if (character == Globals.CharacterSystem.SelectedCharacter) {
                selectedCharacter = g.GetComponent<Character>();
            }
        }

        ScreenFlashCanvasGroup.gameObject.SetActive(false);

        // Handlers are attached before the initial selection is applied below, so that selection
        // can update the label and buttons.
        Scroller.ItemSelected += ItemSelected;
        Scroller.ItemDeselected += ItemDeselected;

        if (selectedCharacter != null) {
            Scroller.SetSelectedItemInstantly(selectedCharacter.gameObject);
        }

        CloseButton.Click += ButtonClicked;
        SelectButton.Click += ButtonClicked;
        FacebookButton.Click += ButtonClicked;
        LockedButton.Click += ButtonClicked;

        // Set just before the Facebook reload. Being static, it survives the scene load, so this
        // Start plays the unlock sound and shows a flash at half alpha that fades to 0 over 0.5 s
        // and then hides the overlay.
        if (_sceneReloadedWithCharacterUnlocked) {
            Sound.CreateAndPlayOneShot(new AudioClip[]{ unlockAudioClip });

            ScreenFlashCanvasGroup.gameObject.SetActive(true);
            ScreenFlashCanvasGroup.alpha = 0.5f;
            GoTween tween = Go.to(ScreenFlashCanvasGroup, 0.5f, new GoTweenConfig()
                .floatProp("alpha", 0f)
                .onComplete(delegate(AbstractGoTween obj) {
                ScreenFlashCanvasGroup.gameObject.SetActive(false);
            }));
            // Kept so OnDestroy can destroy the tween if the scene unloads before the fade
            // finishes.
            _tweens.Add(tween);
        }

        // Cleared so later loads of this scene do not repeat the flash.
        _sceneReloadedWithCharacterUnlocked = false;
    }

    void Update() {
        // Freezes scrolling while any of the four buttons is held down, so pressing a button does
        // not also move the selection.
        Scroller.Locked = CloseButton.IsButtonDown || SelectButton.IsButtonDown || LockedButton.IsButtonDown || FacebookButton.IsButtonDown;
    }

    void ButtonClicked(MenuButton button) {
        if (button == CloseButton) {
            SceneManager.LoadScene("GameScene");
        } else if (button == SelectButton) {
            // Stores the Character component of the scroller's current item before returning to
            // the game scene.
            Globals.CharacterSystem.SelectedCharacter = Scroller.SelectedItem.GetComponent<Character>();
            SceneManager.LoadScene("GameScene");
        } else if (button == FacebookButton) {
            Character c = Scroller.SelectedItem.GetComponent<Character>();
            // The type is checked again here, although ItemSelected only shows this button for
            // Facebook-locked items.
            if (c.CharacterUnlockType == Character.UnlockType.Facebook) {
                // Unlock runs on the copied Character of the substitute object; the reload below
                // then rebuilds every item from the character system.
                c.Unlock();

                Globals.CharacterSystem.SelectedCharacter = c;

                SimpleSocial.OpenFacebookPage(Globals.FACEBOOK_PAGE_ID, Globals.FACEBOOK_PAGE_ID);
                _sceneReloadedWithCharacterUnlocked = true;
                // The scene reload runs from a coroutine after a 0.1 s wait instead of
                // immediately.
                StartCoroutine(DelayedReloadSceneFacebookCharacter_Co());
            }
        }
    }

    IEnumerator DelayedReloadSceneFacebookCharacter_Co() {
        yield return new WaitForSeconds(0.1f);
        // Reloads whichever scene is active, which runs Start again with the static flag still
        // set.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void ItemSelected(GameObject item) {
        if (firstBlipSkipped) {
            ScrollSound.Play();
        }
        firstBlipSkipped = true;

        Character c = item.GetComponent<Character>();
        if (!c.IsLocked) {
            NameLabel.text = c.DisplayName;
        } else {
            NameLabel.text = "...";
        }

        // A new RotationSway is added on every selection. ItemDeselected removes it and resets the
        // rotation, so selections and deselections must pair up or sways would stack on one item.
        RotationSway rotationSway = item.AddComponent<RotationSway>();
        rotationSway.maxDistance = new Vector3(0f, 0f, 10f);
        rotationSway.speed = 6f;

        if (c.IsLocked && c.CharacterUnlockType == Character.UnlockType.Facebook) {
            SelectButton.gameObject.SetActive(false);
            FacebookButton.gameObject.SetActive(true);
            LockedButton.gameObject.SetActive(false);
        } else if (c.IsLocked) {
            SelectButton.gameObject.SetActive(false);
            FacebookButton.gameObject.SetActive(false);
            LockedButton.gameObject.SetActive(true);
        } else {
            SelectButton.gameObject.SetActive(true);
            FacebookButton.gameObject.SetActive(false);
            LockedButton.gameObject.SetActive(false);
        }
    }

    void ItemDeselected(GameObject item) {
        // Ignores a null item.
        if (item == null) {
            return;
        }
        
        RotationSway rs = item.GetComponent<RotationSway>();
        if (rs != null) {
            // The rotation is reset before the sway is removed so the item does not stay tilted at
            // its last swayed angle.
            item.transform.localRotation = Quaternion.identity;
            Destroy(rs);
        }
    }

    void OnDestroy() {
        // Stops any tween still running when the handler is destroyed, such as a flash fade cut
        // short by a scene load.
        foreach (var t in _tweens) {
            if (t != null) {
                t.destroy();
            }
        }
    }

    /// <summary>
    /// Static so it persists across the reload triggered by the Facebook button; Start reads it and
    /// then clears it.
    /// </summary>
    static bool _sceneReloadedWithCharacterUnlocked = false;
}
