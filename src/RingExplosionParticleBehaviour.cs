/*
 * A particle behaviour that adds a RingMesh to the particle. The outer radius grows from the start
 * to the end radius on a steep ease-out curve, and the inner radius follows after a delay, so the
 * ring thins and closes when the particle's life ends. Progress is 1 - LifePercentage.
 */
using UnityEngine;

public class RingExplosionParticleBehaviour : SimpleParticleBehaviour
{
	private float _startRadius;
	private float _endRadius;
	private float _radiusDifference;
	private float _innerDelayInPercentage;

	private Material _material;
	private Color _color;

	private RingMesh ringMesh;

	public RingExplosionParticleBehaviour(float startRadius, float endRadius, float innerDelayInPercentage, Color color, Material material)
	{
		_startRadius = startRadius;
		_endRadius = endRadius;
		_radiusDifference = _endRadius - _startRadius;
		// The fraction of progress that passes before the inner edge starts growing.
		_innerDelayInPercentage = Mathf.Clamp01(innerDelayInPercentage);

		_color = color;
		_material = material;
	}

	public override void Start()
	{
		base.Start();

		ringMesh = particle.gameObject.AddComponent<RingMesh>();
		ringMesh.innerRadius = 0f;
		ringMesh.outerRadius = _startRadius;
		ringMesh.color = _color;
		ringMesh.material = _material;
		ringMesh.Refresh();
	}
	
	public override void Update()
	{
		base.Update();

		// Four nested ease-outs make the outer edge rise very fast early and flatten toward the
		// end radius.
		float normalized = EaseOut(1f - particle.LifePercentage, 0, 1, 1);
		normalized = EaseOut(normalized, 0, 1, 1);
		normalized = EaseOut(normalized, 0, 1, 1);
		normalized = EaseOut(normalized, 0, 1, 1);

		ringMesh.outerRadius = _startRadius + normalized * _radiusDifference;
		
		// Remaps progress after the delay onto 0..1. Example: delay 0.25 at progress 0.5 gives
		// (0.5 - 0.25) / 0.75 ≈ 0.33.
		float normalizedInner = (Mathf.Clamp((1f - particle.LifePercentage), _innerDelayInPercentage, 1f) - _innerDelayInPercentage) / (1f - _innerDelayInPercentage);
		float normalized2 = EaseOut(normalizedInner, 0, 1, 1);
		normalized2 = EaseOut(normalized2, 0, 1, 1);

		// The inner edge targets _endRadius, which the outer edge also reaches at full progress,
		// so the ring's width falls to zero.
		ringMesh.innerRadius = normalized2 * _endRadius;
	}

	/// <summary>
	/// With b 0, c 1 and d 1 this is sin(t·π/2), mapping 0 to 0 and 1 to 1 with a slowing finish.
	/// </summary>
	private float EaseOut (float t, float b, float c, float d) 
	{
		return c * Mathf.Sin(t / d * (Mathf.PI / 2)) + b;
	}
}
