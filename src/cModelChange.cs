/*
 * Moves existing team models between the team parents and the scene's batter, pitcher and catcher
 * nodes, and switches each model's animator controller and pose. Before a new model is placed,
 * each setter sends the node's current child back to the Parent and sibling index stored in its
 * cModelData. This keeps the team parent's children in lineup order. ResetModelNode sends all
 * three node occupants back the same way.
 */
using UnityEngine;

/// ====================================================================
/// <summary>
/// モデル変更クラス
/// </summary>
public class cModelChange : MonoBehaviour {
	#region フィールド
	/// <summary>
	/// Holds the user team's models. Batters are picked by child index, and the pitcher and catcher
	/// by child name.
	/// </summary>
	[SerializeField]
	private Transform m_MyTeamParent			= null;
	[SerializeField]
	private Transform m_EnemyTeamParent			= null;
	/// <summary>
	/// Only child 0 of each position node is treated as the current model there.
	/// </summary>
	[SerializeField]
	private Transform m_PitcherNode				= null;
	[SerializeField]
	private Transform m_CatcherNode				= null;
	[SerializeField]
	private Transform m_BatterNode				= null;
	/// <summary>
	/// Assigned to whichever model SetBatterWaitData places on the batter node.
	/// </summary>
	[SerializeField]
	private RuntimeAnimatorController m_BatterAnimator		= null;
	[SerializeField]
	private RuntimeAnimatorController m_PitcherAnimator		= null;
	[SerializeField]
	private RuntimeAnimatorController m_CatcherAnimator		= null;
	#endregion

	#region メソッド
	/// <summary>
	/// バッター１のデータを入れ替える
	/// </summary>
	/// <param name="_batter"></param>
	public void SetBatterModelData( int _batter, bool _myteam = true ) {
		GameObject m_BatterObj = null;

		// The current batter goes back to its stored Batter sibling index before the lookup below,
		// so GetChild(_batter) sees the team's children in lineup order again.
		if( m_BatterNode.childCount != 0 ) {
			GameObject m_BatterReturnObj = m_BatterNode.GetChild( 0 ).gameObject;
			cModelData data = m_BatterReturnObj.GetComponent<cModelData>();
			m_BatterReturnObj.transform.SetParent( data.Parent );
			m_BatterReturnObj.transform.localPosition = Vector3.zero;
			m_BatterReturnObj.transform.SetSiblingIndex( data.Batter );
		}

		if( _myteam ) {
			// _batter is a child index of the team parent; for example, 3 picks the fourth child.
			m_BatterObj = m_MyTeamParent.GetChild( _batter ).gameObject;
		} else {
			m_BatterObj = m_EnemyTeamParent.GetChild( _batter ).gameObject;
		}

		SetBatterWaitData( m_BatterObj );
	}

	/// <summary>
	/// バッターの設定値を変更する
	/// </summary>
	/// <param name="obj"></param>
	public void SetBatterWaitData( GameObject obj ) {
		cMotionHandControl control = obj.GetComponent<cMotionHandControl>();
		control.SetBatterObject();

		Animator anim = obj.GetComponent<Animator>();
		// Rebind after swapping the controller refreshes the Animator's bindings, so the forced
		// Play of the high-speed wait state runs on the new controller.
		anim.runtimeAnimatorController	= m_BatterAnimator;
		anim.Rebind();
		anim.Play( "ks_bat_k002_HiSpeedWait" );
		anim.SetBool( "IsHiSpeed", true );

		// The local transform is reset after reparenting, so the model sits exactly on the batter
		// node wherever it came from.
		obj.transform.parent			= m_BatterNode;
		obj.transform.localPosition		= Vector3.zero;
		obj.transform.localEulerAngles	= Vector3.zero;
		obj.transform.localScale		= Vector3.one;
		control.ReversalTexture( false );
	}

	/// <summary>
	/// ピッチャー１のデータを入れ替える
	/// </summary>
	/// <param name="_myteam"></param>
	public void SetPitcherModelData( bool _myteam = true ) {
		GameObject m_PitcherObj = null;

		// This is the same return step as for the batter, and it also reads the stored index from
		// the Batter property.
		if( m_PitcherNode.childCount != 0 ) {
			GameObject m_PitcherReturnObj = m_PitcherNode.GetChild( 0 ).gameObject;
			cModelData data = m_PitcherReturnObj.GetComponent<cModelData>();
			m_PitcherReturnObj.transform.parent = data.Parent;
			m_PitcherReturnObj.transform.localPosition = Vector3.zero;
			m_PitcherReturnObj.transform.SetSiblingIndex( data.Batter );
		}

		if( _myteam ) {
			// The model is found by child name, so the team parent needs a child named "Pitcher",
			// as cModelLoad.PreLoad names them.
			m_PitcherObj = m_MyTeamParent.FindChild( "Pitcher" ).gameObject;
		} else {
			m_PitcherObj = m_EnemyTeamParent.FindChild( "Pitcher" ).gameObject;
		}

		cMotionHandControl control = m_PitcherObj.GetComponent<cMotionHandControl>();
		control.SetPitcherObject();

		Animator anim = m_PitcherObj.GetComponent<Animator>();
		anim.runtimeAnimatorController = m_PitcherAnimator;
		// Only Rebind follows the controller swap; unlike the batter, no state is played here.
		anim.Rebind();

		m_PitcherObj.transform.parent			= m_PitcherNode;
		m_PitcherObj.transform.localPosition	= Vector3.zero;
		m_PitcherObj.transform.localEulerAngles	= Vector3.zero;
		m_PitcherObj.transform.localScale		= Vector3.one;
		control.ReversalTexture( false );
	}

