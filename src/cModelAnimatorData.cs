/*
 * Holds animator controllers in an inspector array indexed by ModelType, so Pitcher reads slot 0
 * and Batter slot 1. A missing array or an out-of-range index returns null.
 */
using UnityEngine;

/// <summary>
/// モデル用アニメーションコントローラーの置き場(プレハブ Prefab/UI/ModelAnime に付く)
/// </summary>
public class cModelAnimatorData : MonoBehaviour
{
	/// <summary>
	/// モデルの種類(コントローラーの添字)
	/// </summary>
	public enum ModelType
	{
		Pitcher,
		Batter,
	}

	[SerializeField]
	private RuntimeAnimatorController[]	m_AnimeCtrl;		// ModelType 順

	public RuntimeAnimatorController GetAnimeCtrl( ModelType type )
	{
		return GetAnimeCtrl( (int)type );
	}

	public RuntimeAnimatorController GetAnimeCtrl( int index )
	{
		if( m_AnimeCtrl == null || index < 0 || index >= m_AnimeCtrl.Length )
		{
			return null;
		}
		return m_AnimeCtrl[ index ];
	}
}
