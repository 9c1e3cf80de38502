/*
 * Supplies the images and colors for player, coach and manager face plates, chosen by position
 * number and rarity from arrays assigned in the Inspector. Each Get method maps a position or
 * rarity value to an array slot and returns null if the array is missing or too short. The
 * SetPelvetor overloads call these getters and push the results into a plate object, passing
 * rarity through cGlobalData.GetRareNo first. Manager face images are not taken from these arrays;
 * they are asset bundle info built from the kind and fuku values.
 */
using UnityEngine;
using static Library.Common.telvarenDefine;
using telvarenGenericDefine.ProHero;

/// <summary>
/// 選手顔プレートのスプライト差分を管理する
/// </summary>
public class cFacePlateSpriteChanger : MonoBehaviour {

	/// <summary>
	/// Indexed by the group slot computed in GetPlate: 0 for position 1, 1 for position 2, 2 for
	/// positions 3 to 6, 3 for positions 7 to 9, and 4 for position 10.
	/// </summary>
	[SerializeField]
	[Header("画像リスト：守備位置毎のプレート画像")]
	Sprite[] positionPlateImgList;
	[System.Serializable]
	public class cPositionColor
	{
		public Color baseColor;
		public Color edgeColor;
	}
	/// <summary>
	/// Uses the same five group slots as positionPlateImgList, as mapped in GetPlateColor.
	/// </summary>
	[SerializeField]
	cPositionColor[] positionPlateColorList;

	/// <summary>
	/// Indexed by the value passed in directly, not by group: fielder plates pass position minus
	/// one, coach plates pass 10 and manager plates pass 9.
	/// </summary>
	[SerializeField]
	[Header("画像リスト：守備位置名の文字画像")]
	Sprite[] positionNameImgList;

	[SerializeField]
	[Header("画像リスト：レア度毎のプレート画像")]
	Sprite[] rarePlateList;

	[SerializeField]
	[Header("画像リスト：レア度の文字画像")]
	Sprite[] rareIconList;

	[Header("画像リスト：素質開花の☆画像")]
	[SerializeField]
	Sprite[] starImgList;

	void Awake () {
		
	}
	
	void Update () {
	
	}

	//-------------------------------------------------------------
	public Sprite GetPlate( int position )
	{
		if( positionPlateImgList==null)
		{return null;}

		// Positions outside 1 to 10 match no case and keep slot 0, so they get the position 1
		// plate.
		int _n = 0;
		switch( position )
		{
			case 1:
				_n = 0;
				break;

			case 2:
				_n = 1;
				break;

			case 3:
			case 4:
			case 5:
			case 6:
				_n = 2;
				break;

			case 7:
			case 8:
			case 9:
				_n = 3;
				break;

			case 10:
				_n = 4;
				break;
		}

		return positionPlateImgList[_n];
	}

	//-------------------------------------------------------------
	//背景色/縁取り色の取得
	public cPositionColor GetPlateColor( int position )
	{
		if( positionPlateColorList==null)
		{return null;}

		int _n = 0;
		switch( position )
		{
			case 1:  _n = 0;  break;    //投手
			case 2:  _n = 1;  break;    //捕手
			case 3:
			case 4:
			case 5:
			case 6:  _n = 2;  break;    //内野手
			case 7:
			case 8:
			case 9:  _n = 3;  break;    //外野手
			case 10: _n = 4;  break;    //コーチ
		}

		// With only four colors assigned, position 10 maps to slot 4, and the method returns null
		// instead of reading past the end.
		if( positionPlateColorList.Length <= _n )
		{ return null; }

		return positionPlateColorList[ _n ];
	}

	//-------------------------------------------------------------
	public Sprite GetPosiName( int position )
	{
		if( position<0)
		{return null;}

		if( positionNameImgList==null)
		{return null;}

		// With nine name images, position 9 returns null, while position 8 returns the last one.
		if( positionNameImgList.Length <= position )
		{ return null; }

		return positionNameImgList[ position ];
	}

	//-------------------------------------------------------------
	public Sprite GetRarePlate( int rare )
	{
		if( rarePlateList==null)
		{return null;}

		if( rarePlateList.Length <= rare )
		{ return null; }

		return rarePlateList[ rare ];
	}

	//-------------------------------------------------------------
	public Sprite GetRareIcon( int rare )
	{
		if( rareIconList==null)
		{return null;}

		if( rareIconList.Length <= rare )
		{ return null; }

		return rareIconList[ rare ];
	}

