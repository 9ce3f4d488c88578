using UnityEngine;

/// <summary>
/// Two side walls (the first two children, left then right) that close in on the player at x = 0
/// while unlocked, and kill the player once the gap between them is narrower than the player. Each
/// score change pushes them back out, never past where they started. Locked, they stay still.
/// </summary>
public class Crusher : MonoBehaviour
{
	/// <summary>
	/// Units per second for each wall, on scaled time.
	/// </summary>
	private const float CLOSING_SPEED = 0.25f;
	/// <summary>
	/// Units each wall moves back out per score change.
	/// </summary>
	private const float PUSH_BACK_DISTANCE = 0.6f;

	public bool locked = false;
	/// <summary>
	/// Set by the scene; its ScoreChanged event pushes the walls back.
	/// </summary>
	public GameHandler gameHandler = null;

	private Transform _leftWall;
	private Transform _rightWall;
	private RectangleMesh _leftWallMesh;
	private RectangleMesh _rightWallMesh;
	private float _leftWallStartX;
	private float _rightWallStartX;

	/// <summary>
	/// The distance between the walls' inner edges. With walls 1 wide at x = ±3.3 that is 5.6.
	/// </summary>
	private float Gap
	{
		get
		{
			float leftInnerEdge = _leftWall.position.x + HalfWidth(_leftWall, _leftWallMesh);
			float rightInnerEdge = _rightWall.position.x - HalfWidth(_rightWall, _rightWallMesh);
			return rightInnerEdge - leftInnerEdge;
		}
	}

	void Awake()
	{
		_leftWall = transform.GetChild(0);
		_rightWall = transform.GetChild(1);
		_leftWallMesh = _leftWall.GetComponent<RectangleMesh>();
		_rightWallMesh = _rightWall.GetComponent<RectangleMesh>();

		_leftWallStartX = _leftWall.localPosition.x;
		_rightWallStartX = _rightWall.localPosition.x;
	}

	void Start()
	{
		gameHandler.ScoreChanged += GameHandlerScoreChanged;
	}

	void Update()
	{
		if (!locked)
		{
			// Each wall stops once its inner edge reaches the centre.
			float step = CLOSING_SPEED * Time.deltaTime;
			SetWallX(_leftWall, Mathf.Min(_leftWall.localPosition.x + step, -HalfWidth(_leftWall, _leftWallMesh)));
			SetWallX(_rightWall, Mathf.Max(_rightWall.localPosition.x - step, HalfWidth(_rightWall, _rightWallMesh)));
		}

		Player player = Player.FindAlive();
		if (player == null)
		{
			return;
		}

		if (Gap < player.radius * 2f)
		{
			player.Kill();
		}
	}

	private float HalfWidth(Transform wall, RectangleMesh wallMesh)
	{
		return wallMesh.width * 0.5f * wall.localScale.x;
	}

	private void SetWallX(Transform wall, float x)
	{
		Vector3 localPosition = wall.localPosition;
		localPosition.x = x;
		wall.localPosition = localPosition;
	}

	private void GameHandlerScoreChanged(int score)
	{
		if (locked)
		{
			return;
		}

		SetWallX(_leftWall, Mathf.Max(_leftWall.localPosition.x - PUSH_BACK_DISTANCE, _leftWallStartX));
		SetWallX(_rightWall, Mathf.Min(_rightWall.localPosition.x + PUSH_BACK_DISTANCE, _rightWallStartX));
	}

	void OnDestroy()
	{
		if (gameHandler != null)
		{
			gameHandler.ScoreChanged -= GameHandlerScoreChanged;
		}
	}
}
