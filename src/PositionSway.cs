/*
 * Oscillates the local position by maxDistance times the sine of an accumulated timer. Each frame
 * it removes last frame's offset before adding the new one, so movement made by other code is
 * kept.
 */
using UnityEngine;
using System;
using System.Collections;

public class PositionSway : MonoBehaviour {

	public enum Direction
	{
		Default,
		Reversed,
		Random
	}

	public Direction startDirection;

	private float timer;
	public float speed = 1;
	public Vector3 maxDistance = Vector3.zero;
	public bool unscaledTime;
	
	private Vector3 previousDistance = Vector3.zero;
	
	private int direction = 1;
	
	void Awake()
	{
		direction = 1;
		// The start direction is applied only after the first frame ends, so the first Update runs
		// forward.
		StartCoroutine (LateInitialize_Co());
	}

	private IEnumerator LateInitialize_Co()
	{
		yield return new WaitForEndOfFrame();
		
		switch (startDirection) {
		case Direction.Reversed: direction = -1; break;
		case Direction.Random: if (UnityEngine.Random.value < 0.5f) { direction = -1; } break;
		}
	}
	
	void Update ()
	{
		Vector3 target = transform.localPosition;
		// Example: speed 1, maxDistance (0,2,0) and timer π/2 give an offset of (0,2,0), which the
		// next frame subtracts first.
		target -= previousDistance;
		
		Vector3 current = maxDistance * Mathf.Sin( timer * speed );
		
		target += current;
		transform.localPosition = target;

		previousDistance = current;

		// A direction of -1 runs the timer backwards, mirroring the sine wave.
		timer += (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * direction;
	}
}
