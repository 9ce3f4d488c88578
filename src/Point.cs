using UnityEngine;

/// <summary>
/// A ring the player scores by touching while it is Available. Scoring turns it Disabled first, so
/// GameHandler can switch the other point on before the player reports the point.
/// </summary>
public class Point : MonoBehaviour
{
	private const float DISABLED_ALPHA = 0.15f;

	public enum State
	{
		Disabled,
		Available
	}

	public event System.Action<Point> StateChanged;

	public Color Color = Color.white;
	public RingMesh ringMesh = null;

	private State _currentState = State.Disabled;

	public State CurrentState
	{
		get { return _currentState; }
		set
		{
			// Setting the same state again raises no change event.
			if (_currentState != value)
			{
				_currentState = value;
				UpdateRingColor();
				OnStateChanged();
			}
		}
	}

	void OnEnable()
	{
		UpdateRingColor();
	}

	void Update()
	{
		UpdateRingColor();

		if (_currentState == State.Available)
		{
			Player player = Player.FindAlive();
			if (player != null && IsTouching(player))
			{
				Score(player);
			}
		}
	}

	private bool IsTouching(Player player)
	{
		float ringRadius = ringMesh.outerRadius * transform.localScale.x;
		return Vector2.Distance(transform.position, player.transform.position) <= player.radius + ringRadius;
	}

	/// <summary>
	/// The order matters: the state change lets GameHandler enable the other point, then the player
	/// raises PointScored, which updates the score.
	/// </summary>
	private void Score(Player player)
	{
		CurrentState = State.Disabled;

		float startRadius = ringMesh.outerRadius * transform.localScale.x;
		SimpleParticle particle = SimpleParticle.Create(transform.position + new Vector3(0, 0, 1f), 0.6f);
		particle.AddBehaviour(new RingExplosionParticleBehaviour(startRadius, 1.6f, 0.2f, Color, ringMesh.material));

		player.OnPointScored();
	}

	/// <summary>
	/// Available shows the full colour; Disabled shows a faint ring.
	/// </summary>
	private void UpdateRingColor()
	{
		Color ringColor = Color;
		if (_currentState == State.Disabled)
		{
			ringColor.a = DISABLED_ALPHA;
		}
		ringMesh.color = ringColor;
	}

	#region Events

	void OnStateChanged()
	{
		if (StateChanged != null)
		{
			StateChanged(this);
		}
	}

	#endregion
}
