/*
 * Draws an outline around a UI graphic by repeating its mesh m_Quality times. Each copy is shifted
 * to a point on an ellipse whose radii are effectDistance and is tinted effectColor. The untouched
 * mesh is placed last, so it renders on top. ModifyMesh reads the vertex stream and hands it to
 * ModifyVertices, which calls ApplyShadowCustom once per copy; ModifyMesh then rebuilds the mesh
 * from the result. Quality is kept at 4 or more, and Reflesh asks the Graphic to rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

		/// <summary>
		/// Outline
		/// </summary>
		[AddComponentMenu("Scripts/Library/System/Outline")]
		[RequireComponent(typeof(Graphic))]
		public class cOutline : Outline
		{
				/// <summary>
				/// 品質デフォルト
				/// </summary>
				public const int DEFAULT_QUALITY = 8;

				/// <summary>
				/// 品質最小数
				/// </summary>
				static readonly int QUALITY_MIN = 4;

				/// <summary>
				/// デフォ薄さベクター
				/// </summary>
				public static readonly Vector2 DEFAULT_THICKNESS = new Vector2(2, 2);

				/// <summary>
				/// デフォカラー
				/// </summary>
				public static readonly Color DEFAULT_COLOR = Color.white;

				/// <summary>
				/// グラフィック情報
				/// </summary>
				private Graphic	m_Graphic = null;

				/// <summary>
				/// 品質
				/// </summary>
				[SerializeField]
				int	m_Quality = DEFAULT_QUALITY;

				/// <summary>
				/// 品質のセッター
				/// </summary>
				public int Quality{set{this.m_Quality = Mathf.Max( QUALITY_MIN, value );}}

				/// <summary>
				/// メッシュの修正
				/// </summary>
				/// <param name="vh">Vh.</param>
				public override void ModifyMesh( VertexHelper vh )
				{
						if( !this.IsActive () ){ return; }

						// The stream holds three vertices per triangle, and every pass appends
						// whole copies of a block, so the list stays a valid triangle list for
						// AddUIVertexTriangleStream.
						List<UIVertex> tmp = new List<UIVertex>();
						vh.GetUIVertexStream (tmp);

						ModifyVertices( tmp );

						vh.Clear();
						vh.AddUIVertexTriangleStream( tmp );
				}

				/// <summary>
				/// 頂点情報の修正
				/// </summary>
				public void ModifyVertices( List<UIVertex> verts )
				{
						if( !this.IsActive () || verts == null || verts.Count == 0 ){ return; }

						// Each pass offsets the block [start, end) and appends an unshifted copy
						// behind it. With 6 vertices and quality 8, the list grows 6, 12, ..., 54,
						// and the first 48 of those are outline copies.
						int start = 0;
						int end = verts.Count;

						for( int i = 0; i < this.m_Quality; i++ )
						{
								// i = 0 gives the offset (0, effectDistance.y); with quality 8, i
								// = 2 gives (effectDistance.x, 0).
								float x = Mathf.Sin(2.0f * Mathf.PI * i / this.m_Quality) * this.effectDistance.x;
								float y = Mathf.Cos(2.0f * Mathf.PI * i / this.m_Quality) * this.effectDistance.y;

								ApplyShadowCustom( verts, effectColor, start, verts.Count, x, y);
								start = end;
								end = verts.Count;
						}
				}

				/// <summary>
				/// 影の適用
				/// </summary>
				void ApplyShadowCustom( List<UIVertex> verts, Color32 color, int start, int end, float x, float y )
				{
						int num = verts.Count * 2;
						if( verts.Capacity < num ){ verts.Capacity = num; }

						for( int i = start; i < end; ++i )
						{
								var input = verts[i];
								// The untouched vertex is appended before the one at i is moved,
								// which pushes the originals behind every offset block.
								verts.Add(input);
								var v = input.position;
								v.x += x;
								v.y += y;
								input.position = v;
								input.color = color;
								verts[i] = input;
						}
				}

				/// <summary>
				/// 更新処理
				/// </summary>
				public void Reflesh()
				{
						if( this.m_Graphic == null ){ this.m_Graphic = this.GetComponent<Graphic>(); }
						if( this.m_Graphic != null ){ this.m_Graphic.SetVerticesDirty ();}
				}
				
				/// <summary>
				/// 値も変わったら
				/// </summary>
				public void OnValidate()
				{
						this.m_Quality = Mathf.Max( QUALITY_MIN, this.m_Quality );
						this.Reflesh ();
				}
		}
