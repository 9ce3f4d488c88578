/*
 * Bobs a tutorial hand up and down by MoveDistance, showing TapCircle while raised. It toggles
 * every 0.5 seconds of real time, so it keeps going when Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;


public class TutorialHandAnimation : MonoBehaviour
{
  public GameObject TapCircle;
  public float MoveDistance = 20f;

  private Vector3 startPosition;
  private bool hasBeenEnabledOnce;


  IEnumerator DelayedAnimationAction_Co (float delay)
  {
    float start = Time.realtimeSinceStartup;
    while(Time.realtimeSinceStartup < start + delay)
    {
      yield return null;
    }

    if(TapCircle.activeSelf)
    {
      transform.localPosition += new Vector3(0, -MoveDistance, 0);
      TapCircle.SetActive(false);
    }
    else
    {
      transform.localPosition += new Vector3(0, MoveDistance, 0);
      TapCircle.SetActive(true);
    }

    // Each step starts a fresh coroutine. Unity stops these when the object is disabled, and
    // OnEnable restarts the loop.
    StartCoroutine(DelayedAnimationAction_Co(delay));
  }


  void Start()
  {
    startPosition = (transform as RectTransform).anchoredPosition;
  }

  void OnEnable()
  {
    // The first OnEnable runs before Start has captured startPosition, so only later enables reset
    // the position.
    if(hasBeenEnabledOnce)
    {
      (transform as RectTransform).anchoredPosition = startPosition;
    }
    TapCircle.SetActive(false);

    StartCoroutine(DelayedAnimationAction_Co(0.5f));

    hasBeenEnabledOnce = true;
  }
}
