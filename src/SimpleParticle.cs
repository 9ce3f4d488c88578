/*
 * A lightweight timed particle. Create makes a GameObject with a lifetime; each attached behaviour
 * runs Start when added and Update every frame. LateUpdate counts life down, and once it reaches
 * zero Kill calls End on each behaviour and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleParticle : MonoBehaviour 
{
	[HideInInspector]
	public bool alive;
	[HideInInspector]
	public float life;
	[HideInInspector]
	public float maxLife;

	private List<SimpleParticleBehaviour> _behaviours = new List<SimpleParticleBehaviour>();

	public static SimpleParticle Create(Vector3 position, float lifeInSeconds)
	{
		SimpleParticle particle = new GameObject("SimpleParticle").AddComponent<SimpleParticle>();
		particle.transform.position = position;

		particle.alive = true;
		particle.life = particle.maxLife = lifeInSeconds;

		return particle;
	}

	/// <summary>
	/// Starts at 1 on creation and falls to 0 as life runs out.
	/// </summary>
	public float LifePercentage
	{
		get
		{
			return Mathf.Clamp01(life / maxLife);
		}
	}

	public void AddBehaviour(SimpleParticleBehaviour behaviour)
	{
		_behaviours.Add(behaviour);
		// Assigned before Start so the behaviour can reach its particle there.
		behaviour.particle = this;
		behaviour.Start();
	}

	public void RemoveBehaviour(SimpleParticleBehaviour behaviour)
	{
		_behaviours.Remove(behaviour);
	}

	protected virtual void Update()
	{
		// The count is read on every pass, so behaviours removed during this loop don't run the
		// index past the list's end.
		for (int i = 0; i < _behaviours.Count; i++)
		{
			_behaviours[i].Update();
		}
	}

	protected virtual void LateUpdate()
	{
		if (!alive) return;
		// Checked before the countdown, so Kill runs on the frame after life hits zero.
		if (life <= 0)
		{
			Kill();
		}
		life = Mathf.Clamp(life - Time.deltaTime, 0f, maxLife);
	}

	protected virtual void Kill()
	{
		if (!alive) return;
		alive = false;
		life = 0f;

		for (int i = 0; i < _behaviours.Count; i++)
		{
			_behaviours[i].End();
		}

		Destroy(gameObject);
	}
}
