/*
 * Chooses which pre-built scene animation plays after an at-bat and drives a PlayMakerFSM on the
 * same GameObject through that choice. SetResultData stores the result and sends TRANSITION.
 * SwitchResultData then resets the step counter and debug log and picks an event from the result,
 * batted-ball direction and kind. LotData and LotData2 load and play a scene asset, then branch
 * with SwitchStep0 or SwitchStep1 according to m_LotStep and advance it, so these calls must come
 * in order. Scene assets are picked by the handedness and body type of the fielder found in the
 * scene hierarchy, and SetEndData logs the collected paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class cEventLotData : MonoBehaviour
{
	/// <summary>
	/// Set by SetResultData or SetSpResultData; the branching methods all read it, so one of those
	/// must run first.
	/// </summary>
	cBaseBallMain.Count	m_TmpResultData;
	
	[SerializeField]
	cResultEventController m_EventController;
	[SerializeField]
	cGameAssetBundleLoad m_GameAsset;
	
	/// <summary>
	/// Index of the branching stage: SwitchResultData zeroes it, LotData2 uses 0 and 1 to choose
	/// SwitchStep0 or SwitchStep1, and any later value branches nowhere.
	/// </summary>
	int m_LotStep;
	/// <summary>
	/// Scene paths played since the last SwitchResultData, printed by SetEndData.
	/// </summary>
	List<string> m_DebugEvent = new List<string>();
	
	[SerializeField]
	string					m_EventIndex;
	
	public void Transition()
	{
		this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
	}

	public void Switch10()
	{
		this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_10");
	}

	public void Switch1()
	{
		this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
	}

	public void SetResultData(cBaseBallMain.Count _res)
	{
		m_TmpResultData = _res;
		this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
	}

	public void SwitchResultData()
	{
		m_DebugEvent.Clear();
		m_LotStep = 0;
		// Batted results branch by fielder, and a ball to the pitcher branches further by kind;
		// kinds other than grounder, bunt or liner send no event. Fouls send an event only for
		// left or right, and all other results fall to TRANSITION.
		switch(m_TmpResultData.result.result)
		{
		case cGameLotData.eBATTINGRESULT.OUT:
		case cGameLotData.eBATTINGRESULT.HIT1:
		case cGameLotData.eBATTINGRESULT.HIT2:
		case cGameLotData.eBATTINGRESULT.HIT3:
		case cGameLotData.eBATTINGRESULT.HOMERUN:
		case cGameLotData.eBATTINGRESULT.BUNT:
		case cGameLotData.eBATTINGRESULT.BUNT_OUT:
			switch(m_TmpResultData.result.ball)
			{
			case cGameLotData.eBATTEDBALL.PITCHER:
				switch(m_TmpResultData.result.kind)
				{
				case cGameLotData.eBATTEDKIND.GROUNDER:
				case cGameLotData.eBATTEDKIND.BUNT:
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
					break;
				case cGameLotData.eBATTEDKIND.LINERA:
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
					break;
				}
				break;
			case cGameLotData.eBATTEDBALL.FIRST:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
				break;
			case cGameLotData.eBATTEDBALL.SECOND:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_5");
				break;
			case cGameLotData.eBATTEDBALL.THIRD:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
				break;
			case cGameLotData.eBATTEDBALL.SHORT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_6");
				break;
			case cGameLotData.eBATTEDBALL.LEFT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_9");
				break;
			case cGameLotData.eBATTEDBALL.CENTER:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_7");
				break;
			case cGameLotData.eBATTEDBALL.RIGHT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_8");
				break;
			}
			break;
		case cGameLotData.eBATTINGRESULT.FOUL:
			switch(m_TmpResultData.result.ball)
			{
			case cGameLotData.eBATTEDBALL.LEFT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_10");
				break;
			case cGameLotData.eBATTEDBALL.RIGHT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_11");
				break;
			}
			break;
		default:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
			break;
		}
	}

	public void SwitchStep0()
	{
		switch(m_TmpResultData.result.result)
		{
		case cGameLotData.eBATTINGRESULT.BUNT:
		case cGameLotData.eBATTINGRESULT.BUNT_OUT:
			// The runner and outcount checks come first, so runner 6 with outcount 2 gives
			// SWITCH_3 even though bit value 4 is set. Example: runner 5 with outcount 1 gives
			// SWITCH_5; runner 2 with outcount 0 gives SWITCH_4.
			if(m_TmpResultData.runner == 0 || m_TmpResultData.outcount == 2)
			{
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
			}
			else
			{
				if (( m_TmpResultData.runner & 4 ) != 0)
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_5");
				}
				else
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
				}
			}
			break;
		case cGameLotData.eBATTINGRESULT.FOUL:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
			break;
		default:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
			break;
		}
	}

	public void SwitchStep1()
	{
		// Results not listed here, such as FOUL, send no event.
		switch(m_TmpResultData.result.result)
		{
		case cGameLotData.eBATTINGRESULT.OUT:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
			break;
		case cGameLotData.eBATTINGRESULT.HIT1:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
			break;
		case cGameLotData.eBATTINGRESULT.HIT2:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
			break;
		case cGameLotData.eBATTINGRESULT.HIT3:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
			break;
		case cGameLotData.eBATTINGRESULT.HOMERUN:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_5");
			break;
		case cGameLotData.eBATTINGRESULT.BUNT:
			if(m_TmpResultData.runner == 0 || m_TmpResultData.outcount == 2)
			{
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_6");
			}
			else
			{
				if (( m_TmpResultData.runner & 4 ) != 0)
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_11");
				}
				else
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_8");
				}
			}
			break;
		case cGameLotData.eBATTINGRESULT.BUNT_OUT:
			if(m_TmpResultData.runner == 0 || m_TmpResultData.outcount == 2)
			{
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_7");
			}
			else
			{
				// Checks run in order, so bit value 4 of runner wins over the outrunner bits, and
				// outrunner bit value 2 wins over 4; if none is set, GOTO is sent.
				if (( m_TmpResultData.runner & 4 ) != 0)
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_12");
				}
				else if (( m_TmpResultData.outrunner & 2 ) != 0)
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_9");
				}
				else if (( m_TmpResultData.outrunner & 4 ) != 0)
				{
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_10");
				}
				else
				{
					//ゴロアウトなので通常UIへ
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("GOTO");
				}
			}
			break;
		}
	}

	public void CheckInsertRunBackWardAnime()
	{
		// Single hits use SWITCH_6, 2 and 4 for left, center and right, while outs and longer hits
		// use SWITCH_5, 1 and 3; infield directions and other results send TRANSITION.
		switch(m_TmpResultData.result.result)
		{
		case cGameLotData.eBATTINGRESULT.HIT1:
			switch(m_TmpResultData.result.ball)
			{
			case cGameLotData.eBATTEDBALL.LEFT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_6");
				break;
			case cGameLotData.eBATTEDBALL.CENTER:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
				break;
			case cGameLotData.eBATTEDBALL.RIGHT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
				break;
			default:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
				break;
			}
			break;
		case cGameLotData.eBATTINGRESULT.OUT:
		case cGameLotData.eBATTINGRESULT.HIT2:
		case cGameLotData.eBATTINGRESULT.HIT3:
		case cGameLotData.eBATTINGRESULT.HOMERUN:
			switch(m_TmpResultData.result.ball)
			{
			case cGameLotData.eBATTEDBALL.LEFT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_5");
				break;
			case cGameLotData.eBATTEDBALL.CENTER:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
				break;
			case cGameLotData.eBATTEDBALL.RIGHT:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
				break;
			default:
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
				break;
			}
			break;
		default:
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
			break;
		}
	}

	public void CheckTagUp()
	{
		// SWITCH_4 is the catch-all: three outs, no runs, or a ball not hit to left, center or
		// right all send it.
		if(m_TmpResultData.outcount < 3)
		{
			if( m_TmpResultData.result.point > 0 )
			{
				//得点した（ホームベースを踏んだ）ランナーがいる
				switch(m_TmpResultData.result.ball)
				{
				case cGameLotData.eBATTEDBALL.LEFT:
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
					break;
				case cGameLotData.eBATTEDBALL.CENTER:
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
					break;
				case cGameLotData.eBATTEDBALL.RIGHT:
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
					break;
				default:
					this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
					break;
				}
			}
			else
			{
				//得点した（ホームベースを踏んだ）ランナーはいない
				this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
			}
		}
		else
		{
			//スリーアウトチェンジなので通常UIへ
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
		}
	}

	public void CheckTagUpResult()
	{
		// Any nonzero runner value counts as advanced, whatever bits are set.
		if( m_TmpResultData.runner > 0 )
		{
			//ランナーが進塁したので進塁演出
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
		}
		else
		{
			//ランナーは進塁してないので通常演出
			this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
		}
	}
	
	/// <summary>
	/// Ends the branching: prints the direction, the result and the recorded scene paths, then
	/// sends TRANSITION.
	/// </summary>
	public void SetEndData()
	{
		//分岐終了
		
		//デバッグ用ログ
		Debug.Log("==========抽選結果==========");
		Debug.Log(m_TmpResultData.result.ball);
		Debug.Log(m_TmpResultData.result.result);
		for(int i=0;i<m_DebugEvent.Count;++i)
		{
			Debug.Log(m_DebugEvent[i]);
		}
		Debug.Log("============================");
		this.gameObject.GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
	}

	/// <summary>
	/// Loads the asset by full path through m_GameAsset as a ScriptableObject; callers cast the
	/// result to cSceneDataSetting.
	/// </summary>
	UnityEngine.Object LoadObject(string _path)
	{
		UnityEngine.Object o = m_GameAsset.GetLoadObject<ScriptableObject>(_path);
		return o;
	}

	public void LotData(string _path, string _position)
	{
		LotData2(_path, _position, null);
	}
	
	/// <summary>
	/// Passes false so m_LotStep is not advanced before the switch reads it; the step then advances
	/// once. With step 0, SwitchStep0 runs and the step becomes 1.
	/// </summary>
	public void LotData2(string _path, string _position, string _position2)
	{
		LoadAndPlaySceneData(_path, _position, _position2, false);
		switch(m_LotStep){
		case 0: SwitchStep0(); break;
		case 1: SwitchStep1(); break;
		default: break;
		}
		++m_LotStep;
		
		m_DebugEvent.Add(_path);
	}

	public void LoadAndPlaySceneData(string _path, string _position, string _position2 = null, bool isNextStep = true)
	{
		UnityEngine.Object o = LoadObject("Assets/Tmp/3Dmodel/SceneData/Data/"+_path+".asset");
		
		//体型ファイルを持ってくる
		bool bPlayerBatter = (m_TmpResultData.ining%2 == cGlobalData.playerteam);//打撃側なら1
		bool b = false;
		int bodyType = 0;
		// Without a position or a found model, b stays false and bodyType stays 0, so standard
		// data of body type 0 is used.
		if (!string.IsNullOrEmpty(_position))
		{
			var body = GetBody(_position, bPlayerBatter);
			if (body != null)
			{
				b = body.GetLefty();
				bodyType = body.GetBody();
			}
		}
		
		bool b2 = false;
		int bodyType2 = 0;
		if (!string.IsNullOrEmpty(_position2))
		{
			var body2 = GetBody(_position2, bPlayerBatter);
			if (body2 != null)
			{
				b2 = body2.GetLefty();
				bodyType2 = body2.GetBody();
			}
		}
		
		cSceneDataSetting scene_setting = (cSceneDataSetting)o;
		cSceneDataSetting.cScnenData[] sceneData = scene_setting.SceneData;
		
		GameObject[] scene_model_data = null;
		// Picks the left-handed array when it is asked for and present, else the standard one,
		// using the body type as an index into sceneData.
		System.Func<bool,int, GameObject[]> f = (left, body_type) =>
		{
			return (left && sceneData[body_type].SceneDataL != null) ?
					sceneData[body_type].SceneDataL : sceneData[body_type].SceneData;
		};
		scene_model_data = f(b, bodyType);
		// Applies only when the chosen entry has no array at all; bodyType is reset so the fill
		// loop below reads the same entry.
		if(scene_model_data == null) { scene_model_data = f(b, 0); bodyType = 0; }	//左右視点用データが設定されていない場合は右視点用、つまり標準を再生
		if(b) //左
		{
			// Fills empty left-handed slots from the standard array of the same body type.
			// Example: left [A, null, C] with standard [a, b, c] gives [A, b, C].
			for(int i=0;i<scene_model_data.Length; ++i)
			{
				if(scene_model_data[i]==null)	//左用データが設定されていない場合は右用データを再生
				{
					scene_model_data[i] = sceneData[bodyType].SceneData[i];
				}
			}
		}
		
		// Array.Clone gives a shallow copy, so replacing slot 1 for the second position leaves the
		// array returned by f unchanged. Slot 1 takes the second model's body type and uses its
		// left array only when that slot exists and is non-null.
		if(!string.IsNullOrEmpty(_position2) && scene_model_data.Length >= 2) {
			scene_model_data = (GameObject[])scene_model_data.Clone();
			if(b2 && sceneData[bodyType2].SceneDataL != null && sceneData[bodyType2].SceneDataL.Length >= 2 && sceneData[bodyType2].SceneDataL[1] != null) {
				scene_model_data[1] = sceneData[bodyType2].SceneDataL[1];
			} else {
				scene_model_data[1] = sceneData[bodyType2].SceneData[1];
			}
		}
		
		m_EventController.LoadSceneData(scene_model_data);
		
		//次のステップへ
		if(isNextStep)
		{
			++m_LotStep;
		}
		m_DebugEvent.Add(_path);
	}
	
	cMotionHandControl GetBody(string _position, bool bPlayerBatter)
	{
		// "None" means no model. Otherwise the team root is chosen by which side bats, and the
		// model is the root's child named after the position.
		if(_position != "None")
		{
			GameObject g = null;
			if (bPlayerBatter)
			{
				if(_position == "Pitcher") {
					g = GameObject.Find("UpScene/Pitcher");
				} else if(_position == "Catcher") {
					g = GameObject.Find("UpScene/Catcher");
				} else {
					g = GameObject.Find("ModelLoad/EnemyTeam");
				}
			} 
			else
			{
				if(_position == "Pitcher") {
					g = GameObject.Find("UpScene/Pitcher");
				} else if(_position == "Catcher") {
					g = GameObject.Find("UpScene/Catcher");
				} else {
					g = GameObject.Find("ModelLoad/MyTeam");
				}
			}
			
			// Null is returned when the root or the child is missing, leaving the caller's
			// defaults in place.
			if(g != null)
			{
				Transform player = g.transform.FindChild(_position);
				if (player != null)
				{
					return player.GetComponent<cMotionHandControl>();
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Stores the result without sending TRANSITION and plays one of two scenes for the pitcher:
	/// one for OUT, the other for every other result.
	/// </summary>
	public void SetSpResultData(cBaseBallMain.Count _res)
	{
		m_TmpResultData = _res;
		if (m_TmpResultData.result.result == cGameLotData.eBATTINGRESULT.OUT) {
			SetSceneData("Data_3/Data_3012", "Pitcher");
		} else {
			SetSceneData("Data_3/Data_3013", "Pitcher");
		}
	}
	
	/// <summary>
	/// Uses the same single-position selection as LoadAndPlaySceneData, with the model lookup
	/// written inline, and does not touch m_LotStep.
	/// </summary>
	public void SetSceneData(string _path, string _position)
	{
		UnityEngine.Object o = LoadObject("Assets/Tmp/3Dmodel/SceneData/Data/"+_path+".asset");
		
		//体型ファイルを持ってくる
		bool b = false;
		int bodyType = 0;
		bool bPlayerBatter = (m_TmpResultData.ining%2 == cGlobalData.playerteam);//打撃側なら1
		if(_position != "None")
		{
			GameObject g = null;
			if (bPlayerBatter)
			{
				if(_position == "Pitcher") {
					g = GameObject.Find("UpScene/Pitcher");
				} else if(_position == "Catcher") {
					g = GameObject.Find("UpScene/Catcher");
				} else {
					g = GameObject.Find("ModelLoad/EnemyTeam");
				}
			} 
			else
			{
				if(_position == "Pitcher") {
					g = GameObject.Find("UpScene/Pitcher");
				} else if(_position == "Catcher") {
					g = GameObject.Find("UpScene/Catcher");
				} else {
					g = GameObject.Find("ModelLoad/MyTeam");
				}
			}
			
			if(g != null)
			{
				Transform player = g.transform.FindChild(_position);
				if (player != null)
				{
					var player_model = player.GetComponent<cMotionHandControl>();
					if (player_model != null)
					{
						b = player_model.GetLefty();
						bodyType = player_model.GetBody();
					}
				}
			}
		}
		
		cSceneDataSetting scene_setting = (cSceneDataSetting)o;
		cSceneDataSetting.cScnenData[] sceneData = scene_setting.SceneData;
		
		GameObject[] scene_model_data = null;
		System.Func<bool,int, GameObject[]> f = (left, body_type) =>
		{
			return (left && sceneData[body_type].SceneDataL != null) ?
					sceneData[body_type].SceneDataL : sceneData[body_type].SceneData;
		};
		scene_model_data = f(b, bodyType);
		if(scene_model_data == null) { scene_model_data = f(b, 0); bodyType = 0; }	//左右視点用データが設定されていない場合は右視点用、つまり標準を再生
		if(b) //左
		{
			for(int i=0;i<scene_model_data.Length; ++i)
			{
				if(scene_model_data[i]==null)	//左用データが設定されていない場合は右用データを再生
				{
					scene_model_data[i] = sceneData[bodyType].SceneData[i];
				}
			}
		}
		
		m_EventController.LoadSceneData(scene_model_data);
		
		m_DebugEvent.Add(_path);
	}
}
