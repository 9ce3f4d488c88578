using UnityEngine;

/// <summary>
/// Draws a flat ring (annulus) of `segments` slices, each slice having an inner and an outer
/// vertex.
/// </summary>
public class RingMesh : MonoBehaviour
{
	public int segments = 32;
	public float outerRadius = 3f;
	public float innerRadius = 2f;
	public Color color = Color.white;
	public Material material;

	private MeshRenderer _meshRenderer;
	private MeshFilter _meshFilter;
	private Mesh _mesh;
	private Material _material;

	private int _segments;
	private float _outerRadius;
	private float _innerRadius;

	private int _vertexCount;
	private int _indexCount;

	private Vector3[] _vertices;
	private int[] _indices;
	private Color[] _colors;
	private Vector2[] _uv;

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

		// Set up the references to the materials
		_material = material;
		_meshRenderer.sharedMaterial = _material;

		// Set the initial segment values.
		_segments = segments;
		_outerRadius = outerRadius;
		_innerRadius = innerRadius;

		// Refresh the mesh.
		Refresh();
	}

	void LateUpdate()
	{
		if (_material != material)
		{
			_material = material;
			_meshRenderer.sharedMaterial = _material;
		}

		// Refresh the mesh only when one of these values has changed. This saves us from building 
		// the mesh on every frame.
		if (_segments != segments || _outerRadius != outerRadius || _innerRadius != innerRadius || _colors == null || _colors[0] != color)
		{	
			Refresh();
		}
	}

	/// <summary>
	/// Vertex 2k is the inner point and 2k+1 the outer point of slice k; every slice adds two
	/// triangles, so there are segments*6 indices.
	/// </summary>
	public void Refresh()
	{
		// Cache the current properties.
		_segments = segments;
		_outerRadius = outerRadius;
		_innerRadius = innerRadius;

		// Check if the number of segments has changed.
		if (_vertexCount != _segments * 2)
		{
			RefreshArrays();
		}

		int i = 0;
		int j = 0;
		for (int currentSegment = 0; currentSegment < _segments; currentSegment++)
		{
			// The angle runs from 0 up to just below 2π. With 32 segments, each step is 2π/32,
			// about 0.196 rad.
			float rad = (float)currentSegment / _segments * Mathf.PI * 2;
			float y = Mathf.Sin(rad);
			float x = Mathf.Cos(rad);

			i = currentSegment * 2;


			// Inner vertex
			_vertices[i].x = x * _innerRadius;
			_vertices[i].y = y * _innerRadius;

			// Outer vertex
			_vertices[i + 1].x = x * _outerRadius;
			_vertices[i + 1].y = y * _outerRadius;

			// Colors
			_colors[i] = color;
			_colors[i + 1] = color;

			// V is 0 on the inner edge and 1 on the outer edge, so a texture can run radially
			// across the ring.
			_uv[i].x = 0;
			_uv[i].y = 0;

			_uv[i + 1].x = 0;
			_uv[i + 1].y = 1;

			// Add the two triangles that cover this segment.
			if (currentSegment > 0)
			{
				j = currentSegment * 6;

				_indices[j - 6] = i - 2;
				_indices[j - 5] = i + 1;
				_indices[j - 4] = i - 1;

				_indices[j - 3] = i - 2;
				_indices[j - 2] = i + 0;
				_indices[j - 1] = i + 1;
			}
		}

		// Connect last vertices with the first ones.

		i = _segments * 2;
		j = _segments * 6;

		_indices[j - 6] = i - 2;
		_indices[j - 5] = 1;
		_indices[j - 4] = i - 1;
		
		_indices[j - 3] = i - 2;
		_indices[j - 2] = 0;
		_indices[j - 1] = 1;

		_mesh.Clear();
		_mesh.vertices = _vertices;
		_mesh.triangles = _indices;
		_mesh.colors = _colors;
		_mesh.uv = _uv;
		_mesh.RecalculateBounds();
	}

	private void RefreshArrays()
	{
		_vertexCount = _segments * 2;
		_indexCount = _segments * 6;

		_vertices = new Vector3[_vertexCount];
		_indices = new int[_indexCount];
		_colors = new Color[_vertexCount];
		_uv = new Vector2[_vertexCount];
	}
}
