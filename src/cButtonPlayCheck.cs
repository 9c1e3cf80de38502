/*
 * Enables the sibling Button only while this object's horizontal scale lies within the range set
 * by SetPointMin and SetPointMax; bounds left unset accept any scale.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 回転メニューのアイコンボタン. 拡大率が指定の範囲(正面に来た時の大きさ)にある間だけ押せる.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/ButtonPlayCheck")]
public class cButtonPlayCheck : MonoBehaviour
{
	private float	m_PointMin = float.MinValue;
	private float	m_PointMax = float.MaxValue;
	private Button	m_Button;

	public void SetPointMin(float point)
	{
		m_PointMin = point;
	}

	public void SetPointMax(float point)
	{
		m_PointMax = point;
	}

	private void LateUpdate()
	{
		// The Button is looked up once and cached; with no Button on the object, the check does
		// nothing.
		if (m_Button == null) { m_Button = GetComponent<Button>(); }
		if (m_Button == null) { return; }

		// 位置と拡大率はcGamenaiMainIconRotate.Updateで決まるので、その後で判定する
		float scale = transform.localScale.x;
		m_Button.interactable = (m_PointMin <= scale && scale <= m_PointMax);
	}
}
