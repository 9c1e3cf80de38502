/*
 * Shows the in-game skill activation band and aura. InitSkillList hides every band and the aura;
 * SetSkillList writes the name into the band chosen by type, mirrors it horizontally for left-side
 * players and shows it; ShowEffectAura turns the aura on separately.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 試合中のスキル発動演出(スキル名の帯とオーラ).
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Game/SkillController")]
public class cSkillController : MonoBehaviour
{
	private const int TYPE_PITCHER	= 0;	// 投手(direction: 投げ手 0右 1左)
	private const int TYPE_BATTER	= 1;	// 打者(direction: 投手の投げ手, batter_direction: 打席 0右 1左 2両)
	/// <summary>
	/// The type values are used as indices into m_SkillBand and m_SkillName, so a defence band only
	/// shows if both arrays have at least four entries.
	/// </summary>
	private const int TYPE_DEFENCE	= 3;	// 守備(direction: 1一塁方向 3三塁方向)

	[SerializeField]
	private GameObject[]	m_SkillBand;		// 種別ごとのスキル名の帯(種別の値が添字)
	[SerializeField]
	private Text[]			m_SkillName;		// 帯のスキル名(同じ添字)
	[SerializeField]
	private GameObject		m_EffectAura;		// オーラ

	/// <summary>
	/// 演出を全て消す
	/// </summary>
	public void InitSkillList()
	{
		if (m_SkillBand != null)
		{
			foreach (GameObject band in m_SkillBand)
			{
				if (band != null) { band.SetActive(false); }
			}
		}
		if (m_EffectAura != null) { m_EffectAura.SetActive(false); }
	}

	/// <summary>
	/// 発動したスキルの帯を出す. 帯は選手の利き側に向ける(左なら左右反転).
	/// </summary>
	public void SetSkillList(cSkill.eEffect[] effects, string skill_name, int type, int direction, int batter_direction = 0)
	{
		if (effects == null || m_SkillBand == null || type < 0 || type >= m_SkillBand.Length || m_SkillBand[type] == null) { return; }

		GameObject band = m_SkillBand[type];
		if (m_SkillName != null && type < m_SkillName.Length && m_SkillName[type] != null)
		{
			m_SkillName[type].text = skill_name;
		}

		Vector3 scale = band.transform.localScale;
		// Taking Abs first makes the result independent of earlier calls: a band left mirrored
		// (scale.x -1) is set back to +1 for a right-side player instead of being flipped again.
		scale.x = Mathf.Abs(scale.x) * (IsLeft(type, direction, batter_direction) ? -1.0f : 1.0f);
		band.transform.localScale = scale;
		band.SetActive(true);
	}

	/// <summary>
	/// オーラを出す
	/// </summary>
	public void ShowEffectAura()
	{
		if (m_EffectAura != null) { m_EffectAura.SetActive(true); }
	}

	/// <summary>
	/// Returns true when the band should be mirrored; any type outside the three constants falls
	/// through to false.
	/// </summary>
	private static bool IsLeft(int type, int direction, int batter_direction)
	{
		switch (type)
		{
			case TYPE_PITCHER:	return direction == 1;
			// 両打ちは投手の逆の打席に立つ
			case TYPE_BATTER:	return batter_direction == 2 ? direction == 0 : batter_direction == 1;
			case TYPE_DEFENCE:	return direction == 3;
		}
		return false;
	}
}
