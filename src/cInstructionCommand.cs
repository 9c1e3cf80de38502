/*
 * Switches between two command panels and greys out or re-enables the special button on the panel
 * being shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class cInstructionCommand : MonoBehaviour
{
	// コマンド(ボタン番号). 打者は DEFAULT_B_BONE まで、投手はその後: 強振, ミート, バント, 待て, 必殺 / 直球, 変化球, ボール球, 必殺
	public enum CommandType { DEFAULT_B_BUNT, DEFAULT_B_HITTING, DEFAULT_B_SPEARED, DEFAULT_B_SCISSOR, DEFAULT_B_BONE, DEFAULT_P_FASTBALL, DEFAULT_P_VARIOUSBALL, DEFAULT_P_UNSCARED, DEFAULT_P_SPECIAL }
	// 表示するコマンド(SetActiveCommandType の _type)
	public enum CommandActive { BATTER, PITCHER }
	
	/// <summary>
	/// コマンドの表示オブジェクト
	/// </summary>
	public GameObject[] m_Command;

	public Image[] m_SpecialButtonColor;

	public EventTrigger[] m_ButtonUse;

	public cPlaySound[] m_ButtonSound;

	public GameObject[] m_DontUseText;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// _type 1 shows m_Command[0] and uses slot 0 of every button array; _type 0 shows m_Command[1]
	/// with slot 1. Any other value changes nothing, and the other panel is hidden after the chosen
	/// one is set up.
	/// </summary>
	public void SetActiveCommandType( int _type, bool _specialflg = true )
	{
		if( _type == 1 )
		{
			m_Command[0].SetActive( true );

			// 特殊・時間短縮ボタン処理
			if(_specialflg)
			{
				m_SpecialButtonColor[0].color = new Color( 1, 1, 1, 1 );
				m_ButtonUse[0].enabled = true;
				m_ButtonSound[0].enabled = true;
				m_DontUseText[0].SetActive( false );
			}
			else
			{
				// A false _specialflg tints the button grey, disables its EventTrigger and
				// cPlaySound so it neither reacts nor sounds, and shows the not-usable text.
				m_SpecialButtonColor[0].color = new Color( 0.54f, 0.54f, 0.54f, 1 );
				m_ButtonUse[0].enabled = false;
				m_ButtonSound[0].enabled = false;
				m_DontUseText[0].SetActive( true );
			}

			m_Command[1].SetActive( false );
		}
		else if( _type == 0 )
		{
			m_Command[1].SetActive( true );

			// 特殊・時間短縮ボタン処理
			if(_specialflg)
			{
				m_SpecialButtonColor[1].color = new Color( 1, 1, 1, 1 );
				m_ButtonUse[1].enabled = true;
				m_ButtonSound[1].enabled = true;
				m_DontUseText[1].SetActive( false );
			}
			else
			{
				m_SpecialButtonColor[1].color = new Color( 0.54f, 0.54f, 0.54f, 1 );
				m_ButtonUse[1].enabled = false;
				m_ButtonSound[1].enabled = false;
				m_DontUseText[1].SetActive( true );
			}

			m_Command[0].SetActive( false );	
		}
	}
}
