/*
 * Represents a selectable character whose lock state lives in PlayerPrefs under its SaveKey, where
 * a stored value above zero, or no stored value, means locked. Unlock and Lock write the new value
 * and raise Unlocked or Locked, but only when the state actually changes.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
  [System.Flags]
  public enum UnlockType
  {
    None = 0,
    StartCharacter = 1 << 0,
    Unlockable = 1 << 1,
    Facebook = 1 << 2,
    Twitter = 1 << 3,
    All = 31
  }

  public event System.Action<Character> Locked;
  public event System.Action<Character> Unlocked;

  #region Member variables

  public bool AlwaysUnlocked;
  public int Order;
  public string DisplayName = "Unnamed";
  public string SaveKey = string.Empty;
  public UnlockType CharacterUnlockType = UnlockType.Unlockable;

  #endregion



  #region Public methods

  public bool IsLocked { get
  {
    // The StartCharacter test is exact equality, so a CharacterUnlockType combining StartCharacter
    // with other flags is not exempt here. The pref defaults to 1, so a character that was never
    // unlocked reads as locked.
    return
      !AlwaysUnlocked &&
      CharacterUnlockType != UnlockType.StartCharacter &&
      (SaveKey == string.Empty || PlayerPrefs.GetInt(SaveKey, 1) > 0);
  } }

  public void Unlock ()
  {
    if(!IsLocked)
    {
      return;
    }
    PlayerPrefs.SetInt(SaveKey, 0);
    OnUnlocked();
  }

  public void Lock ()
  {
    if(IsLocked)
    {
      return;
    }
    PlayerPrefs.SetInt(SaveKey, 1);
    OnLocked();
  }

  #endregion

  #region Virtual methods

  protected virtual void OnLocked ()
  {
    if(Locked != null)
    {
      Locked(this);
    }
  }

  protected virtual void OnUnlocked ()
  {
    if(Unlocked != null)
    {
      Unlocked(this);
    }
  }

  #endregion
}
