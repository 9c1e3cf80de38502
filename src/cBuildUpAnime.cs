/*
 * Shows material faces for a build-up animation. SetFaceData fills the serialized face slots in
 * order, players first and then coaches. SetStartAnimeNo and AnimeWakeUp show only the slots from
 * the start number up to the count.
 */
using System.Collections.Generic;
using UnityEngine;
using Library.Common;

/// <summary>
/// 強化合成のアニメ. 素材の選手・コーチの顔を並べて合成を見せる.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Pelvetor/BuildUpAnime")]
public class cBuildUpAnime : MonoBehaviour
{
	[SerializeField, Header("素材の顔(並び順)")]
	private cFacePlate[]	m_SozaiFace;

	private int		m_AnimeCount;		// 合成する素材の数
	private int		m_AnimeNo;			// 最初に合成する素材

	/// <summary>
	/// 素材の顔を設定. 選手を先に、続けてコーチを並べる.
	/// </summary>
	public void SetFaceData(List<cCharactorData.Parameta> sensyu_list, List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> coach_list, cFacePlateSpriteChanger changer)
	{
		if (m_SozaiFace == null) { return; }

		int index = 0;
		if (sensyu_list != null)
		{
			foreach (var para in sensyu_list)
			{
				// Once the slots run out, the method stops and drops the remaining players and all
				// coaches.
				if (index >= m_SozaiFace.Length) { return; }
				cFacePlate face = m_SozaiFace[index++];
				// A null slot still uses up an index, so later entries shift past it.
				if (face == null) { continue; }
				face.SetActiveSenshuIconObj(true);
				face.SetActiveManagerIconObj(false);
				face.ChangeSenshuFaceImg(para);
			}
		}
		if (coach_list != null)
		{
			foreach (var coach in coach_list)
			{
				if (index >= m_SozaiFace.Length) { return; }
				cFacePlate face = m_SozaiFace[index++];
				// A coach without a resource still uses a slot, which keeps whatever it showed
				// before.
				if (face == null || coach == null || coach.resource == null) { continue; }
				face.SetActiveSenshuIconObj(false);
				face.SetActiveManagerIconObj(true);
				face.ChangeManagerFaceImg((telvarenDefine.cAssetBundleInfo)coach.resource.AssetBundleInfo);
			}
		}
	}

	/// <summary>
	/// 合成する素材の数と最初の素材を設定. 数を超える顔は隠す.
	/// </summary>
	public void SetStartAnimeNo(int count, int start_no)
	{
		m_AnimeCount	= count;
		m_AnimeNo		= start_no;
		UpdateFace();
	}

	/// <summary>
	/// アニメ開始
	/// </summary>
	public void AnimeWakeUp()
	{
		gameObject.SetActive(true);
		// Re-applies the range after activation; before SetStartAnimeNo both values are 0, so
		// every face is hidden.
		UpdateFace();
	}

	public void AnimeClose()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 最初の素材から素材の数までの顔だけを表示
	/// </summary>
	private void UpdateFace()
	{
		if (m_SozaiFace == null) { return; }
		for (int i = 0; i < m_SozaiFace.Length; i++)
		{
			// Count acts as an end index: count 4 and start 1 on six slots shows slots 1 to 3, and
			// a start at or past count hides all of them.
			if (m_SozaiFace[i] != null) { m_SozaiFace[i].gameObject.SetActive(m_AnimeNo <= i && i < m_AnimeCount); }
		}
	}
}
