/*
 * Runs a two-mode tutorial screen that lets the player select a single member plate.
 * SetTutoStartMode resets the selection and shows only the panel for the chosen mode.
 * OnSelectBuinCheck gates each new selection against the count of selected ids,
 * LastTouchBuinCheckSensyu keeps only one plate selected, and OnNyubuSelect adds or removes the
 * character id. OnTutoEnd sets the mode's tutorial flag in cGlobalData, saves user data and hides
 * the screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 強化指導・素質開花のチュートリアル画面. 部員プレートを一人だけ選ばせる.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Tutorial/PelvetorTutorialController")]
public class cPelvetorTutorialController : MonoBehaviour
{
	private const int TUTO_MODE_KYOUKA		= 0;	// 強化指導
	private const int TUTO_MODE_SOSHITU		= 1;	// 素質開花
	private const int SELECT_MAX			= 1;	// 選べる人数

	[SerializeField, Header("モードごとの画面(0:強化指導 1:素質開花)")]
	private GameObject[]	m_ModeObj;

	private int					m_TutoMode = TUTO_MODE_KYOUKA;
	private List<int>			m_SelectCharId = new List<int>();	// 選んでいる部員
	private cPelvetorBuinPlate	m_LastTouchSensyu;					// 最後に選んだプレート

	/// <summary>
	/// チュートリアル開始. 選択を空にしてモードの画面を出す.
	/// </summary>
	public void SetTutoStartMode(int mode)
	{
		m_TutoMode = mode;
		m_SelectCharId.Clear();
		m_LastTouchSensyu = null;

		if (m_ModeObj == null) { return; }
		for (int i = 0; i < m_ModeObj.Length; i++)
		{
			// Panels are matched to the mode by array index, so a mode outside the array hides
			// every panel.
			if (m_ModeObj[i] != null) { m_ModeObj[i].SetActive(i == m_TutoMode); }
		}
	}

	/// <summary>
	/// チュートリアルを閉じる(画面の終了ボタン). 既読にして次から出さない.
	/// </summary>
	public void OnTutoEnd()
	{
		// A mode other than TUTO_MODE_KYOUKA or TUTO_MODE_SOSHITU sets no flag but still saves and
		// closes the screen.
		if (m_TutoMode == TUTO_MODE_KYOUKA)
		{
			cGlobalData.tutorialModeKyoukaFlg = true;
		}
		else if (m_TutoMode == TUTO_MODE_SOSHITU)
		{
			cGlobalData.tutorialModeSoshituFlg = true;
		}
		cGlobalData.SaveUserData();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 部員プレートを選べるか. 外す時(sel_ok=false)はいつでも可.
	/// </summary>
	public bool OnSelectBuinCheck(int char_id, bool mane_flg, bool sel_ok)
	{
		if (!sel_ok) { return true; }
		// With SELECT_MAX at 1, a second id can be selected only after the first one has been
		// removed through OnNyubuSelect.
		return m_SelectCharId.Count < SELECT_MAX;
	}

	/// <summary>
	/// 一人だけ選ぶので、別のプレートを選んだら前のプレートの選択を外す. 同じプレートなら記憶を消す.
	/// </summary>
	public void LastTouchBuinCheckSensyu(cPelvetorBuinPlate set_buin)
	{
		if (m_LastTouchSensyu != null && set_buin != m_LastTouchSensyu)
		{
			// 前のプレートの選択解除は、このメソッドとOnNyubuSelect(-1)を呼び返す
			m_LastTouchSensyu.OnSelectBuin();
		}

		// If the nested call made by OnSelectBuin comes back here with the old plate, it first
		// resets the field to null, and this line then stores the new plate; touching the same
		// plate again stores null.
		m_LastTouchSensyu = (set_buin != m_LastTouchSensyu) ? set_buin : null;
	}

	/// <summary>
	/// 選択の増減(add_cnt: 1選ぶ -1外す)
	/// </summary>
	public void OnNyubuSelect(int char_id, int add_cnt)
	{
		if (add_cnt > 0)
		{
			// The Contains check keeps repeated select calls from counting one id twice and
			// filling the single slot.
			if (!m_SelectCharId.Contains(char_id)) { m_SelectCharId.Add(char_id); }
		}
		else if (add_cnt < 0)
		{
			// Removing an id that is not present does nothing, and an add_cnt of 0 changes
			// nothing.
			m_SelectCharId.Remove(char_id);
		}
	}
}
