/*
 * Draws one flat-coloured triangle whose three corners are set in local coordinates; moving a
 * corner marks the vertices dirty so that OnPopulateMesh rebuilds the mesh using the graphic's
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 頂点を動かせる三角形のUI(能力グラフの一片). v0 はグラフの中心、v1・v2 は隣り合う二軸の値の位置.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/DynamicTriangle")]
public class cDynamicTriangle : MaskableGraphic
{
	/// <summary> 頂点 </summary>
	public enum eVertexType
	{
		v0,
		v1,
		v2,
	}

	[SerializeField]
	private Vector3[] m_Vertex = new Vector3[3];	// eVertexType順の頂点(ローカル座標)

	public Vector3 GetVertexPosition(eVertexType type)
	{
		return m_Vertex[(int)type];
	}

	public void SetVertexPosition(eVertexType type, Vector3 position)
	{
		m_Vertex[(int)type] = position;
		// Without this the new position would not show until something else rebuilt the mesh.
		SetVerticesDirty();
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
		Color32 vertex_color = color;
		for (int i = 0; i < m_Vertex.Length; i++)
		{
			UIVertex vert = UIVertex.simpleVert;
			vert.position = m_Vertex[i];
			vert.color = vertex_color;
			vh.AddVert(vert);
		}
		vh.AddTriangle(0, 1, 2);
	}
}
