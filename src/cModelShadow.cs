/*
 * Every frame, including in edit mode, places this object under the body bone's x and z at a fixed
 * height of 3.1. OnEnable finds that bone under the parent.
 */
using UnityEngine;

/// ====================================================================
/// <summary>
/// モデルのシャドー用クラス
/// </summary>
[ExecuteInEditMode]
public class cModelShadow : MonoBehaviour {
	[SerializeField]
	private GameObject m_Body = null;	// 親ポジション

	void Start () {
	}
	
	void OnEnable() {
		m_Body = transform.parent.FindChild( "Root/Hip/Body" ).gameObject;
	}

	void Update () {
		Vector3 m_Pos = m_Body.transform.position;
		m_Pos.y = 3.1f;
		transform.position = m_Pos;
	}
}
