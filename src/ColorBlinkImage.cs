/*
 * Swaps an image between NormalColor and BlinkColor every BlinkSpeed seconds of unscaled time, so
 * timeScale does not affect it.
 */
using UnityEngine;

public class ColorBlinkImage : MonoBehaviour
{
	public Color NormalColor;
	public Color BlinkColor;
	public UnityEngine.UI.Image Image;

	public float BlinkSpeed = 0.5f;

	float _timer;
	int _state = 1;

	void Start()
	{
		if (Image != null)
		{
			Image.color = NormalColor;
		}
	}

	void Update()
	{
		_timer += Time.unscaledDeltaTime;
		if (_timer >= BlinkSpeed)
		{
			_timer = 0;
			// _state flips between 1 and -1. Starting at 1, the first toggle shows BlinkColor.
			_state *= -1;
			if (Image != null)
			{
				Image.color = _state > 0 ? NormalColor : BlinkColor;
			}
		}
	}

	void OnDestroy()
	{
		if (Image != null)
		{
			Image.color = NormalColor;
		}
	}
}
