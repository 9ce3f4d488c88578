/*
 * Sways eulerAngles by maxDistance times the sine of an accumulated timer, subtracting last
 * frame's offset before adding the new one. The start direction is applied after the first frame
 * ends, and the timer uses scaled time.
 */
using UnityEngine;
using System;
using System.Collections;

public class RotationSway : MonoBehaviour {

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
	
	private Vector3 previousDistance = Vector3.zero;
	
	private int direction = 1;
	
	void Awake()
	{
		direction = 1;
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
		Vector3 target = transform.eulerAngles;
		target -= previousDistance;
		
		// Example: maxDistance (0,0,10) swings the z angle between -10 and +10 degrees around its
		// base.
		Vector3 current = maxDistance * Mathf.Sin( timer * speed );

		target += current;
		transform.eulerAngles = target;

		previousDistance = current;
		
		timer += Time.deltaTime * direction;
	}
}
