/*
 * Builds a flat four-vertex mesh in the XY plane at start and reshapes it every frame from
 * m_Level, so level changes made at runtime show at once. Start creates the mesh and gives it to
 * the MeshFilter; Update reads that same mesh back through sharedMesh and rewrites only the vertex
 * positions.
 */
using UnityEngine;

public class cMeshCreater : MonoBehaviour
{
	public float m_RaderScaleLength;
	public float[] m_Level;
	public Color m_Color;


	// Use this for initialization
	void Start ()
	{
		MeshFilter _MeshFilter = GetComponent<MeshFilter> ();
		MeshRenderer _MeshRenderer = GetComponent<MeshRenderer> ();

		// Reading material gives this renderer its own material copy, so the colour does not reach
		// other objects that share the asset.
		_MeshRenderer.material.color = m_Color;


		Mesh            _mesh = new Mesh();
		// The square root of 3 puts each vertex on a 60 degree line from the x axis: with
		// m_RaderScaleLength 1 and m_Level[0] 0.5, vertex 0 lands at (0.5, 0.866), one unit from
		// the origin. m_Level needs at least two entries.
		float	height = m_RaderScaleLength * Mathf.Sqrt(3);
		
		_mesh.vertices = new Vector3[]
		{
			new Vector3( m_RaderScaleLength * m_Level[0], height * m_Level[0], 0 ),
			new Vector3(  0.0f,				0.0f,		0 ),
			new Vector3( -m_RaderScaleLength * m_Level[1], height * m_Level[1], 0 ),
			new Vector3( -m_RaderScaleLength * m_Level[1], height * m_Level[1], 0 )
		};
		
		// UVの設定
		_mesh.uv = new Vector2[]
		{
			new Vector2( 0, 0 ),
			new Vector2( 1, 0 ),
			new Vector2( 1, 1 ),
			new Vector2( 0, 1 ),
		};
		
		// インデックスの設定
		_mesh.triangles = new int[]
		{
			0,1,2,
			0,2,3
		};
		
		// 頂点カラーを設定
		_mesh.colors = new Color[]
		{
			m_Color,
			m_Color,
			m_Color,
			m_Color
		};
		
		// Meshに対する法線
		_mesh.RecalculateNormals();
		
		// Meshを囲うバウンドボリュームの計算
		_mesh.RecalculateBounds();
		
		// MeshFilterに代入
		_MeshFilter.sharedMesh = _mesh;
		_MeshFilter.sharedMesh.name = "myMesh";
	}
	
	// Update is called once per frame
	void Update ()
	{
		MeshFilter _MeshFilter = GetComponent<MeshFilter>();
		
		// This relies on Start having already assigned the mesh to sharedMesh.
		Mesh _mesh = _MeshFilter.sharedMesh;

		float	height = m_RaderScaleLength * Mathf.Sqrt(3);
		
		_mesh.vertices = new Vector3[]
		{
			new Vector3( m_RaderScaleLength * m_Level[0], height * m_Level[0], 0 ),
			new Vector3(  0.0f,				0.0f,		0 ),
			new Vector3( -m_RaderScaleLength * m_Level[1], height * m_Level[1], 0 ),
			new Vector3( -m_RaderScaleLength * m_Level[1], height * m_Level[1], 0 )
		};
		
		// Meshに対する法線
		_mesh.RecalculateNormals();
		
		// Meshを囲うバウンドボリュームの計算
		_mesh.RecalculateBounds();
	}
}

//--EOF--
