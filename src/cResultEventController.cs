/*
 * Plays a result sequence of prefab scenes one after another. LoadSceneData clones the prefabs
 * under m_BallParkData and hides them. GetResultData or GetSpResultData resets the index and hands
 * the result to m_EventLotData. Each PlaySceneData call shows the next clone and keeps its
 * Animator, which Update polls so that finishing one animation starts the next scene. Once the
 * list is used up, the lot data's Transition runs and m_GameMain is told to check the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class cResultEventController : MonoBehaviour {

	//生成されたデータを格納する場所
	[SerializeField]
	private GameObject		m_BallParkData;
	//結果シーンのオブジェクト
	private List<GameObject>	m_SceneEventData = new List<GameObject>();
	//現在の
	private	int				m_EventIndex;

	private	Animator		m_PlayAnimator;

	private	cCharactorData.ePOSITION	m_ScenePosition;

	[SerializeField]
	private cEventLotData		m_EventLotData;
	[SerializeField]
	private cGameMain			m_GameMain;

	private bool			m_End;

	[SerializeField]
	private GameObject		m_DebugDammyData;

	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {

		if( m_PlayAnimator == null ){
			return;
		}

		// normalizedTime reaches 1 when layer 0's current state has played through once; m_End
		// stops this from firing again after the last scene.
		if( m_PlayAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1.0f &&
		    m_End == false ){
			if( PlaySceneData() ){
				m_End = true;
				m_GameMain.CheckScene();
			}
		}
	}

	public void LoadSceneData( GameObject[] _action ){

		for (int i = 0; i < _action.Length; i++) {
			GameObject _data = Instantiate( _action[i] );
			_data.transform.SetParent( m_BallParkData.transform );

			Library.Common.telvarenUtility.ReattachRendererShader( _data );
			Library.Common.telvarenUtility.ReattachGraphicShader( _data );

			_data.SetActive( false );
			m_SceneEventData.Add( _data );
		}

		m_End = false;
	}

	/// <summary>
	/// イベントの中身をセット.
	/// </summary>
	public void SetEventData(){
		// Only the previous clone is hidden, so at index 0 nothing is turned off.
		if( m_EventIndex > 0 ){
			m_SceneEventData[m_EventIndex-1].SetActive( false );
		}

		m_SceneEventData[m_EventIndex].SetActive( true );

		cLongSceneCharactorLoad[] load; 
		load = m_SceneEventData[m_EventIndex].GetComponentsInChildren<cLongSceneCharactorLoad>();

		for( int i=0; i<load.Length; i++ ){
			load[i].OnPlay();
		}
	}

	/// <summary>
	/// シーンデータの中に入れる情報をのセットする
	/// </summary>
	public bool PlaySceneData(){
		bool end = false;

		//プレイデータの総数をオーバーしていたら切り替える
		if( m_SceneEventData.Count <= m_EventIndex ){
			m_EventLotData.Transition();
			return true;
		}

		SetEventData();

		m_PlayAnimator = m_SceneEventData[m_EventIndex].GetComponent<Animator>();

		// The index moves on after use, so it counts scenes already started; with three clones,
		// the fourth call sees Count 3 <= index 3 and ends.
		m_EventIndex++;

		return end;
	}

	/// <summary>
	/// シーンを全て破棄する.
	/// </summary>
	public void EndAllSceneData(){

		m_GameMain.DisActiveHomeRunEffect();

		for( int i = 0; i<m_SceneEventData.Count;i++ ){
			Destroy( m_SceneEventData[i] );
		}
		m_SceneEventData.Clear();
	}

	public void GetResultData( cBaseBallMain.Count _res ){

		m_EventIndex = 0;

		m_EventLotData.SetResultData( _res );
		
	}
	public void GetSpResultData( cBaseBallMain.Count _res ){

		m_EventIndex = 0;

		m_EventLotData.SetSpResultData( _res );
	}

}
