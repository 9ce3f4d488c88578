/*
 * Builds a flat disc in the XY plane as a triangle fan: vertex 0 is the centre and vertices
 * 1..segments lie on the rim. Awake creates the renderer, filter and mesh and calls Refresh.
 * LateUpdate swaps the shared material when it changes, and calls Refresh again whenever segments,
 * radius or color differ from the values last applied.
 */
using UnityEngine;

public class CircleMesh : MonoBehaviour
{
	public int segments = 12;
	public float radius = 1f;
	public Color color = Color.white;
	public Material material;
	
	MeshRenderer _meshRenderer;
	MeshFilter _meshFilter;
	Mesh _mesh;

	int _vertexCount;
	int _indexCount;
	
	Vector3[] _vertices;
	int[] _indices;
	Color[] _colors;
	Vector2[] _uv;
	
	Material _material;

	int _segments;
	float _radius;

	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public void Refresh()
	{
		_segments = segments;
		_radius = radius;
		
		if (_vertexCount != _segments + 1)
		{
			RefreshArrays();
		}
		
		_vertices[0].x = _vertices[0].y = 0;
		_colors[0] = color;
		int i = 0;
		
		for (int v = 1; v <= _segments; ++v)
		{
			// Angle of rim vertex v; with 12 segments and radius 1, v = 3 gives a = π/2 and the
			// vertex (0, 1), and v = 12 lands on (1, 0).
			float a = (float)v / _segments * Mathf.PI * 2f;
			float cos = Mathf.Cos(a);
			float sin = Mathf.Sin(a);
			_vertices[v].x = cos * _radius;
			_vertices[v].y = sin * _radius;
			_colors[v] = color;
			_uv[v].x = 0;
			_uv[v].y = 1;

			// The loop adds segments - 1 triangles, each joining a rim vertex, the previous one
			// and the centre; the triangle after it closes the fan between the last and first rim
			// vertex.
			if (v > 1)
			{
				_indices[i] = v;
				_indices[i + 1] = v - 1;
				_indices[i + 2] = 0;
				i += 3;
			}
		}
		
		_indices[i] = _segments;
		_indices[i + 1] = 1;
		_indices[i + 2] = 0;
		
		// Cleared first so triangles from a larger fan never point past a shorter vertex array.
		_mesh.Clear();
		_mesh.vertices = _vertices;
		_mesh.triangles = _indices;
		_mesh.colors = _colors;
		_mesh.uv = _uv;
		_mesh.RecalculateBounds();
    }
    
    void Awake()
    {
        _meshRenderer = gameObject.GetComponent<MeshRenderer>();
        if (_meshRenderer == null)
        {
            _meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        
        _meshFilter = gameObject.GetComponent<MeshFilter>();
        if (_meshFilter == null)
        {
            _meshFilter = gameObject.AddComponent<MeshFilter>();
        }
        
        _meshFilter.mesh = _mesh = new Mesh();
        
		_material = material;
		_meshRenderer.sharedMaterial = _material;
		
		_segments = segments;
		_radius = radius;
		
        Refresh();
    }

	void LateUpdate()
	{
		if (_material != material)
		{
			_material = material;
			_meshRenderer.sharedMaterial = _material;
		}
		
		if (_segments != segments || _radius != radius || _colors == null || _colors[0] != color)
			Refresh();
	}

	void RefreshArrays()
	{
		_vertexCount = _segments + 1;
		_indexCount = _segments * 3;
		_vertices = new Vector3[_vertexCount];
		_indices = new int[_indexCount];
		_colors = new Color[_vertexCount];
		_uv = new Vector2[_vertexCount];
	}
}
