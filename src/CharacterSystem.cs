/*
 * Keeps a registry of Character components, including prefabs loaded from Resources, and answers
 * filtered queries sorted by Order. Every query goes through GetCharacters, which filters by
 * unlock-type flags and by each character's current IsLocked. SelectedCharacter stores the chosen
 * character's SaveKey in PlayerPrefs. When the cached or stored choice is missing or locked, it
 * falls back to a start character.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSystem
{
  private const string SELECTED_CHARACTER_SAVE_KEY = "SELECTEDCHARACTER";


  #region Private variables

  private List<Character> _characters = new List<Character>();
  private Character _selectedCharacter;

  #endregion



  #region Public interface

  /// <summary>
  /// The getter returns the cached choice while it is unlocked and otherwise looks up the saved
  /// key. Example: the saved key names a character that is now locked, so the first start character
  /// by Order is returned instead. With no start character, the first in registration order is
  /// returned, and an empty registry gives null. The fallback is cached but not written back to
  /// PlayerPrefs.
  /// </summary>
  public Character SelectedCharacter
  {
    get
    {
      if(_selectedCharacter != null && !_selectedCharacter.IsLocked)
      {
        return _selectedCharacter;
      }

      // Look for selected
      string selectedSaveKey = PlayerPrefs.GetString(SELECTED_CHARACTER_SAVE_KEY, string.Empty);

      Character selectedCharacter = GetCharacterWithSaveKey(selectedSaveKey);
      // If selectedCharacter is locked, then pick a starter
      if(selectedCharacter == null || selectedCharacter.IsLocked)
      {
        selectedCharacter = null;

        List<Character> startCharacters = GetAllCharactersWithUnlockTypes(Character.UnlockType.StartCharacter);
        if(startCharacters.Count > 0)
        {
          selectedCharacter = startCharacters[0];
        }

        // Fallback to first character
        if(selectedCharacter == null)
        {
          selectedCharacter = _characters.Count > 0 ? _characters[0] : null;
        }
      }


      _selectedCharacter = selectedCharacter;
      return selectedCharacter;
    }
    set
    {
      // value must not be null, since its SaveKey is read. A character that is not in the registry
      // yields null, so nothing is saved and the cached selection is cleared.
      Character foundCharacter = GetCharacterWithSaveKey(value.SaveKey);

      // If character is locked, then pick a starter
      if(foundCharacter != null && foundCharacter.IsLocked)
      {
        foundCharacter = null;
        List<Character> startCharacters = GetAllCharactersWithUnlockTypes(Character.UnlockType.StartCharacter);
        if(startCharacters.Count > 0)
        {
          foundCharacter = startCharacters[0];
        }
      }

      if(foundCharacter != null)
      {
        PlayerPrefs.SetString(SELECTED_CHARACTER_SAVE_KEY, foundCharacter.SaveKey);
      }

      _selectedCharacter = foundCharacter;
    }
  }

  public bool HasValidStartCharacter { get
  {
    List<Character> startCharacters = GetAllCharactersWithUnlockTypes(Character.UnlockType.StartCharacter);
    // True only when there is exactly one start character, locked or not, so zero or two both give
    // false. The flag test is a bitwise mask, so characters with combined flags are counted too.
    if(startCharacters.Count == 1)
    {
      return true;
    }
    return false;
  } }


  // Resources
  public void AddAllCharactersFromResources (string folderPath)
  {
    GameObject[] characterGameObjects = Resources.LoadAll<GameObject>(folderPath);
    foreach(GameObject characterGameObject in characterGameObjects)
    {
      Character character = characterGameObject.GetComponent<Character>();
      if(character == null)
      {
        continue;
      }
      AddCharacter(character);
    }
  }

  // Membership

  public void AddCharacter (Character character)
  {
    if(_characters.Contains(character))
    {
      return;
    }
    _characters.Add(character);
  }

  public void RemoveCharacter (Character character)
  {
    _characters.Remove(character);
  }


  // Query

  public List<Character> GetAllCharacters ()
  {
    return GetCharacters(true, true, Character.UnlockType.All);
  }

  public List<Character> GetAllCharactersWithUnlockTypes (Character.UnlockType unlockTypes)
  {
    return GetCharacters(true, true, unlockTypes);
  }

  public List<Character> GetLockedCharacters ()
  {
    return GetCharacters(true, false, Character.UnlockType.All);
  }

  public List<Character> GetUnlockedCharacters ()
  {
    return GetCharacters(false, true, Character.UnlockType.All);
  }

  public List<Character> GetLockedCharactersWithUnlockTypes (Character.UnlockType unlockTypes)
  {
    return GetCharacters(true, false, unlockTypes);
  }

  public List<Character> GetUnlockedCharactersWithUnlockTypes (Character.UnlockType unlockTypes)
  {
    return GetCharacters(false, true, unlockTypes);
  }

  public Character GetCharacterWithSaveKey (string saveKey)
  {
    foreach(Character character in _characters)
    {
      // The first match in registration order wins, so a duplicate SaveKey hides any later
      // character that shares it.
      if(character.SaveKey == saveKey)
      {
        return character;
      }
    }
    return null;
  }

  public Character GetRandomUnlockedCharacter ()
  {
    List<Character> unlockedCharacters = GetUnlockedCharacters();
    // Callers need at least one unlocked character. The int overload of Random.Range excludes its
    // upper bound, so an empty list would index 0 and throw.
    return unlockedCharacters[Random.Range(0, unlockedCharacters.Count)];
  }


  // Creation

  public Character InstantiateCharacter (Character characterPrefab)
  {
    GameObject characterGameObject = GameObject.Instantiate(characterPrefab.gameObject, Vector3.zero, Quaternion.identity);
    // Instantiate appends "(Clone)" to the name, and copying the prefab's name removes that
    // suffix.
    characterGameObject.name = characterPrefab.name;
    return characterGameObject.GetComponent<Character>();
  }

  #endregion


  #region Helpers

  private List<Character> GetCharacters (bool includeLocked, bool includeUnlocked, Character.UnlockType characterType)
  {
    List<Character> characters = new List<Character>();
    foreach(Character character in _characters)
    {
      // A character whose CharacterUnlockType is None matches no mask and is left out of every
      // query.
      if((character.CharacterUnlockType & characterType) == 0)
      {
        continue;
      }
      bool isLocked = character.IsLocked;
      if((isLocked && includeLocked) || (!isLocked && includeUnlocked))
      {
        characters.Add(character);
      }
    }

    // List.Sort is not stable, so characters that share an Order value may come back in either
    // order.
    characters.Sort((Character c1, Character c2) => {
      return c1.Order.CompareTo(c2.Order);
    });

    return characters;
  }

  #endregion
}
