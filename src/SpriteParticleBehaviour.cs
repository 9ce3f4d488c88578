/*
 * A particle behaviour that shows a tinted sprite on the particle, reusing its SpriteRenderer if
 * it has one.
 */
using UnityEngine;

public class SpriteParticleBehaviour : SimpleParticleBehaviour
{
	private SpriteRenderer _spriteRenderer;
	private Sprite _sprite;
	private Color _color;

	public SpriteParticleBehaviour(Sprite sprite, Color color)
	{
		_sprite = sprite;
		_color = color;
	}

	public override void Start()
	{
		base.Start();

		_spriteRenderer = particle.GetComponent<SpriteRenderer>();
		if (_spriteRenderer == null)
		{
			_spriteRenderer = particle.gameObject.AddComponent<SpriteRenderer>();
		}

		_spriteRenderer.sprite = _sprite;
		_spriteRenderer.color = _color;
	}
}
