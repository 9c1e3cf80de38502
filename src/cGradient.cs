/*
 * Tints a UI graphic with a vertical blend from m_From at its highest vertex to m_To at its
 * lowest, multiplying each vertex's own colour. The property setters, SetGradient and Reflesh all
 * call Refresh, which rebuilds the mesh so that ModifyMesh runs again with the new colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIのグラデーション(頂点色にFrom→Toを掛ける)
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class cGradient : BaseMeshEffect
{
	/// <summary>
	/// グラデーションの向き
	/// </summary>
	public enum eDirectionType
	{
		TopToBottom,
	}

	[SerializeField] Color m_From = Color.white;
	[SerializeField] Color m_To = Color.white;
	[SerializeField] eDirectionType m_Direction = eDirectionType.TopToBottom;

	public Color From { get { return m_From; } set { m_From = value; Refresh(); } }
	public Color To { get { return m_To; } set { m_To = value; Refresh(); } }
	public eDirectionType Direction { get { return m_Direction; } set { m_Direction = value; Refresh(); } }

	public void SetGradient( Color from, Color to )
	{
		m_From	= from;
		m_To	= to;
		Refresh();
	}

	/// <summary>
	/// 再描画
	/// </summary>
	public void Reflesh()
	{
		Refresh();
	}

	public override void ModifyMesh( VertexHelper vh )
	{
		if( !IsActive() ) { return; }

		var verts = new List<UIVertex>();
		vh.GetUIVertexStream( verts );
		if( verts.Count == 0 ) { return; }

		// TopToBottom: 上端From → 下端To
		float top = verts[ 0 ].position.y, bottom = top;
		foreach( var v in verts )
		{
			top		= Mathf.Max( top, v.position.y );
			bottom	= Mathf.Min( bottom, v.position.y );
		}
		float height = top - bottom;

		for( int i = 0; i < verts.Count; ++i )
		{
			UIVertex v = verts[ i ];
			// t is the vertex's distance below the top divided by the full height, so the top
			// vertex gets From and the bottom vertex gets To; in a mesh spanning y 0 to 10, a
			// vertex at y 5 gets t 0.5. A flat mesh gets t 0, so every vertex gets From.
			float t = ( height > 0f ) ? ( top - v.position.y ) / height : 0f;
			v.color = (Color)v.color * Color.Lerp( m_From, m_To, t );
			verts[ i ] = v;
		}
		vh.AddUIVertexTriangleStream( verts );
	}
}
