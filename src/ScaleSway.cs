/*
 * Pulses localScale by maxDistance times the sine of an accumulated timer, removing last frame's
 * offset before adding the new one, with the start direction applied after the first frame ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScaleSway : MonoBehaviour {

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
		Vector3 target = transform.localScale;
		target -= previousDistance;
		
		// Example: base scale 1 and maxDistance (0.2,0.2,0.2) give scales between 0.8 and 1.2; a
		// maxDistance larger than the base scale flips the scale negative at the trough.
		Vector3 current = maxDistance * Mathf.Sin( timer * speed );

		target += current;
		transform.localScale = target;

		previousDistance = current;
		
		timer += Time.deltaTime * direction;
	}
}
