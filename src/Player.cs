using UnityEngine;

/// <summary>
/// The character the player controls. GameHandler adds it to a character instance: it falls while
/// gravity is on, jumps on a tap, collects the coins it touches and dies with a burst of particles.
/// </summary>
public class Player : MonoBehaviour
{
	private const float GRAVITY = -20f;
	private const float JUMP_SPEED = 7f;
	private const int DEATH_PARTICLE_COUNT = 12;
	private const float DEATH_SHAKE_STRENGTH = 0.25f;
	private const float DEATH_SHAKE_DURATION = 0.4f;

	public event System.Action<Player> Jumped;
	public event System.Action<Player> Killed;
	public event System.Action PointScored;

	public Vector2 velocity = Vector2.zero;
	public bool alive = true;
	public bool allowJump = true;

	/// <summary>
	/// Touch tests against points, spikes, walls and coins use this plain circle.
	/// </summary>
	public float radius = 0.5f;

	private bool _gravityEnabled = true;
	private CircleMesh _circleMesh;

	/// <summary>
	/// The player in the scene while it is alive, else null.
	/// </summary>
	public static Player FindAlive()
	{
		GameObject playerObject = GameObject.FindWithTag("Player");
		Player player = playerObject != null ? playerObject.GetComponent<Player>() : null;
		return player != null && player.alive ? player : null;
	}

	void Awake()
	{
		_circleMesh = GetComponent<CircleMesh>();
	}

	void Update()
	{
		// Read on every frame, even while the tutorial holds timeScale at 0 and waits for a tap.
		if (alive && allowJump && Input.GetMouseButtonDown(0))
		{
			Jump();
		}

		if (_gravityEnabled)
		{
			velocity.y += GRAVITY * Time.deltaTime;
			transform.position += new Vector3(velocity.x, velocity.y, 0) * Time.deltaTime;
		}

		if (alive)
		{
			CollectTouchedCoins();
		}
	}

	public void Jump()
	{
		velocity.y = JUMP_SPEED;
		OnJumped();
	}

	public void DisableGravity()
	{
		_gravityEnabled = false;
		velocity = Vector2.zero;
	}

	public void EnableGravity()
	{
		_gravityEnabled = true;
	}

	/// <summary>
	/// Listeners run before the effect and the Destroy, while the player still exists.
	/// </summary>
	public void Kill()
	{
		alive = false;
		allowJump = false;
		_gravityEnabled = false;

		OnKilled();
		PlayDeathEffect();

		Destroy(gameObject);
	}

	/// <summary>
	/// Called by the Point the player has just touched.
	/// </summary>
	public void OnPointScored()
	{
		if (PointScored != null)
		{
			PointScored();
		}
	}

	private void CollectTouchedCoins()
	{
		GameObject[] coinObjects = GameObject.FindGameObjectsWithTag("Coin");
		foreach (GameObject coinObject in coinObjects)
		{
			// The coin grows in from a tiny scale, so its radius follows its current scale.
			float coinRadius = coinObject.GetComponent<CircleMesh>().radius * coinObject.transform.localScale.x;

			if (Vector2.Distance(transform.position, coinObject.transform.position) <= radius + coinRadius)
			{
				coinObject.GetComponent<Coin>().Collect();
			}
		}
	}

	/// <summary>
	/// Pieces in the character's colour fly out, slow down, fall and shrink away, and the camera
	/// shakes.
	/// </summary>
	private void PlayDeathEffect()
	{
		Color color = _circleMesh != null ? _circleMesh.color : Color.white;
		Vector3 position = transform.position;

		for (int i = 0; i < DEATH_PARTICLE_COUNT; i++)
		{
			// Evenly spread directions with a little jitter, so the burst reads as round.
			float angle = ((float)i / DEATH_PARTICLE_COUNT + Random.Range(-0.03f, 0.03f)) * Mathf.PI * 2f;
			float speed = Random.Range(3f, 7f);
			Vector2 particleVelocity = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;

			SimpleParticle particle = SimpleParticle.Create(position, Random.Range(0.5f, 0.9f));
			particle.AddBehaviour(new VelocityParticleBehaviour(particleVelocity, new Vector2(-3f, -3f), new Vector2(0, -10f)));
			particle.AddBehaviour(new ScaleParticleBehaviour(Random.Range(0.25f, 0.45f), 0f));
			particle.AddBehaviour(new SpriteParticleBehaviour(null, color));
		}

		Camera mainCamera = Camera.main;
		if (mainCamera != null)
		{
			ShakeObject.Create(mainCamera.gameObject, DEATH_SHAKE_STRENGTH, DEATH_SHAKE_DURATION);
		}
	}

	#region Events

	void OnJumped()
	{
		if (Jumped != null)
		{
			Jumped(this);
		}
	}

	void OnKilled()
	{
		if (Killed != null)
		{
			Killed(this);
		}
	}

	#endregion
}
