/*
 * Gives UI and animation callbacks parameterless methods, each sending one fixed event
 * (TRANSITION, BACK or SWITCH_1 to SWITCH_5) to the PlayMakerFSM on this GameObject. Each call
 * looks the FSM up with GetComponent. Several methods send the same event, so a call's effect
 * depends on the FSM's current state and its transition for that event.
 */
using UnityEngine;
using Library.Common;

public class cGameTransition : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//-------------------------------
	// ここから手動トランジション用関数
	//-------------------------------

	// カットイン1
	public void ChengeSceneCutin()
	{
		// Throws when no PlayMakerFSM is on this GameObject, as do all the methods below.
		GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
	}

		// コマンド
		public void ChengeSceneComand()
		{
			GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
		}
		
		// 結果
		public void ChengeSceneResult()
		{
			// Switch2 and ChengeSwitch2 send the same SWITCH_2 event.
			GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
		}

		// 特殊
		public void ChengeSceneSpecial()
		{
			// ChengeSceneTime below sends this same SWITCH_3 event.
			GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
		}

		// 時間短縮
		public void ChengeSceneTime()
		{
		    GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
		}

		// ウインドウアップ
		public void ChengeSceneUpWindow()
		{
		    GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
		}


		// 特殊・終了
		public void ChengeEndBatterSkill()
		{
		    GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
		}

	public void ChengeSceneChange()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
	}

	public void Back()
	{
		GetComponent<PlayMakerFSM>().SendEvent("BACK");
	}

	//---------------------------
	// 一般用。ごり押し
	//---------------------------

	public void Switch2()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
	}

	public void ChengeTransition()
	{
		GetComponent<PlayMakerFSM>().SendEvent("TRANSITION");
	}

	public void ChengeSwitch1()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_1");
	}

	public void ChengeSwitch2()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_2");
	}

	public void ChengeSwitch3()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_3");
	}

	public void ChengeSwitch4()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_4");
	}

	public void ChengeSwitch5()
	{
		GetComponent<PlayMakerFSM>().SendEvent("SWITCH_5");
	}
}
