using UnityEngine;

/// <summary>
/// Draws a single coloured quad centred on the object's origin, rebuilt only when size or colour
/// changes.
/// </summary>
public class RectangleMesh : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
	public Color color = Color.white;
	public Material material;
	
	private MeshRenderer _meshRenderer;
	private MeshFilter _meshFilter;
	private Mesh _mesh;

	private float _width;
	private float _height;
	private Material _previousFrameMaterial;

	private Vector3[] _vertices;
	private int[] _indices;
	private Color[] _colors;

	public void Refresh()
	{
		_width = width;
		_height = height;

		float halfWidth = _width * 0.5f;
		float halfHeight = _height * 0.5f;

		// Corners go bottom-left, top-left, top-right, bottom-right, so the triangles 0-1-2 and
		// 2-3-0 wind clockwise seen from -Z. For width 2 and height 1 the corners are (±1, ±0.5).
		_vertices[0].x = -halfWidth;
		_vertices[0].y = -halfHeight;
		_vertices[1].x = -halfWidth;
		_vertices[1].y = halfHeight;
		_vertices[2].x = halfWidth;
		_vertices[2].y = halfHeight;
		_vertices[3].x = halfWidth;
		_vertices[3].y = -halfHeight;

		// Build the triangles that cover the quad.
		_indices[0] = 0;
		_indices[1] = 1;
		_indices[2] = 2;
		_indices[3] = 2;
		_indices[4] = 3;
		_indices[5] = 0;

		// Build the vertex colors
		for (int i = 0; i < 4; i++)
		{
			_colors[i] = color;
		}

		// Set the mesh vertices and triangles.
		_mesh.Clear();
		_mesh.vertices = _vertices;
		_mesh.triangles = _indices;
		_mesh.colors = _colors;
		_mesh.RecalculateBounds();
		_mesh.RecalculateNormals();
	}

	void Awake()
	{
		// Set up the mesh renderer
		_meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (_meshRenderer == null)
		{
			_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		// Set up the mesh filter and create a new mesh.
		_meshFilter = gameObject.GetComponent<MeshFilter>();
		if (_meshFilter == null)
		{
			_meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		_meshFilter.mesh = _mesh = new Mesh();

		// Initialize the data structures used to build the mesh.
		_vertices = new Vector3[4];
		_indices = new int[6];
		_colors = new Color[4];

		// Set the initial width and height and assign references to the materials.
		// Then refresh the mesh.
		_width = width;
		_height = height;
		
		_previousFrameMaterial = material;
		_meshRenderer.sharedMaterial = material;

		Refresh();
	}

	void LateUpdate()
	{
		// Reassign only on change so the renderer's material is not written every frame.
		if (_previousFrameMaterial != material)
		{
			_previousFrameMaterial = material;
			_meshRenderer.sharedMaterial = material;
		}

		// Refresh the mesh only when one of these values has changed. This saves us from building 
		// the mesh on every frame.
		if (_width != width || _height != height || _colors[0] != color)
		{	
			Refresh();
		}
	}
}
