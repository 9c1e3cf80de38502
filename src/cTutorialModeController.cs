/*
 * Shows a per-screen explanation page chosen by a mode number and cleans up when it closes. The
 * caller sets the mode and optionally an end callback; OnTutorialActiveCheck then shows the page
 * at that index or, if there is no page, ends at once. OnTutorialEnd marks the mode read where it
 * has a flag, hides the object and runs the callback a single time.
 */
using UnityEngine;

/// <summary>
/// 画面ごとの説明(チュートリアルモード). モード番号の説明ページを表示し、閉じたら既読にして終了処理を呼ぶ.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Tutorial/TutorialModeController")]
public class cTutorialModeController : MonoBehaviour
{
	/// <summary> 説明を閉じた時の処理 </summary>
	public delegate void CallBackEndAction();

	private const int MODE_NONE				= -1;
	private const int MODE_DORAFT			= 1;	// ドラフト
	private const int MODE_PELVETOR_TOP		= 2;	// 寮TOP
	private const int MODE_PELVETOR_CARD	= 3;	// カード一覧
	private const int MODE_PELVETOR_PRO		= 4;	// プロ選手
	private const int MODE_TENBU			= 5;	// 転部
	private const int MODE_BIG_ORDER		= 8;	// ビッグリーグのオーダー
	private const int MODE_BIG_LEAGUE		= 12;	// ビッグリーグTOP

	[SerializeField, Header("モード番号ごとの説明ページ")]
	private GameObject[]	m_ModePage;

	private int					m_Mode = MODE_NONE;
	private CallBackEndAction	m_EndAction;

	public void SetTutorialMode(int mode)
	{
		m_Mode		= mode;
		// Setting a mode drops any earlier callback, so SetTutorialEndAction has to be called
		// after it.
		m_EndAction	= null;
	}

	public void SetTutorialMode(cTutorialConstant.eTutoarialType type)
	{
		// The enum value is used directly as the page index, so MissionMenuExpl maps to page 0.
		SetTutorialMode((int)type);
	}

	public void SetTutorialModeDoraft()			{ SetTutorialMode(MODE_DORAFT); }
	public void SetTutorialModePelvetorTop()	{ SetTutorialMode(MODE_PELVETOR_TOP); }
	public void SetTutorialModePelvetorCard()	{ SetTutorialMode(MODE_PELVETOR_CARD); }
	public void SetTutorialModePelvetorPro()	{ SetTutorialMode(MODE_PELVETOR_PRO); }
	public void SetTutorialModeTenbu()			{ SetTutorialMode(MODE_TENBU); }
	public void SetTutorialModeBigOrder()		{ SetTutorialMode(MODE_BIG_ORDER); }

	public void SetTutorialEndAction(CallBackEndAction end_action)
	{
		m_EndAction = end_action;
	}

	/// <summary>
	/// モードが設定されていれば説明を始める. 説明ページの無いモードはそのまま終える.
	/// </summary>
	public void OnTutorialActiveCheck()
	{
		if (m_Mode == MODE_NONE) { return; }

		if (GetPage(m_Mode) == null)
		{
			OnTutorialEnd();
			return;
		}

		gameObject.SetActive(true);
		ShowPage();
	}

	/// <summary>
	/// 説明を閉じる(ページの閉じるボタン). 既読にしてから終了処理を呼ぶ.
	/// </summary>
	public void OnTutorialEnd()
	{
		// The read flag is set before m_Mode is reset, because SetReadFlag needs the mode that is
		// closing.
		SetReadFlag(m_Mode);
		m_Mode = MODE_NONE;
		gameObject.SetActive(false);

		// The field is cleared before the call, so a callback that registers a new end action
		// keeps it instead of having it wiped.
		CallBackEndAction end_action = m_EndAction;
		m_EndAction = null;
		if (end_action != null) { end_action(); }
	}

	private void OnEnable()
	{
		// Pages are refreshed whenever the object is enabled, including when OnTutorialActiveCheck
		// activates it.
		ShowPage();
	}

	/// <summary>
	/// 今のモードのページだけ表示
	/// </summary>
	private void ShowPage()
	{
		if (m_ModePage == null) { return; }
		for (int i = 0; i < m_ModePage.Length; i++)
		{
			// The page index equals the mode number; with MODE_NONE (-1) every page is hidden.
			if (m_ModePage[i] != null) { m_ModePage[i].SetActive(i == m_Mode); }
		}
	}

	private GameObject GetPage(int mode)
	{
		return (m_ModePage != null && mode >= 0 && mode < m_ModePage.Length) ? m_ModePage[mode] : null;
	}

	/// <summary>
	/// 画面ごとの既読フラグ(falseの間は画面を開くたびに説明する)
	/// </summary>
	private static void SetReadFlag(int mode)
	{
		switch (mode)
		{
			case MODE_PELVETOR_TOP:		cGlobalData.tutorialModePelvetorTopFlg	= true; break;
			case MODE_PELVETOR_CARD:	cGlobalData.tutorialModePelvetorCardFlg	= true; break;
			case MODE_PELVETOR_PRO:		cGlobalData.tutorialModePelvetorProFlg	= true; break;
			case MODE_TENBU:			cGlobalData.tutorialModeTenbuFlg		= true; break;
			case MODE_BIG_ORDER:		cGlobalData.tutorialModeBigOrderFlg		= true; break;
			case MODE_BIG_LEAGUE:		cGlobalData.tutorialModeBigLeagueFlg	= true; break;
			// Modes without a flag, such as MODE_DORAFT, return here without saving.
			default: return;
		}
		cGlobalData.SaveUserData();
	}
}
