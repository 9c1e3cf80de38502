/*
 * Extension methods on GameObject, Component, RectTransform, string and Enum, most of which do
 * nothing, or return null, when the receiver is null instead of throwing. Several Component
 * overloads forward to the GameObject versions, the recursive ones call themselves on each child,
 * and a few only wrap telvarenUtility or LabeledEnumAttribute. None of them keeps state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Library.Common;

/// <summary>
/// Unityの型の拡張メソッド(nullでも落ちない)
/// </summary>
public static class cExtensions
{
	#region アクティブ
	/// <param name="is_children">子もまとめて切り替えるか</param>
	public static void SafeSetActivate( this GameObject obj, bool active, bool is_children = false )
	{
		// With is_children set, each descendant is switched first, depth-first, and obj itself
		// last.
		if( obj == null ) { return; }
		if( is_children )
		{
			// Children recurse with is_children true, so the whole subtree changes; foreach over a
			// Transform visits only direct children.
			foreach( Transform child in obj.transform ) { child.gameObject.SafeSetActivate( active, true ); }
		}
		if( obj.activeSelf != active ) { obj.SetActive( active ); }
	}

	public static void SafeSetActivate( this Component component, bool active, bool is_children = false )
	{
		if( component == null ) { return; }
		component.gameObject.SafeSetActivate( active, is_children );
	}

	/// <summary>
	/// 子を全て切り替える
	/// </summary>
	public static void SafeSetActivateChild( this Component component, bool active )
	{
		if( component == null ) { return; }
		// Only direct children change, each without recursion, and the component's own object is
		// left as it is.
		foreach( Transform child in component.transform ) { child.gameObject.SafeSetActivate( active ); }
	}

	/// <summary>
	/// 名前の一致する子を切り替える
	/// </summary>
	public static void SafeSetActivateChild( this Component component, string name, bool active )
	{
		if( component == null ) { return; }
		foreach( Transform child in component.transform )
		{
			// Every direct child with exactly this name is switched, so duplicates all change;
			// grandchildren are not searched.
			if( child.name == name ) { child.gameObject.SafeSetActivate( active ); }
		}
	}
	#endregion

	#region 親子
	/// <summary>
	/// 親を設定(ローカルの位置・回転・大きさを保つ)
	/// </summary>
	public static void SafeSetParent( this GameObject obj, GameObject parent )
	{
		if( obj == null ) { return; }
		// worldPositionStays false keeps the local position, rotation and scale values, so the
		// world pose follows the new parent; a null parent moves obj to the scene root.
		obj.transform.SetParent( ( parent != null ) ? parent.transform : null, false );
	}

	/// <summary>
	/// Same as above, but the parent is given as any component on the parent object.
	/// </summary>
	public static void SafeSetParent( this GameObject obj, Component parent )
	{
		if( obj == null ) { return; }
		obj.transform.SetParent( ( parent != null ) ? parent.transform : null, false );
	}

	public static void SafeSetParent( this Component component, GameObject parent )
	{
		if( component == null ) { return; }
		component.gameObject.SafeSetParent( parent );
	}

	public static void SafeSetParent( this Component component, Component parent )
	{
		if( component == null ) { return; }
		component.gameObject.SafeSetParent( parent );
	}

	public static void SafeSetSibling( this Component component, int index )
	{
		if( component == null ) { return; }
		// The sibling index sets the order among siblings, which in uGUI is also the draw order.
		component.transform.SetSiblingIndex( index );
	}

	public static void SafeSetSibling( this Component component, telvarenDefine.eSiblingType type )
	{
		if( component == null ) { return; }
		// Only First is handled; any other eSiblingType value leaves the order unchanged.
		if( type == telvarenDefine.eSiblingType.First ) { component.transform.SetAsFirstSibling(); }
	}

	/// <summary>
	/// 名前で子孫を探す
	/// </summary>
	public static GameObject FindDeep( this GameObject obj, string name )
	{
		if( obj == null ) { return null; }
		// The search itself is done by telvarenUtility.GetChild; a miss returns null.
		Transform found = telvarenUtility.GetChild( obj.transform, name );
		return ( found != null ) ? found.gameObject : null;
	}

	public static GameObject FindDeep( this Component component, string name )
	{
		return ( component != null ) ? component.gameObject.FindDeep( name ) : null;
	}

	/// <summary>
	/// 子孫も含めてレイヤーを設定
	/// </summary>
	public static void SetLayerRecursively( this GameObject obj, int layer )
	{
		if( obj == null ) { return; }
		// The whole subtree ends up on the layer, inactive children included, because enumerating
		// a Transform lists all of its children.
		obj.layer = layer;
		foreach( Transform child in obj.transform ) { child.gameObject.SetLayerRecursively( layer ); }
	}
	#endregion

	#region トランスフォーム
	public static void SetLocalPosition( this GameObject obj, Vector3 position )				{ if( obj != null ) { obj.transform.localPosition = position; } }
	/// <summary>
	/// Forwards to the Vector3 overload, which holds the null check.
	/// </summary>
	public static void SetLocalPosition( this GameObject obj, float x, float y, float z )	{ obj.SetLocalPosition( new Vector3( x, y, z ) ); }
	public static void SetLocalPosition( this Component component, Vector3 position )		{ if( component != null ) { component.transform.localPosition = position; } }

	public static void SetLocalPositionX( this GameObject obj, float x )
	{
		if( obj == null ) { return; }
		// localPosition returns a copy of the struct, so the copy is edited and written back;
		// assigning localPosition.x directly would not compile.
		Vector3 position = obj.transform.localPosition;
		position.x = x;
		obj.transform.localPosition = position;
	}

	public static void SetLocalPositionY( this GameObject obj, float y )
	{
		if( obj == null ) { return; }
		Vector3 position = obj.transform.localPosition;
		position.y = y;
		obj.transform.localPosition = position;
	}

	public static void SetPosition( this Component component, Vector3 position )			{ if( component != null ) { component.transform.position = position; } }
	/// <summary>
	/// Forwards to the Vector3 overload, which holds the null check.
	/// </summary>
	public static void SetPosition( this Component component, float x, float y, float z )	{ component.SetPosition( new Vector3( x, y, z ) ); }

	public static void SetLocalScale( this GameObject obj, Vector3 scale )		{ if( obj != null ) { obj.transform.localScale = scale; } }
	/// <summary>
	/// Uniform scale, e.g. 2 gives (2, 2, 2).
	/// </summary>
	public static void SetLocalScale( this GameObject obj, float scale )		{ obj.SetLocalScale( Vector3.one * scale ); }
	public static void SetLocalScale( this Component component, Vector3 scale )	{ if( component != null ) { component.transform.localScale = scale; } }

	public static void SetLocalScaleX( this Component component, float x )
	{
		if( component == null ) { return; }
		// The same copy, edit and write-back is needed because localScale is a struct.
		Vector3 scale = component.transform.localScale;
		scale.x = x;
		component.transform.localScale = scale;
	}

	/// <summary>
	/// Adds component-wise to the current local scale.
	/// </summary>
	public static void AddLocalScale( this GameObject obj, Vector3 scale )		{ if( obj != null ) { obj.transform.localScale += scale; } }

	/// <summary>
	/// Sets world Euler angles, unlike SetLocalAngle, which sets local ones.
	/// </summary>
	public static void SetAngle( this Component component, float x, float y, float z )	{ if( component != null ) { component.transform.eulerAngles = new Vector3( x, y, z ); } }

	public static void SetLocalAngle( this GameObject obj, float x, float y, float z )	{ if( obj != null ) { obj.transform.localEulerAngles = new Vector3( x, y, z ); } }

	public static void SetLocalAngleY( this Component component, float y )
	{
		if( component == null ) { return; }
		// x and z are written back as Unity reports them, derived from the stored rotation, so
		// they can differ from the values that were set earlier while meaning the same rotation.
		Vector3 angle = component.transform.localEulerAngles;
		angle.y = y;
		component.transform.localEulerAngles = angle;
	}

	public static void SetLocalAngleZ( this Component component, float z )
	{
		if( component == null ) { return; }
		Vector3 angle = component.transform.localEulerAngles;
		angle.z = z;
		component.transform.localEulerAngles = angle;
	}

	public static void SetSizeDelta( this RectTransform transform, Vector2 size )			{ if( transform != null ) { transform.sizeDelta = size; } }
	/// <summary>
	/// Forwards to the Vector2 overload, which holds the null check.
	/// </summary>
	public static void SetSizeDelta( this RectTransform transform, float width, float height )	{ transform.SetSizeDelta( new Vector2( width, height ) ); }

	public static void SetSizeDeltaY( this RectTransform transform, float height )
	{
		if( transform == null ) { return; }
		// Keeps the current width and changes only the height.
		transform.sizeDelta = new Vector2( transform.sizeDelta.x, height );
	}

	public static void SetAnchoredPosition( this RectTransform transform, Vector2 position )		{ if( transform != null ) { transform.anchoredPosition = position; } }
	/// <summary>
	/// Forwards to the Vector2 overload, which holds the null check.
	/// </summary>
	public static void SetAnchoredPosition( this RectTransform transform, float x, float y )		{ transform.SetAnchoredPosition( new Vector2( x, y ) ); }
	#endregion

	#region マテリアル
	/// <summary>
	/// シェーダー名の一致するマテリアル(このレンダラー専用の複製)を集める
	/// </summary>
	/// <param name="is_children">子孫のレンダラーも含めるか</param>
	public static Material[] GetMaterialsByShaderName( this GameObject obj, string shader_name, bool is_children = true )
	{
		// A null receiver gives null, but a receiver with no match gives an empty array.
		if( obj == null ) { return null; }
		var result = new List<Material>();
		// Passing true includes inactive objects and obj itself; without is_children only obj's
		// own renderers are read.
		Renderer[] renderers = is_children ? obj.GetComponentsInChildren<Renderer>( true ) : obj.GetComponents<Renderer>();
		foreach( Renderer renderer in renderers )
		{
			// Renderer.materials hands out per-renderer instances, creating them on first access,
			// so editing the results leaves shared material assets unchanged.
			foreach( Material material in renderer.materials )
			{
				// Shader names are compared exactly, so case and spacing must match.
				if( material != null && material.shader != null && material.shader.name == shader_name ) { result.Add( material ); }
			}
		}
		return result.ToArray();
	}

	public static Material[] GetMaterialsByShaderName( this Component component, string shader_name, bool is_children = true )
	{
		// A null component gives null, as with a null GameObject.
		return ( component != null ) ? component.gameObject.GetMaterialsByShaderName( shader_name, is_children ) : null;
	}
	#endregion

	#region シェーダーの張り替え(telvarenUtility)
	/// <summary>
	/// These three only pass the same flags on to telvarenUtility, so their behaviour, including on
	/// null, is that of telvarenUtility.
	/// </summary>
	public static void ReattachGraphicShader( this GameObject obj, bool is_children = true, bool is_inactive = false )	{ telvarenUtility.ReattachGraphicShader( obj, is_children, is_inactive ); }
	public static void ReattachParticleShader( this GameObject obj, bool is_children = true, bool is_inactive = false )	{ telvarenUtility.ReattachParticleShader( obj, is_children, is_inactive ); }
	public static void ReattachRendererShader( this GameObject obj, bool is_children = true, bool is_inactive = false )	{ telvarenUtility.ReattachRendererShader( obj, is_children, is_inactive ); }
	#endregion

	/// <summary>
	/// "RRGGBB" → 色
	/// </summary>
	public static Color32 StringToRGB( this string str )
	{
		// The parsing itself is done by telvarenUtility.StringToRGB.
		return telvarenUtility.StringToRGB( str );
	}

	/// <summary>
	/// 列挙値のラベル
	/// </summary>
	public static string GetLabel( this Enum value )
	{
		// The label comes from the LabeledEnumAttribute on the enum member.
		return LabeledEnumAttribute.GetLabel( value );
	}
}
