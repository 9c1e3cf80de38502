/*
 * Maps a finisher id to a sprite from the inspector list. It looks up the finisher in the database
 * and takes its sprite name, or "none" when no finisher is found. It then returns the first sprite
 * with that name.
 */
using UnityEngine;
using Library.Common;
using System;

public class cFavoriteChanger : MonoBehaviour
{
	[SerializeField]
	[Header("必殺技画像リスト")]
	Sprite[] m_FavoriteImgList;

	void Awake()
	{	}

	void Update()
	{	}


	/// <summary>
	/// Gets the favorite image.
	/// </summary>
	/// <returns>The favorite image.</returns>
	/// <param name="finisher_id">Finisher identifier.</param>
	public Sprite GetFavoriteImg( int finisher_id )
	{
		int num = 0;

		if ( this.m_FavoriteImgList == null )
			{ return null; }

		if ( this.m_FavoriteImgList.Length == 0 )
			{ return null; }

		string key = string.Empty;
		cServerConnectManager.cMasterFinisherInfo finisher = cSystem.DatabaseMgr.GetFinisher(finisher_id);
		if (finisher == null) {
			key = "none";
		} else {
			key = finisher.resource.sprite_name;
		}

		// With no match, num stays 0, so the first sprite in the list is returned.
		for (int i = 0; i < this.m_FavoriteImgList.Length; i++) {
			if (this.m_FavoriteImgList[i].name.Equals(key)) {
				num = i;
				break;
			}
		}

		if (this.m_FavoriteImgList.Length <= num) {
			num = 0;
		}
		return this.m_FavoriteImgList[num];
	}
}
