/*
 * Scales the particle uniformly, linearly from the start scale to the end scale over its life,
 * using 1 - LifePercentage as progress.
 */
using UnityEngine;

public class ScaleParticleBehaviour : SimpleParticleBehaviour
{
	private float _startScale;
	private float _endScale;
	
	public ScaleParticleBehaviour(float startScale, float endScale)
	{
		_startScale = startScale;
		_endScale = endScale;
	}
	
	public override void Start()
	{
		base.Start();
		particle.transform.localScale = Vector3.one * _startScale;
	}

	public override void Update()
	{
		base.Update();
		particle.transform.localScale = Vector3.one * Mathf.Lerp(_startScale, _endScale, 1f - particle.LifePercentage); 
	}
}
