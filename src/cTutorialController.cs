/*
 * Connects the main tutorial's PlayMaker state machine with its on-screen helpers. A stage number
 * goes into the FSM variable TutorialSinkou, followed by a TRANSITION event; SetTutorialMask moves
 * the mask and pointer onto a target, and OnTutorialFinish hides them before sending TRANSITION
 * again.
 */
using UnityEngine;

/// <summary>
/// 本編チュートリアルの進行. 流れはFSM(pPlayMaker)、台詞は scriptPlayer が受け持つ.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Tutorial/TutorialController")]
public class cTutorialController : cMonoBehaviourEx
{
	[SerializeField, Header("チュートリアルの台詞")]
	private cAdvScriptPlayer	m_ScriptPlayer;

	[SerializeField, Header("操作させる場所を示すマスク")]
	private GameObject			m_Mask;

	[SerializeField, Header("操作の指示(指カーソル)")]
	private GameObject			m_Shiji;

	private PlayMakerFSM		m_PlayMaker;

	/// <summary> チュートリアルのFSM </summary>
	public PlayMakerFSM pPlayMaker
	{
		get
		{
			// The FSM component is fetched on first use and cached; if it is missing the property
			// stays null and the FSM calls below are skipped.
			if (m_PlayMaker == null) { m_PlayMaker = GetComponent<PlayMakerFSM>(); }
			return m_PlayMaker;
		}
	}

	/// <summary> チュートリアルの台詞 </summary>
	public cAdvScriptPlayer scriptPlayer { get { return m_ScriptPlayer; } }

	/// <summary>
	/// 進行: 段階番号をFSMの TutorialSinkou に入れて次へ進める
	/// </summary>
	public void OnTutorialSinkou(int id)
	{
		if (pPlayMaker == null) { return; }
		// The variable is set before the event is sent, so the transition the FSM takes sees the
		// new stage number.
		pPlayMaker.FsmVariables.GetFsmInt("TutorialSinkou").Value = id;
		pPlayMaker.SendEvent("TRANSITION");
	}

	/// <summary>
	/// 台詞の待ち(TutorialWait)を解いて続きを進める
	/// </summary>
	public void OnTutorialTextEvent()
	{
		if (m_ScriptPlayer != null) { m_ScriptPlayer.OnTutorialSinkou(); }
	}

	/// <summary>
	/// 操作の指示を消す
	/// </summary>
	public void OnTutorialShijiUnDisp()
	{
		if (m_Shiji != null) { m_Shiji.SetActive(false); }
	}

	/// <summary>
	/// マスクと指示を target の位置に出す
	/// </summary>
	public void SetTutorialMask(GameObject target)
	{
		if (target == null) { return; }

		if (m_Mask != null)
		{
			m_Mask.transform.position = target.transform.position;
			m_Mask.SetActive(true);
		}
		if (m_Shiji != null)
		{
			m_Shiji.transform.position = target.transform.position;
			m_Shiji.SetActive(true);
		}
	}

	/// <summary>
	/// 操作させていた段階を終えてFSMを次へ進める
	/// </summary>
	public void OnTutorialFinish()
	{
		if (m_Mask != null) { m_Mask.SetActive(false); }
		OnTutorialShijiUnDisp();
		if (pPlayMaker != null) { pPlayMaker.SendEvent("TRANSITION"); }
	}
}