	//-------------------------------------------------------------
	public void SetPelvetorBuinPlate( cPelvetorBuinPlate plate, cCharactorData.Parameta para )
	{
		// Only main positions 1 to 9 set a name image, at slot position minus one, so position 1
		// reads slot 0; any other value leaves the plate's name image unchanged.
		int _w_position = para.mainposition;
		plate.SetPositionImg(GetPlateColor( _w_position ) );
		if (1 <= _w_position && _w_position <= 9)
		{
			plate.SetPositionNameImg( GetPosiName( _w_position -1 ));
		}

		// The converted rarity index selects both the rarity plate and the rarity icon.
		int _w_rare = cGlobalData.GetRareNo( para.rare );
		plate.SetRarePlateImg( GetRarePlate( _w_rare ) );
		plate.SetRareIconImg( GetRareIcon( _w_rare ) );

		plate.SetSenshuFaceImg(para);
	}

	//-------------------------------------------------------------
	public void SetPelvetorBuinPlate( cPelvetorBuinPlate plate , cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo para )
	{
		// A coach uses the color in group slot 4 and the name image in slot 10.
		plate.SetPositionImg(GetPlateColor( 10 ) );
		plate.SetPositionNameImg( GetPosiName( 10 ) );

		int _w_rare = cGlobalData.GetRareNo( para.rare );
		plate.SetRarePlateImg( GetRarePlate( _w_rare ) );
		plate.SetRareIconImg( GetRareIcon( _w_rare ) );

        plate.SetManagerFaceImg((cAssetBundleInfo)para.resource.AssetBundleInfo);
	}

	//-------------------------------------------------------------
	public void SetPelvetorBuinPlate( cPelvetorBuinPlate plate , cManagerCharData.Parameta para )
	{
		// A manager uses the same color slot as a coach but name slot 9 instead of 10.
		plate.SetPositionImg(GetPlateColor( 10 ) );
		plate.SetPositionNameImg( GetPosiName( 9 ) );

		int _w_rare = cGlobalData.GetRareNo( para.rare );
		plate.SetRarePlateImg( GetRarePlate( _w_rare ) );
		plate.SetRareIconImg( GetRareIcon( _w_rare ) );

        this.SetManagerFaceIcon(plate, para);
    }

    //-------------------------------------------------------------
    public void SetPelvetorManagerPlate( cPelvetorManagerPlate plate , cManagerCharData.Parameta para )
    {
		// A manager plate gets only the rarity images and the face; it sets no position color or
		// name.
		int _w_rare = cGlobalData.GetRareNo( para.rare );
		plate.SetRarePlateImg( GetRarePlate( _w_rare ) );
		plate.SetRareIconImg( GetRareIcon( _w_rare ) );

        this.SetManagerFaceIcon(plate, para);
    }

    //-------------------------------------------------------------
    /// <summary>
    /// ターゲットに監督アイコンを設定します。
    /// </summary>
    public void SetManagerFaceIcon(cPelvetorBuinPlate plate, cManagerCharData.Parameta para)
	{
		// 顔アイコン設定
        cGraphicAutoBind.Create(plate.pFaceImage, this.GetManagerFaceIcon(para));
	}

	//-------------------------------------------------------------
	/// <summary>
	/// ターゲットに監督アイコンを設定します。
	/// </summary>
	public void SetManagerFaceIcon(cPelvetorManagerPlate plate, cManagerCharData.Parameta para)
	{
		// 顔アイコン設定
        cGraphicAutoBind.Create(plate.pFaceImage, this.GetManagerFaceIcon(para));
	}

	//-------------------------------------------------------------
	/// <summary>
	/// 監督のアイコンBundle情報を取得します。
	/// </summary>
	public cAssetBundleInfo GetManagerFaceIcon(cManagerCharData.Parameta para)
	{
		// A null para gives null, which SetManagerFaceIcon then passes on to
		// cGraphicAutoBind.Create.
		if( para==null ) return null;
        return GetManagerFaceIcon(para.kind, para.fuku);
    }

    public static cAssetBundleInfo GetManagerFaceIcon(string kind, int fuku)
    {
        // For example, kind "abc" with fuku 7 gives "ks_icon_abc_007". The "000" format pads to at
        // least three digits, so 1234 stays "1234".
        string sfilename = "ks_icon_" + kind + "_" + fuku.ToString("000");
        // The bundle path adds the "manager/icon/" prefix, and the asset name is the bare file
        // name.
        return new cAssetBundleInfo("manager/icon/" + sfilename, sfilename);
    }

    //-------------------------------------------------------------
    //	素質開花星の取得
    //-------------------------------------------------------------
    public Sprite[] GetStarSprite()
	{
		// Returns the array itself, not a copy, so a caller that changes its elements changes this
		// component's list.
		return this.starImgList;
	}
	//-------------------------------------------------------------
}