	/// <summary>
	/// キャッチャー１のデータを入れ替える
	/// </summary>
	/// <param name="_myteam"></param>
	public void SetCatcherModelData( bool _myteam = true ) {
		GameObject m_CatcherObj = null;

		if( m_CatcherNode.childCount != 0 ) {
			GameObject m_CatcherReturnObj = m_CatcherNode.GetChild( 0 ).gameObject;
			cModelData data = m_CatcherReturnObj.GetComponent<cModelData>();
			m_CatcherReturnObj.transform.parent = data.Parent;
			m_CatcherReturnObj.transform.localPosition = Vector3.zero;
			m_CatcherReturnObj.transform.SetSiblingIndex( data.Batter );
		}

		if( _myteam ) {
			m_CatcherObj = m_MyTeamParent.FindChild( "Catcher" ).gameObject;
		} else {
			m_CatcherObj = m_EnemyTeamParent.FindChild( "Catcher" ).gameObject;
		}

		cMotionHandControl control = m_CatcherObj.GetComponent<cMotionHandControl>();
		control.SetCatcherObject();

		Animator anim = m_CatcherObj.GetComponent<Animator>();
		anim.runtimeAnimatorController	= m_CatcherAnimator;
		// The catcher gets its controller and the IsWait flag, but no Rebind call.
		anim.SetBool( "IsWait", true );

		m_CatcherObj.transform.parent			= m_CatcherNode;
		m_CatcherObj.transform.localPosition	= Vector3.zero;
		m_CatcherObj.transform.localEulerAngles	= Vector3.zero;
		m_CatcherObj.transform.localScale		= Vector3.one;
		control.ReversalTexture( false );
	}

	public void ResetModelNode() {
		GameObject m_PitcherObj = null;
		GameObject m_CatcherObj = null;
		int m_PitcherBatter;
		int m_CatcherBatter;

		// 9 is above any lineup slot 0–8, so an empty node always compares as later. When both
		// nodes are empty, neither branch below runs.
		m_PitcherBatter = 9;
		m_CatcherBatter = 9;

		if( m_PitcherNode.childCount != 0 ) {
			m_PitcherObj = m_PitcherNode.GetChild( 0 ).gameObject;
			cModelData data = m_PitcherObj.GetComponent<cModelData>();
			m_PitcherBatter = data.Batter;
		}

		if( m_CatcherNode.childCount != 0 ) {
			m_CatcherObj = m_CatcherNode.GetChild( 0 ).gameObject;
			cModelData data = m_CatcherObj.GetComponent<cModelData>();
			m_CatcherBatter = data.Batter;
		}

		// The lower index is restored first, so the later, larger insertion cannot shift it. For
		// example, with pitcher 2 and catcher 5, the pitcher returns to index 2 and then the
		// catcher to index 5.
		if( m_PitcherBatter < m_CatcherBatter ) {
			cModelData data = m_PitcherObj.GetComponent<cModelData>();
			m_PitcherObj.transform.parent = data.Parent;
			m_PitcherObj.transform.localPosition = Vector3.zero;
			m_PitcherObj.transform.SetSiblingIndex( m_PitcherBatter );

			if( m_CatcherObj != null ) {
				// The second model is parented under the first one's stored Parent.
				m_CatcherObj.transform.parent = data.Parent;
				m_CatcherObj.transform.localPosition = Vector3.zero;
				m_CatcherObj.transform.SetSiblingIndex( m_CatcherBatter );
			}
		} else if( m_PitcherBatter > m_CatcherBatter ) {
			cModelData data = m_CatcherObj.GetComponent<cModelData>();
			m_CatcherObj.transform.parent = data.Parent;
			m_CatcherObj.transform.localPosition = Vector3.zero;
			m_CatcherObj.transform.SetSiblingIndex( m_CatcherBatter );

			if( m_PitcherObj != null ) {
				m_PitcherObj.transform.parent = data.Parent;
				m_PitcherObj.transform.localPosition = Vector3.zero;
				m_PitcherObj.transform.SetSiblingIndex( m_PitcherBatter );
			}
		}

		// The batter is returned last, to its own stored Parent and index.
		if( m_BatterNode.childCount != 0 ) {
			GameObject m_BatterReturnObj = m_BatterNode.GetChild( 0 ).gameObject;
			cModelData data = m_BatterReturnObj.GetComponent<cModelData>();
			m_BatterReturnObj.transform.parent = data.Parent;
			m_BatterReturnObj.transform.localPosition = Vector3.zero;
			m_BatterReturnObj.transform.SetSiblingIndex( data.Batter );
		}
	}

	/// <summary>
	/// ポジションごとにデータを保管する
	/// </summary>
	public void SetPositionModelData( int _position, bool _myteam = true ) {
		GameObject m_ReturnObj = null;
		// _position must be 0–8, and index 0 is Pitcher through index 8 Right.
		string[] m_PositionName = new string[]{ "Pitcher", "Catcher", "First", "Second", "Third", "Short", "Left", "Center", "Right" };

		if( _myteam ) {
			m_ReturnObj = m_MyTeamParent.FindChild( m_PositionName[_position] ).gameObject;
		} else {
			m_ReturnObj = m_EnemyTeamParent.FindChild( m_PositionName[_position] ).gameObject;
		}
	}
	#endregion
}
