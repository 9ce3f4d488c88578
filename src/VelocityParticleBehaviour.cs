/*
 * Moves the particle in the XY plane by its velocity each frame after adding gravity, then
 * multiplies each velocity component by exp(damping × dt). A negative damping slows it and a
 * positive one speeds it up, and components at or below 0.01 are left unchanged.
 */
using UnityEngine;

public class VelocityParticleBehaviour : SimpleParticleBehaviour
{
	public Vector2 velocity;
	public Vector2 damping;
	public Vector2 gravity;

	public VelocityParticleBehaviour(Vector2 velocity, Vector2 damping, Vector2 gravity)
	{
		this.velocity = velocity;
		this.damping = damping;
		this.gravity = gravity;
	}

	public override void Update()
	{
		base.Update();

		// Gravity is added before the move, so this frame's step already includes it.
		velocity += gravity * Time.deltaTime;
		
		Vector3 position = particle.transform.position;
		position += new Vector3(velocity.x * Time.deltaTime, velocity.y * Time.deltaTime, 0);
		particle.transform.position = position;
		
		if (Mathf.Abs(velocity.x) > 0.01f)
		{
			velocity.x *= Mathf.Exp(damping.x * Time.deltaTime);
		}
		
		if (Mathf.Abs(velocity.y) > 0.01f)
		{
			velocity.y *= Mathf.Exp(damping.y * Time.deltaTime);
		}
	}
}
