/*
 * Shakes a target on x and y for a set duration, with the strength fading linearly to zero. Each
 * frame undoes the previous offset first, so the target ends where it started when the component
 * destroys itself.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
	private GameObject _target;
	private float _strength;
	private float _time;
	private float _duration;

	private Vector3 _offset;

	public static void Create( GameObject target, float strength, float duration )
	{
		ShakeObject shake = target.AddComponent<ShakeObject>();

		shake._target = target;
		shake._strength = strength;
		shake._time = shake._duration = duration;
		shake._offset = Vector3.zero;
	}

	void Update()
	{
		_target.transform.position -= _offset;

		_time -= Time.deltaTime;
		if( _time <= 0.0f )
		{
			Destroy( this );
			return;
		}

		// Example: duration 1 with 0.25 left gives a force of 0.25; multiplying by timeScale stops
		// the shake while time is paused.
		float currentForce = Mathf.Clamp01(_time / _duration) * Time.timeScale;
		_offset.x = Random.Range( -_strength, _strength ) * currentForce;
		_offset.y = Random.Range( -_strength, _strength ) * currentForce;

		_target.transform.position += _offset;
	}
}
