/*
 * Base class for particle behaviours: particle is set by AddBehaviour before Start, Update runs
 * each frame, and End runs when the particle is killed.
 */
using UnityEngine;

public class SimpleParticleBehaviour 
{
	public SimpleParticle particle;

	public virtual void Start()
	{

	}

	public virtual void Update()
	{

	}

	public virtual void End()
	{

	}
}
