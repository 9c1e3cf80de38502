/*
 * Draws a row of star images, showing the first star_max of them and giving the first star of
 * those the filled sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 素質開花の星の表示. 最大数まで星を並べ、開花した数だけ塗った星にする.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/SoshituStarController")]
public class cSoshituStarController : MonoBehaviour
{
	[SerializeField]
	private Image[]	m_Stars;		// 星(左から)

	/// <summary>
	/// 星の表示. star_sprite は [0]:空の星 [1]:塗った星.
	/// </summary>
	public void SetStarActiveFlg(bool set_flg, Sprite[] star_sprite, int star = 0, int star_max = 0)
	{
		if (m_Stars == null) { return; }

		for (int i = 0; i < m_Stars.Length; i++)
		{
			if (m_Stars[i] == null) { continue; }

			// set_flg false hides every star; for example star 2 with star_max 5 shows five stars
			// with the first two filled, and sprites are only assigned to shown stars.
			bool active = set_flg && i < star_max;
			m_Stars[i].gameObject.SetActive(active);

			int sprite_no = (i < star) ? 1 : 0;
			if (active && star_sprite != null && sprite_no < star_sprite.Length)
			{
				m_Stars[i].sprite = star_sprite[sprite_no];
			}
		}
	}
}
