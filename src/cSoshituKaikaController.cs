/*
 * Holds the character chosen for blossoming, a player or a manager but not both, and keeps the
 * face plate in step with that choice. Each OnSetKaikaData overload clears the other kind before
 * refreshing the face, and SelectCharaFaceUpdate switches the player and manager icon objects and
 * sets the matching face image. AnimeWakeUp and AnimeClose only show or hide the animation object.
 */
using UnityEngine;

/// <summary>
/// 素質開花画面. 開花させる選手(またはマネージャー)を持ち、その顔と開花アニメを表示する.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Pelvetor/SoshituKaikaController")]
public class cSoshituKaikaController : MonoBehaviour
{
	[SerializeField, Header("開花させる選手/マネージャーの顔")]
	private cFacePlate	m_SelectFace;

	[SerializeField, Header("開花アニメ")]
	private GameObject	m_AnimeObj;

	private cCharactorData.Parameta		m_KaikaSensyu;
	private cManagerCharData.Parameta	m_KaikaManager;

	/// <summary>
	/// 開花させる選手を受け取る
	/// </summary>
	public void OnSetKaikaData(cCharactorData.Parameta para)
	{
		m_KaikaSensyu	= para;
		m_KaikaManager	= null;
		SelectCharaFaceUpdate();
	}

	/// <summary>
	/// 開花させるマネージャーを受け取る
	/// </summary>
	public void OnSetKaikaData(cManagerCharData.Parameta para)
	{
		m_KaikaSensyu	= null;
		m_KaikaManager	= para;
		SelectCharaFaceUpdate();
	}

	/// <summary>
	/// 開花させる選手(マネージャーを選んでいればnull)
	/// </summary>
	public cCharactorData.Parameta GetSelectBaseSensyu()
	{
		return m_KaikaSensyu;
	}

	/// <summary>
	/// 選んでいる選手/マネージャーの顔を表示し直す(開花の結果を反映する)
	/// </summary>
	public void SelectCharaFaceUpdate()
	{
		if (m_SelectFace == null) { return; }

		// Both icon objects are set before any image change, so with neither kind selected both
		// end up hidden and no image is changed.
		m_SelectFace.SetActiveSenshuIconObj(m_KaikaSensyu != null);
		m_SelectFace.SetActiveManagerIconObj(m_KaikaManager != null);
		if (m_KaikaSensyu != null)
		{
			m_SelectFace.ChangeSenshuFaceImg(m_KaikaSensyu);
		}
		else if (m_KaikaManager != null)
		{
			m_SelectFace.ChangeManagerFaceImg(cFacePlateSpriteChanger.GetManagerFaceIcon(m_KaikaManager.kind, m_KaikaManager.fuku));
		}
	}

	public void AnimeWakeUp()
	{
		if (m_AnimeObj != null) { m_AnimeObj.SetActive(true); }
	}

	public void AnimeClose()
	{
		if (m_AnimeObj != null) { m_AnimeObj.SetActive(false); }
	}
}
