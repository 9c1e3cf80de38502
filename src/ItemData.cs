/*
 * Keeps the item inventory as a serializable list of item records that are filled from server
 * master entries, and looks records up by item id to read or change their name, count and use id.
 * cItemData wraps the list and scans it linearly for each lookup. SetItemCount and AddItemCount
 * change every entry sharing the id, while GetItemName and GetItemCount return the first match.
 * Counts stay within 0 to 999 when changed through AddCount or Use, but SetCount stores any value.
 * Icons are loaded either as sprites from one atlas or by binding the item's asset bundle info to
 * a component. cItemChusenData only owns three integer lists that Init empties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class cItemChusenData
{
	private List<int> randomRituList;
	private List<int> itemNumberList;
	private List<int> itemGetList;

	public cItemChusenData()
	{
		Init()	;
	}

	/// <summary>
	/// Each list is created only when null and then cleared, so repeated calls empty the existing
	/// lists without allocating new ones.
	/// </summary>
	public void Init()
	{
		if( randomRituList == null )
		{
			randomRituList	= new List<int>();
		}

		if( randomRituList != null )
		{
			randomRituList.Clear();
		}

		if( itemNumberList == null )
		{
			itemNumberList	= new List<int>();
		}
		
		if( itemNumberList != null )
		{
			itemNumberList.Clear();
		}


		if( itemGetList == null )
		{
			itemGetList	= new List<int>();
		}
		
		if( itemGetList != null )
		{
			itemGetList.Clear();
		}

	}
}

[Serializable]
public class cItemData
{
	[SerializeField]	
	private List<cItemDataBase>	itemdatalist;

	public cItemData()
	{
		Init()	;

	}


	public List<cItemDataBase> itemDataList
	{
		get { return this.itemdatalist; }
		set { this.itemdatalist= value; }
	}


	/// <summary>
	/// Goes through the itemDataList property, so the list is cleared in place and keeps its
	/// identity for anyone holding it.
	/// </summary>
	public void Init()
	{

		if( itemDataList == null )
		{
			itemDataList	= new List<cItemDataBase>();
		}
		itemDataList.Clear();
	}


	/// <summary>
	/// Unlike Init, this keeps existing entries and calls cSystem.DatabaseMgr.InitItemData only
	/// when the list is empty.
	/// </summary>
	public void InitMaster()
	{
		if( itemDataList == null )
		{
			itemDataList	= new List<cItemDataBase>();
			itemDataList.Clear();
		}
		if( itemDataList.Count <= 0 )
		{
			cSystem.DatabaseMgr.InitItemData();
		}
	}

	/// <summary>
	/// Returns the name of the first entry whose id matches, or an empty string when no entry
	/// matches or the list is null.
	/// </summary>
	public string GetItemName( int item_id )
	{
		if( itemDataList != null )
		{
			for( int i = 0; i < itemDataList.Count;i++  )
			{
				if( itemDataList[i].GetId() == item_id )
				{
					return itemDataList[i].GetName();
				}
			}
		}
		return string.Empty ;
	}


	/// <summary>
	/// The loop does not stop at the first match, so every entry with this id gets the count and
	/// use id; an unknown id changes nothing.
	/// </summary>
	public void SetItemCount( int item_id, int item_count, int use_id )
	{
		if( itemDataList != null )
		{
			for( int i = 0; i < itemDataList.Count;i++  )
			{
				if( itemDataList[i].GetId() == item_id )
				{
					// SetCount stores the value as given, without the 0 to 999 clamp that AddCount
					// applies.
					itemDataList[i].SetCount( item_count );
					itemDataList[i].SetUseId( use_id );
				}
			}
		}
	}


	public void AddItemCount( int item_id, int item_add )
	{
		if( itemDataList != null )
		{
			for( int i = 0; i < itemDataList.Count;i++  )
			{
				if( itemDataList[i].GetId() == item_id )
				{
					// Each matching entry clamps its own result, so adding 5 to a count of 997
					// gives 999.
					itemDataList[i].AddCount( item_add );
				}
			}
		}
	}


	/// <summary>
	/// A missing id and an owned count of zero both return 0.
	/// </summary>
	public int GetItemCount( int item_id )
	{
		if( itemDataList != null )
		{
			for( int i = 0; i < itemDataList.Count;i++  )
			{
				if( itemDataList[i].GetId() == item_id )
				{
					return itemDataList[i].GetCount();
				}
			}
		}
		return 0;
	}

	public int GetItemMax()
	{
		if( itemDataList != null )
		{
			return itemDataList.Count;
		}

		return 0;
	}




	public static Sprite LoadItemPlate()
	{
		return LoadItemIcon(-1);
	}



	/// <summary>
	/// A negative id selects ks_kyo_itm_a000. A non-negative id uses the item's icon asset name
	/// when the item and its icon resource exist, and otherwise keeps the default ks_kyo_itm_a001.
	/// </summary>
	public static Sprite LoadItemIcon(int item_id)
	{
		const string path = "Texture/Item/ItemIconAtlas";
		// The whole atlas is loaded on every call before the single sprite is picked out of it.
		var sprites = Resources.LoadAll<Sprite>(path);

		var spriteName = "ks_kyo_itm_a001";

		if (item_id >= 0)
		{
			var item = cSystem.DatabaseMgr.GetItem(item_id);
			if (item != null && item.icon_resource != null)
			{
				spriteName = item.icon_resource.asset_name;
			}
		}
		else
		{
			spriteName = "ks_kyo_itm_a000";
		}

		// Returns the first sprite whose name matches exactly, or null when none matches.
		return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
	}


	/// <summary>
	/// A negative id, an unknown item or a missing icon resource leaves the component untouched.
	/// </summary>
	public static void LoadItemIcon(Component cmp, int item_id)
	{
		if (item_id >= 0)
		{
			var item = cSystem.DatabaseMgr.GetItem(item_id);
			if (item != null && item.icon_resource != null)
			{
				cGraphicAutoBind.Create(cmp, item.icon_resource.AssetBundleInfo);
			}
		}
	}

}



[Serializable]
public class cItemDataBase
{
	public const int EFFECT_RECOVERY_KP		= 1;	//	// 体力回復
	public const int EFFECT_RECOVERY_KIAI	= 2;	//	// 気合回復
	public const int EFFECT_RECOVERY_BP		= 3;	//	// ボディポイント回復
	public const int EFFECT_CURE_INJURY		= 11;	//	// 怪我を治す
	public const int EFFECT_SHIAI_STATUS	= 21;	//	// 試合ステータスアップ
	public const int EFFECT_TRAINING_KORITU	= 22;	//	// 稽古効率アップ
	public const int EFFECT_GET_EXP			= 31;	//	// 貯経験値（貯金獲得）
	
	public const int EFFECT_GACHA_SENSHU	= 101;	//	// 選手Ｒガチャチケット
	public const int EFFECT_GACHA_MANAGER	= 102;	//	// 監督Ｒガチャチケット
	public const int EFFECT_GACHA_FRIEND	= 103;	//	// フレンドガチャチケット

	public const int EFFECT_GACHA_SENSHU_SR	= 104;	//	// 選手ＳＲガチャチケット
	public const int EFFECT_GACHA_MANAGER_SR= 105;	//	// 監督ＳＲガチャチケット
	
	public const int EFFECT_GACHA_SENSHU_SSR= 106;	//	// 選手ＳＳＲガチャチケット
	public const int EFFECT_GACHA_MANAGER_SSR= 107;	//	// 監督ＳＳＲガチャチケット
	
	public const int EFFECT_GACHA_SENSHU_UR	= 108;	//	// 選手ＵＲガチャチケット
	public const int EFFECT_GACHA_MANAGER_UR= 109;	//	// 監督ＵＲガチャチケット


	[SerializeField]
	private int id;
	[SerializeField]
	private int img;
	[SerializeField]	
	private string name;
	[SerializeField]
	private string setumei;
	[SerializeField]
	private int type;
	[SerializeField]
	private int effect;
	[SerializeField]
	private int value;

	[SerializeField]
	private int count;



	// アイコンリソース(challengeMatching用)
	private cServerConnectManager.cResourceInfo icon_resource;

	// 使用したアイテムのユーザーのシリアルコード(challengeMatching用)
	private int use_id;

	/// <summary>
	/// The type values are distinct powers of two, so each one takes its own bit.
	/// </summary>
	public static readonly int ITEM_TYPE_SHOUHI	= 1;	//	消費
	public static readonly int ITEM_TYPE_COACH	= 2;	//	コーチ
	public static readonly int ITEM_TYPE_KAKUSEI= 4;		//	覚醒
	public static readonly int ITEM_TYPE_GACHA	= 8;	//	ガチャ
	public static readonly int ITEM_TYPE_EVENT	= 16;	//　イベント
	public static readonly int ITEM_TYPE_TAMASI	= 32;	//	タマシ
	public static readonly int ITEM_TYPE_SONOTA	= 64;	//	その他


	public cItemDataBase()
	{
		Init()	;
	}

	public void Init()
	{
		id			= 0;
		img			= 0;
		name		= string.Empty;
		setumei		= string.Empty;
		// A fresh record defaults to a consumable item with the KP recovery effect.
		type		= ITEM_TYPE_SHOUHI;
		effect		= EFFECT_RECOVERY_KP;
		value		= 0;
		count		= 0;
	}


	/// <summary>
	/// This overload does not set icon_resource or use_id, and it stores the count without
	/// clamping.
	/// </summary>
	public void Init
	(
		int		_id
		, int	_img
		, string _name
		, string _setumei
		, int	_type
		, int	_effect
		, int	_value
		,int _count	
	)
	{
		id			= _id;
		img			= _img;
		name		= _name;
		setumei		= _setumei;
		type		= _type;
		effect		= _effect;
		value		= _value;
		count		= _count;
	}


	public void SetCount( int set_cnt )
	{
		count	= set_cnt;
	}


	public void Use()
	{
		AddCount( -1 );
	}

	/// <summary>
	/// The result is clamped to the range 0 to 999. For example, 998 plus 5 is 1003 and is stored
	/// as 999, while 0 minus 1 is stored as 0.
	/// </summary>
	public void AddCount( int add_cnt )
	{
		count += add_cnt;

		if( count < 0 )
		{
			count	= 0;
		}
		else if( count > 999 )
		{
			count = 999;
		}
	}


	public int GetId()
	{
		return id;
	}

	public int GetImg()
	{
		return img;
	}

	public string GetName()
	{
		return name;
	}

	public string GetSetumei()
	{
		return setumei;
	}

	public int GetItemType()
	{
		return type;
	}

	public int GetEffect()
	{
		return effect;
	}

	public int GetValue()
	{
		return value;
	}

	public int GetCount()
	{
		return count;
	}

	/// <summary>
	/// img is not assigned here and keeps its previous value, while count and use_id are reset to
	/// 0.
	/// </summary>
	public void SetData( cServerConnectManager.cMasterItemInfo set_data )
	{
		id			= set_data.id			;							// アイテムID(マスタＩＤ)
		name		= set_data.name			;									// アイテム名
		setumei		= set_data.description	;						// アイテム説明
		type		= set_data.type			;								// アイテムタイプ
		effect		= set_data.effect		;							// アイテム効果
		value		= set_data.value		;							// 変動値
		count		= 0;
		
		// アイコンリソース
		icon_resource = set_data.icon_resource;

		// 使用したアイテムのユーザーのシリアルコード(challengeMatching用)
		use_id = 0;
	}

	// 使用したアイテムのユーザーのシリアルコードセット(challengeMatching用)
	public void SetUseId(int set_id)
	{
		use_id = set_id;
	}

	// 使用したアイテムのユーザーのシリアルコードゲット(challengeMatching用)
	public int GetUseId()
	{
		return use_id;
	}
}
