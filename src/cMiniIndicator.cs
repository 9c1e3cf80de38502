/*
 * Mirrors the game count into a small scoreboard each frame: strike, ball and out lamps, occupied
 * bases, inning number, which side is batting and both scores. Update reads everything from
 * m_GameMain, while Start fills the team names once from an object looked up by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class cMiniIndicator : MonoBehaviour
{
	[SerializeField]
	private cGameMain	m_GameMain;
	[SerializeField]
	private GameObject[] m_StrikeCount;
	[SerializeField]
	private GameObject[] m_BallCount;
	[SerializeField]
	private GameObject[] m_OutCount;
	[SerializeField]
	private GameObject[] m_Base;

	[SerializeField]
	private Text	m_IningText;
	[SerializeField]
	private Text[]	m_IndicatorTeamText;
	[SerializeField]
	private GameObject[]	m_IndicatorBat;
	[SerializeField]
	private Text[]	m_IndicatorPoint;
	[SerializeField]
	private GameObject[]	m_IndicatorDOF;

	// Use this for initialization
	void Start ()
	{
		// Team names come from the object named BaseBallGameMain, not from the serialized
		// m_GameMain that Update uses.
		cGameMain _GameMain = GameObject.Find("BaseBallGameMain").GetComponent<cGameMain>();
		if (_GameMain != null)
		{
			m_IndicatorTeamText[0].text = _GameMain.GetTeamName(0);
			m_IndicatorTeamText[1].text = _GameMain.GetTeamName(1);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_GameMain != null)
		{
			cBaseBallMain.Count _Count;

			if ((_Count = m_GameMain.GetBaseBallMainCount()) != null)
			{
				// Lamps light in order up to the count: with strike 2 and three lamps, lamps 0 and
				// 1 show and lamp 2 hides. The ball and out lamps below work the same way.
				for (int i = 0; i < m_StrikeCount.Length; i++)
				{
					if (i < _Count.strike)
					{
						m_StrikeCount[i].SetActive(true);
					}
					else
					{
						m_StrikeCount[i].SetActive(false);
					}
				}

				for (int i = 0; i < m_BallCount.Length; i++)
				{
					if (i < _Count.ball)
					{
						m_BallCount[i].SetActive(true);
					}
					else
					{
						m_BallCount[i].SetActive(false);
					}
				}

				for (int i = 0; i < m_OutCount.Length; i++)
				{
					if (i < _Count.outcount)
					{
						m_OutCount[i].SetActive(true);
					}
					else
					{
						m_OutCount[i].SetActive(false);
					}
				}

				// Every base is cleared first so a base that has been left no longer shows.
				for (int i = 0; i < m_Base.Length; i++)
				{
					m_Base[i].SetActive(false);
				}

				// runner is a bit mask: bit 1 lights m_Base[0], bit 2 m_Base[1], bit 4 m_Base[2],
				// so runner 5 lights m_Base[0] and m_Base[2].
				if ((_Count.runner & 1) != 0)
				{
					m_Base[0].SetActive(true);
				}
				if ((_Count.runner & 2) != 0)
				{
					m_Base[1].SetActive(true);
				}
				if ((_Count.runner & 4) != 0)
				{
					m_Base[2].SetActive(true);
				}

				// Integer division pairs ining values: 0 and 1 show 1, 2 and 3 show 2.
				m_IningText.text = ((_Count.ining + 2) / 2).ToString ();

				// Even ining marks side 0, odd marks side 1; the DOF markers below switch on the
				// same parity.
				if (_Count.ining % 2 == 0)
				{
					m_IndicatorBat[0].SetActive(true);
					m_IndicatorBat[1].SetActive(false);
				}
				else
				{
					m_IndicatorBat[0].SetActive(false);
					m_IndicatorBat[1].SetActive(true);
				}

				m_IndicatorPoint[0].text = _Count.scoreall[0].ToString ();
				m_IndicatorPoint[1].text = _Count.scoreall[1].ToString ();

				if (_Count.ining % 2 == 0)
				{
					m_IndicatorDOF[0].SetActive(true);
					m_IndicatorDOF[1].SetActive(false);
				}
				else
				{
					m_IndicatorDOF[0].SetActive(false);
					m_IndicatorDOF[1].SetActive(true);
				}
			}
		}
	}
}
