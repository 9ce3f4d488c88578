using UnityEngine;

/// <summary>
/// The row of spikes at the ceiling (above the centre) or the floor (below it). It kills the live
/// player whose circle reaches its inner edge. GameHandler tweens the walls in and out, so the side
/// and the edge are read from the position on every frame.
/// </summary>
public class SpikeWall : MonoBehaviour
{
	private RectangleMesh _rectangleMesh;

	/// <summary>
	/// True for the ceiling row, false for the floor row.
	/// </summary>
	private bool IsTop
	{
		get { return transform.position.y > 0; }
	}

	/// <summary>
	/// The edge facing the room: the bottom of the ceiling row or the top of the floor row. For a
	/// height of 1 at y = 4.5 that is 4.
	/// </summary>
	private float InnerEdge
	{
		get
		{
			float halfHeight = _rectangleMesh.height * 0.5f * transform.localScale.y;
			return IsTop ? transform.position.y - halfHeight : transform.position.y + halfHeight;
		}
	}

	void Awake()
	{
		_rectangleMesh = GetComponent<RectangleMesh>();
	}

	void Update()
	{
		Player player = Player.FindAlive();
		if (player == null)
		{
			return;
		}

		float playerY = player.transform.position.y;
		float innerEdge = InnerEdge;
		bool touching = IsTop ? playerY + player.radius >= innerEdge : playerY - player.radius <= innerEdge;
		if (touching)
		{
			player.Kill();
		}
	}
}
