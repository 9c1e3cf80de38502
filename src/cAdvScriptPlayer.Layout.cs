/*
 * Applies script commands to the adventure screen: colour lookup, full-screen fades and fills,
 * wipes, character portraits, backgrounds, emotion marks, typed dialogue text and label jumps.
 * SetFade and SetWipe set the fade image or wipe object at once and record flags plus per-step
 * increments (fadeAdd, wipeAdd) rather than animating here. ShowChar adds still-loading portrait
 * binders to charLoadWait, and CmdTextUpdate will not type text until that list has drained from
 * the front. The tatieCharName fields written by ShowChar and cleared by DelChar and TatieDelAll
 * are read by SetEmotion to shift the mark for one character.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System;
using System.Text;

using Library.Common;

/// <summary>
/// ADV ViewScript
/// </summary>
/// <remarks> *****ADVレイアウト管理 *****</remarks>
public partial class cAdvScriptPlayer : cMonoBehaviourEx
{
	/// <summary>
	/// カラー名から、Colorの取得
	/// </summary>
	/// <remarks>
	/// <para>パラメータから該当するColorを取得する</para>
	/// </remarks>
	/// <returns>取得Color</returns>
	public Color GetEventColor( string color_value )
	{
		// デフォルトは黒
		Color def_color = Color.black;

		// コマンドに記載された色
		switch( color_value ) {
			// Each colour accepts its full name or a one-letter code; black uses "k" so that "b"
			// stays free for blue.
			case "black": case "k":		def_color = Color.black;	break;
			case "red": case "r":		def_color = Color.red;		break;
			case "green": case "g":		def_color = Color.green;	break;
			case "blue": case "b":		def_color = Color.blue;		break;
			case "yellow": case "y":	def_color = Color.yellow;	break;
			case "cyan": case "c":		def_color = Color.cyan;		break;
			// Pink and orange have no Unity preset, so they are built from RGB components with
			// alpha left at 1.
			case "pink": case "p":		def_color = new Color( 1.0f , 0.5f , 0.64f );		break;	// pink
			case "orange": case "o":	def_color = new Color( 1.0f , 0.6f , 0.0f );		break;	// orange
			case "magenta": case "m":	def_color = Color.magenta;	break;
			default:
			// The default label shares the white case, so a null string, an empty string or any
			// unlisted name returns white, not the black set above.
			case "white": case "w":		def_color = Color.white;	break;
		}

		return def_color;
	}

	/// <summary>
	/// フェードのセット
	/// </summary>
	/// <remarks>
	/// <para>フェードの開始情報をセットする</para>
	/// </remarks>
	/// <returns>次のシナリオに進むTure Falseis</returns>
	public bool SetFade( cCommandData command_data , int fade_type )
	{
		// 不正
		if ( command_data == null ) {
			// A missing command returns false, the same result as an instant fade, so the caller
			// does not wait on a fade that never started.
			return false;
		}

		// Time is used as a step count: fadeAdd below is its reciprocal, so zero or a negative
		// value cannot be divided and takes the instant path.
		int time = command_data.GetTime();

		// wipe解除
		ClearWipe();

		// 静止
		if ( time <= 0 ) {
			if ( fade_type == FADE_TYPE_FADEIN ) {
				// An instant fade-in leaves the fade image fully transparent, while an instant
				// fade-out paints it opaque in the command's colour.
				SetClearFill();
			}
			else {
				SetFill( command_data );
			}

			return false;
		}

		// 変数の初期化
		fadeFlg = true;
		fadeType = fade_type;

		// フェードのアルファ値
		if ( fadeType == FADE_TYPE_FADEIN ) {
			// Fade-in starts opaque and fade-out starts transparent, so alpha always begins at the
			// end opposite the target.
			fadeAlpha = 1.0f;
		}
		else {
			fadeAlpha = 0.0f;
		}

		// Per-step alpha change; for example time 50 gives 0.02, so 50 steps cover the full range
		// from 0 to 1.
		fadeAdd = (1.0f / ((float)(time)));

		// イベントパラメータからカラー取得
		string color_value = command_data.GetValue();
		Color fade_color = GetEventColor( color_value );

		// フェードアルファ反映
		fade_color.a = fadeAlpha;

		// フェード画像がある場合は強制的にFillにする
		if ( fadeImg != null ) {
			// The image is forced to a full, left-origin fill so an earlier wipe or partial fill
			// cannot leave part of the screen uncovered.
			fadeImg.color = fade_color;
			fadeImg.fillOrigin = 0;
			fadeImg.fillAmount = 1.0f;
		}

		// True signals that a timed fade was started and is now tracked by fadeFlg.
		return true;
	}

	/// <summary>
	/// 画面全体を塗りつぶす
	/// </summary>
	/// <remarks>
	/// <para>画面全体を指定色で塗りつぶす</para>
	/// </remarks>
	public void SetFill( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			// Without a command there is no colour to read, so the image is left as it is.
			return;
		}

		// イベントパラメータからカラー取得
		string color_value = command_data.GetValue();
		Color fade_color = GetEventColor( color_value );

		// フェードのアルファ値
		fade_color.a = 1.0f;

		// Only colour and fill amount are set; fillOrigin keeps whatever value it had before.
		if ( fadeImg != null ) {
			fadeImg.color = fade_color;
			fadeImg.fillAmount = 1.0f;
		}
	}

	/// <summary>
	/// 塗装ありの透明
	/// </summary>
	/// <remarks>
	/// <para>塗装ありの透明</para>
	/// </remarks>
	public void SetClearFill()
	{
		// Black with alpha 0 keeps the image fully filled but invisible, so a later fade only
		// needs to change alpha.
		Color fade_color = Color.black;

		// フェードのアルファ値
		fade_color.a = 0.0f;

		if ( fadeImg != null ) {
			fadeImg.color = fade_color;
			fadeImg.fillAmount = 1.0f;
		}
	}

	/// <summary>
	/// ワイプのセット
	/// </summary>
	/// <remarks>
	/// <para>ワイプの開始情報をセットする</para>
	/// </remarks>
	public void SetWipe( cCommandData command_data , int wipe_type )
	{
		// 不正
		if ( command_data == null ) {
			// A null command leaves both the wipe and the fade image untouched.
			return;
		}

		// Time again acts as a step count; a value of zero or less shows the final filled state
		// straight away.
		int time = command_data.GetTime();

		// Wipe初期化
		SetClearFill();

		// 静止
		if ( time <= 0 ) {
			// An instant wipe becomes an opaque fill in the command's colour, and wipeFlg is never
			// set.
			SetFill( command_data );
			return;
		}

		wipeFlg = true;
		wipeType = wipe_type;
		// The step size spreads the travel between positions 0 and 2706 over time steps; for
		// example time 100 gives 27.06 per step.
		wipeAdd = (2706.0f / ((float)(time)));
		// The counter restarts so a new wipe is not affected by steps counted for an earlier one.
		wipeCnt = 0;

		// イベントパラメータからカラー取得
		string color_value = command_data.GetValue();
		Color fade_color = GetEventColor( color_value );

		// Wipeのアルファ値
		fadeAlpha = 1.0f;
		fade_color.a = fadeAlpha;

		// Wipe画像がある場合は強制的にWipe
		if ( wipeObject != null ) {
			if ( wipeType == WIPE_TYPE_WIPEIN ) {
				// Wipe-in starts at 0; every other type starts at 2706, the same rest position
				// that ClearWipe uses.
				wipePos = 0;
			}
			else {
				wipePos = 2706;
			}
			// Wipe位置を反映
			Vector3 wipe_scale = wipeObject.transform.localPosition;
			// Only x is replaced; y and z of the local position stay as they were.
			wipe_scale.x = wipePos;
			wipeObject.transform.localPosition = wipe_scale;
		}
	}

	/// <summary>
	/// ワイプクリア情報
	/// </summary>
	/// <remarks>
	/// <para>Wipeクリア情報</para>
	/// </remarks>
	public void ClearWipe()
	{
		// 変数の初期化
		wipeFlg = false;
		// Resetting to 2706 puts the wipe object back at its rest position and clears the running
		// state, which SetFade relies on before it fades.
		wipePos = 2706;
		wipeCnt = 0;

		// Wipeの位置
		if ( wipeObject != null ) {
			Vector3 clear_scale = wipeObject.transform.localPosition;
			clear_scale.x = wipePos;
			wipeObject.transform.localPosition = clear_scale;
		}
	}

	/// <summary>
	/// キャラクター立ち絵表示
	/// </summary>
	/// <remarks>
	/// <para>ｔａｔｉｅファイル名を受け取って、表示情報を残しておく</para>
	/// </remarks>
	public void ShowChar( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			// With no command nothing is shown, and UpdateNafudaTatie is not called.
			return;
		}

		string face_value = command_data.GetFace();
		string pos_value = command_data.GetPos();


		Debug.Log ("ShowChar *********");

		// posにタグ情報からイメージオブジェクトを設定
		Image charImg = null;
		// A quoted value such as "\"name\"" has its first and last characters removed and is then
		// passed through GetSpecialName; values shorter than two characters are used as they are.
		string tatieFileName = command_data.GetValue();
		if ( tatieFileName.Length >= 2 ) {
			string first_str = tatieFileName.Substring( 0 , 1 );
			if ( first_str == "\"" ) {
				// ダブルクォート除去
				string text_filename = tatieFileName.Substring( 1 , tatieFileName.Length - 2 );

				// (1)特殊名に該当するかどうか
				text_filename = GetSpecialName( text_filename );

				tatieFileName = text_filename;
			}
		}

		// Position codes are single letters in either case; any other code leaves charImg null, so
		// nothing is loaded.
		if ( pos_value == "l" || pos_value == "L" ) {
			if ( tatieObjL != null ) {
				tatieObjL.SetActive( true );
				charImg = tatieObjL.GetComponent<Image>();
				// The name is stored before the "kotyou" to "koutyou" rename below, so SetEmotion
				// still sees "kotyou" for this slot.
				tatieCharNameL = tatieFileName;
				// Horizontal offset for the slot: -222 on the left, 0 in the centre and 222 on the
				// right.
				tatiePosx = -222f;
			}
		}
		else if ( pos_value == "c" || pos_value == "C" ) {
			if ( tatieObjC != null ) {
				tatieObjC.SetActive( true );
				charImg = tatieObjC.GetComponent<Image>();
				tatieCharNameC = tatieFileName;
				tatiePosx = 0f;
			}
		}
		else if ( pos_value == "r" || pos_value == "R" ) {
			if ( tatieObjR != null ) {
				tatieObjR.SetActive( true );
				charImg = tatieObjR.GetComponent<Image>();
				tatieCharNameR = tatieFileName;
				tatiePosx = 222f;
			}
		}

		if( charImg != null ) {
			Debug.Log ("ShowChar charImg != null");

			// Face codes outside the switch keep the Normal face.
			telvarenDefine.eManagerFaceType faceType = telvarenDefine.eManagerFaceType.Normal;
			switch( face_value ) {
				case	"futu":		faceType = telvarenDefine.eManagerFaceType.Normal;	break;
				case	"metu":		faceType = telvarenDefine.eManagerFaceType.Smug;		break;
				case	"oko":
				case	"ika":		faceType = telvarenDefine.eManagerFaceType.Angry;	break;
				case	"wara":		faceType = telvarenDefine.eManagerFaceType.Joy;		break;
				case	"kana":		faceType = telvarenDefine.eManagerFaceType.Trouble;	break;
				case	"odo":		faceType = telvarenDefine.eManagerFaceType.Surprise;	break;
				case	"niga":		faceType = telvarenDefine.eManagerFaceType.Comfort;	break;
				case	"tere":		faceType = telvarenDefine.eManagerFaceType.Blush;	break;
			}
			// The costume number comes from managerData when present and is 0 otherwise.
			int fuku = 0;
			if ( managerData != null ) {
				fuku = managerData.fuku;
			}
			// These characters always use costume 0; "kotyou" also has its asset name changed,
			// giving "manager/koutyou_0".
			if( tatieFileName == "kotyou" ) {
				tatieFileName = "koutyou";
				fuku = 0;
			}else if( tatieFileName == "ryoko" ) {
				fuku = 0;
			}else if( tatieFileName == "anemo" ) {
				fuku = 0;
			}else if( tatieFileName == "hanako" ) {
				fuku = 0;
			}

			//*****************************************************
			// 非表示の状態でLoadする
			//*****************************************************
			((Behaviour)(charImg)).enabled = false;

			//*****************************************************
			// 立ち絵のバインド生成
			//*****************************************************
			cManagerBind binder = cManagerBind.Create(
				charImg , 
				"manager/" + tatieFileName + "_" + fuku ,	
				tatieFileName + "_" + fuku ,
				// 顔アニメ指定 
				faceType 
			);

			// ロード終わっていないならロード待ちリストに積んでおく
			if ( !(binder.IsLoadFinished) ) {
				// CmdTextUpdate holds back text until every binder queued here reports that it has
				// finished loading.
				charLoadWait.Add( binder );
			}

			// On completion the rect is resized to the sprite's pixel size and the portrait is
			// placed at local (0, -294); for example a sprite 700 pixels tall adds 56 to
			// tatiePosy.
			binder.OnLoadFinished = ( obj ) =>
			{
				if( obj == null ) return;

				Image img = obj.GetComponent<Image>();
				if ( img == null || img.sprite == null ) return;

				// サイズをイラストに合わせる
				Vector2 rtsize;
				rtsize = new Vector2( img.sprite.rect.width , img.sprite.rect.height );	// サイズをPNGに合わせる
				img.rectTransform.sizeDelta = rtsize;

				tatiePosy += ( ( img.sprite.rect.height - 588 ) / 2 );

				float pivot_x = ( tatiePosx + 640 ) / 1280;
				Vector3 tatie_localpos = Vector3.zero;
				tatie_localpos.z = 0;
				tatie_localpos.y = -294;
				img.rectTransform.localPosition = tatie_localpos;
			};
		}
		else {
			Debug.Log ("ShowChar charImg == null");
		}

		// アイコンの姿勢更新
		UpdateNafudaTatie();
	}

	/// <summary>
	/// 背景の画像ファイル名反映
	/// </summary>
	/// <remarks>
	/// <para>背景の画像ファイル名のセットから、画像反映</para>
	/// </remarks>
	public void ShowBg( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			// Names shorter than two characters are ignored, which also keeps ShowBg(string) from
			// taking a substring of an empty name.
			return;
		}

		string bgName = command_data.GetValue();
		if ( bgName.Length >= 2 ) {
			ShowBg( bgName );
		}
	}

	/// <summary>
	/// Callers must pass at least one character, because the first character is read at once to
	/// look for a leading quote.
	/// </summary>
	public void ShowBg( string bgName )
	{
		// 「で囲まれているかどうか？
		string firstStr = bgName.Substring( 0 , 1 );
		Debug.Log( "00 setBG  firstStr:" + firstStr );

		// ダブルクォートで囲まれているなら前後を除去する
		if( firstStr == "\"" ) {
			// ダブルクォート除去
			string text_filename = bgName.Substring( 1 , bgName.Length - 2 );

			// (1)特殊名に該当するかどうか
			bgName = GetSpecialName( text_filename );
		}

		// 固定背景のイメージ取得
		if( backgroundKoteiObj != null ) {
			// The fixed background image is looked up again on every call rather than cached.
			backgroundKoteiImg = backgroundKoteiObj.GetComponent<Image>();
		}

		Debug.Log("11 setBG eventbgName:" + eventbgName + " bgName:" + bgName);

		// 背景を消して暗くする
		if ( bgName.Equals( "shadow" ) ) {
			// "shadow" hides all background layers and sets a half-transparent black (alpha 128)
			// effect overlay, then returns without changing eventbgName.
			if ( backgroundKoteiObj != null ) {
				backgroundKoteiObj.SetActive( false );
			}
			backgroundMoveFlg = false;
			for ( int moveIdx = 0 ; moveIdx < backgroundMoveObj.Length ; moveIdx++ ) {
				backgroundMoveObj[moveIdx].SetActive( backgroundMoveFlg );
			}
			if ( backEffectImg != null ) {
				backEffectImg.color = new Color32( 0 , 0 , 0 , 128 );
			}
			return;
		}

		// 背景なし
		if ( bgName.Equals( "none" ) ) {
			// "none" hides the same layers but makes the overlay fully transparent.
			if ( backgroundKoteiObj != null ) {
				backgroundKoteiObj.SetActive( false );
			}
			backgroundMoveFlg = false;
			for ( int moveIdx = 0 ; moveIdx < backgroundMoveObj.Length ; moveIdx++ ) {
				backgroundMoveObj[moveIdx].SetActive( backgroundMoveFlg );
			}
			if ( backEffectImg != null ) {
				backEffectImg.color = new Color32( 0 , 0 , 0 , 0 );
			}
			return;
		}

		// Any real background turns the fixed layer back on and clears the overlay that "shadow"
		// may have left.
		if ( backgroundKoteiObj != null ) {
			backgroundKoteiObj.SetActive( true );
		}
		if ( backEffectImg != null ) {
			backEffectImg.color = new Color32( 0 , 0 , 0 , 0 );
		}

		// ファイル名で背景の数を決めて、配列から持ってくるのと、配列になかったら
		// ロードするやり方でロードタイムの少ないものから始めます。

		//***********************************
		// ファイル名決め打ちがシンドイので、置換して対応
		//***********************************

		int bgnum = 0;
		// After the prefix is removed, a three-character remainder is read as a decimal number;
		// "ks_kyo_bg_012" gives "012", digit values 0*100 + 1*10 + 2*1 = 12, and after the
		// decrement index 11.
		string tmpStr = bgName.Replace( "ks_kyo_bg_" , string.Empty );
		int filenamelength = tmpStr.Length;
		int keta = 1;
		int i;
		int getnum = 0;

		if ( filenamelength == 3 ) {
			for ( i = 1 ; i < filenamelength ; i++ ) {
				keta *= 10;
			}

			for ( ; 0 < filenamelength ; filenamelength-- , keta /= 10 ) {
				string chr = tmpStr.Substring( i - filenamelength , 1 );

				// A character that is not a digit counts as 0 in its place, so "01x" gives 10 and
				// index 9.
				if ( Int32.TryParse( chr , out getnum ) == false ) {
					getnum = 0;
				}
				bgnum += keta * getnum;
			}

			bgnum--;
		}
		else {
			// Names that do not leave exactly three characters fall back to index 5, and the name
			// itself is replaced with "ks_kyo_bg_006".
			bgnum = 5;
			bgName = "ks_kyo_bg_006";
		}

		backgroundMoveFlg = false;
		// Only these table indices have a scrolling layer; every other background leaves the
		// moving objects hidden.
		if ( bgnum == 4 || bgnum == 5 || bgnum == 6 || bgnum == 7 || bgnum == 11 || bgnum == 13 || bgnum == 14 || bgnum == 15 ) {
			backgroundMoveFlg = true;
		}

		// 背景格納に空きがあるなら、槽に格納
		if ( backgroundImgList != null && bgnum < backgroundImgList.Length && bgnum >= 0 ) {
			// Sprites load lazily and stay cached in backgroundImgList, so each index is read from
			// Resources only once; atlas entries pick one sprite by index.
			if ( backgroundKoteiImg != null ) {
				if ( backgroundImgList[bgnum] == null ) {
					if ( ADV_SCRIPT_BG_IMG_FILE[bgnum].isAtlas == 1 ) {
						// アトラスからスプライト取得
						Sprite[] tmpSpr = Resources.LoadAll<Sprite>( "Texture/background/" + ADV_SCRIPT_BG_IMG_FILE[bgnum].name );
						backgroundImgList[bgnum] = tmpSpr[ADV_SCRIPT_BG_IMG_FILE[bgnum].index];
					}
					else {
						backgroundImgList[bgnum] = Resources.Load<Sprite>( "Texture/background/" + ADV_SCRIPT_BG_IMG_FILE[bgnum].name ) as Sprite;
					}
				}

				backgroundKoteiImg.sprite = backgroundImgList[bgnum];
			}
		}

		Debug.Log("22 setBG eventbgName:" + eventbgName + " bgName:" + bgName);

		// 同背景なら、動く背景の表示だけ更新して終了
		if ( eventbgName == bgName ) {
			for ( i = 0 ; i < backgroundMoveObj.Length ; i++ ) {
				backgroundMoveObj[i].SetActive( backgroundMoveFlg );
			}
			return;
		}

		// 読み込んだ背景ファイル名
		eventbgName = bgName;

		// 背景移動の初期化
		backgroundMoveSpd = 0.26666668f;
		// A new background restarts scrolling from position 0 at the fixed speed.
		backgroundMovePos = 0;

		// 動く背景の設定
		for ( i = 0 ; i < backgroundMoveObj.Length ; i++ ) {
			backgroundMoveObj[i].SetActive( backgroundMoveFlg );

			// Every moving object gets the same sprite, loaded once into backgroundMoveImgList in
			// the same way as the fixed layer.
			if ( backgroundMoveObj[i] != null && backgroundMoveFlg == true ) {
				// 画像があって、動く背景ならば
				backgroundMoveImg = backgroundMoveObj[i].GetComponent<Image>();
				if ( backgroundMoveImgList[bgnum] == null ) {
					if ( ADV_SCRIPT_BG_MOVE_IMG_FILE[bgnum].isAtlas == 1 ) {
						// アトラスからスプライト取得
						Sprite[] tmpSpr = Resources.LoadAll<Sprite>( "Texture/background/" + ADV_SCRIPT_BG_MOVE_IMG_FILE[bgnum].name );
						backgroundMoveImgList[bgnum] = tmpSpr[ADV_SCRIPT_BG_MOVE_IMG_FILE[bgnum].index];
					}
					else {
						backgroundMoveImgList[bgnum] = Resources.Load<Sprite>( "Texture/background/" + ADV_SCRIPT_BG_MOVE_IMG_FILE[bgnum].name ) as Sprite;
					}
				}

				backgroundMoveImg.sprite = backgroundMoveImgList[bgnum];
			}
		}
	}

	/// <summary>
	/// 背景更新
	/// </summary>
	private void UpdateBackground()
	{
		// Scrolling runs only while the current background is one of the moving ones chosen in
		// ShowBg.
		if ( !backgroundMoveFlg ) return;

		// 動く背景の更新
		if ( backgroundMoveObj != null ) {
			backgroundMovePos += backgroundMoveSpd;
			if( backgroundMovePos >= BACKGROUND_MOVE_MAX ) {
				// Subtracting rather than resetting to zero keeps any overshoot and holds the
				// position between 0 and BACKGROUND_MOVE_MAX.
				backgroundMovePos -= BACKGROUND_MOVE_MAX;
			}

			for ( int i = 0 ; i < backgroundMoveObj.Length ; i++ ) {
				// Object i sits i widths to the left of the first, so the copies tile next to each
				// other as the position wraps.
				backgroundMoveObj[i].SetLocalPositionX( backgroundMovePos - (BACKGROUND_MOVE_MAX * i) );
			}
		}
	}

	/// <summary>
	/// アイコン更新
	/// </summary>
	private void UpdateIcon()
	{
	}

	/// <summary>
	/// アイコン非表示
	/// </summary>
	public void UndispIcon()
	{
	}

	/// <summary>
	/// キャラクター立ち絵非表示
	/// </summary>
	/// <remarks>
	/// <para>指定位置の立ち絵とエモーションを非表示にする</para>
	/// </remarks>
	public void DelChar( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			return;
		}

		string face_value = command_data.GetFace();
		string pos_value = command_data.GetPos();

		// 非アクティブにする
		if ( pos_value == "l" || pos_value == "L" ) {
			// Clearing the stored name also stops SetEmotion from applying the "kotyou" offset to
			// this slot.
			tatieObjL.SetActive( false );
			tatieCharNameL = string.Empty;
			DelEmotion("l");           
		}
		else if ( pos_value == "c" || pos_value == "C" ) {
			tatieObjC.SetActive( false );
			tatieCharNameC = string.Empty;
			DelEmotion("c"); 
		}
		else if ( pos_value == "r" || pos_value == "R" ) {
			tatieObjR.SetActive( false );
			tatieCharNameR = string.Empty;
			DelEmotion("r"); 
		}
		else if ( pos_value == "a" || pos_value == "A" ) {
			// "a" clears all three slots; any other code does nothing.
			TatieDelAll();
		}
	}

	//////////////////////////////////////////////////////////////
	/// All立ち絵(aオブジェクト全て)非表示処理
	//////////////////////////////////////////////////////////////
	public void TatieDelAll()
	{
		// 非アクティブにする
		tatieObjL.SetActive( false );
		// This touches all three portrait objects and their emotion marks together, whatever their
		// current state.
		tatieObjC.SetActive( false );
		tatieObjR.SetActive( false );

		tatieCharNameL = string.Empty;
		tatieCharNameC = string.Empty;
		tatieCharNameR = string.Empty;

		// エモーションの消去
		DelEmotion("l");           
		DelEmotion("c"); 
		DelEmotion("r"); 
	}

	/// <summary>
	/// キャラクターエモーション表示
	/// </summary>
	public void SetEmotion( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			return;
		}

		string face_value	= command_data.GetValue();
		string pos_value	= command_data.GetPos();
    
		// none または空なら非表示にする
		if( face_value == "none" || face_value == string.Empty ) {
			// 非アクティブにする
			if ( pos_value == "l" || pos_value == "L" ) {
				emotionDaizaObjL.SetActive( false );     
			}
			else if ( pos_value == "c" || pos_value == "C" ) {
				emotionDaizaObjC.SetActive( false );				
			}
			else if ( pos_value == "r" || pos_value == "R" ) {
				emotionDaizaObjR.SetActive( false );      
			}
			else if ( pos_value == "a" || pos_value == "A" ) {
				emotionDaizaObjL.SetActive( false ); 
				emotionDaizaObjC.SetActive( false ); 
				emotionDaizaObjR.SetActive( false ); 
			}
		}
		else {
			GameObject emo_daiza = null;
			cAdvEmotion emo_effect = null;
			GameObject emo_tatie = null;
			Vector3 tmpVec3 = Vector3.zero;
			float emopos = 0;
			float emopos2 = 0;
			float emo_x_adjust = -40;
			float emo_y_adjust = 0;

			if ( pos_value == "l" || pos_value == "L" ) {
				emotionDaizaObjL.SetActive( false );
				// Turning the object off and on again runs its disable and enable callbacks, so a
				// mark that is already showing starts over.
				emotionDaizaObjL.SetActive( true );

				emo_effect = emotionDaizaObjL.GetComponent<cAdvEmotion>();
				emo_daiza = emotionDaizaObjL;
				emo_tatie = emotionDaizaObjL;
				// Mark positions are x 20, 242 and 464 for left, centre and right, with y 530
				// becoming 170 after the 360 offset below.
				emopos = 20;
				emopos2 = 530;

				Image tmpimg = emotionDaizaObjL.GetComponent<Image>();
				if ( tatieCharNameL == "kotyou" ) {
					// Only "kotyou" gets an adjustment, moving the mark 40 to the left; the left
					// slot ends up at x -20, and the y adjustment is 0.
					emopos += emo_x_adjust;
					emopos2 += emo_y_adjust;
				}
			}
			else if ( pos_value == "c" || pos_value == "C" ) {
				emotionDaizaObjC.SetActive( false );
				emotionDaizaObjC.SetActive( true );

				emo_effect = emotionDaizaObjC.GetComponent<cAdvEmotion>();
				emo_daiza = emotionDaizaObjC;
				emo_tatie = emotionDaizaObjC;
				emopos = 242;
				emopos2 = 530;

				Image tmpimg = emotionDaizaObjC.GetComponent<Image>();

				if ( tatieCharNameC == "kotyou" ) {
					emopos += emo_x_adjust;
					emopos2 += emo_y_adjust;
				}
			}
			else if ( pos_value == "r" || pos_value == "R" ) {
				emotionDaizaObjR.SetActive( false );
				emotionDaizaObjR.SetActive( true );

				emo_effect = emotionDaizaObjR.GetComponent<cAdvEmotion>();
				emo_daiza = emotionDaizaObjR;
				emo_tatie = emotionDaizaObjR;
				emopos = 464;
				emopos2 = 530;

				Image tmpimg = emotionDaizaObjR.GetComponent<Image>();
				if ( tatieCharNameR == "kotyou" ) {
					emopos += emo_x_adjust;
					emopos2 += emo_y_adjust;
				}
			}

			// With "a" or an unknown position no object is chosen, so the show path does nothing.
			if ( emo_effect != null ) {
				if ( face_value == "surprise" || face_value == "odo" ) {
					// Each emotion has two accepted spellings, maps to animation ids 0 to 6 and
					// plays sound effects SE_020 to SE_026 in the same order.
					emo_effect.SetAnimeId( 0 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_020" , cAudioManager.eSoundType.SE );
				}
				else if ( face_value == "question" || face_value == "gimo" ) {
					emo_effect.SetAnimeId( 1 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_021" , cAudioManager.eSoundType.SE );
				}
				else if ( face_value == "smile" || face_value == "wara" ) {
					emo_effect.SetAnimeId( 2 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_022" , cAudioManager.eSoundType.SE );
				}
				else if ( face_value == "fine" || face_value == "goki" ) {
					emo_effect.SetAnimeId( 3 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_023" , cAudioManager.eSoundType.SE );
				}
				else if ( face_value == "sad" || face_value == "oti" || face_value == "kana" ) {
					emo_effect.SetAnimeId( 4 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_024" , cAudioManager.eSoundType.SE );
				}
				else if ( face_value == "piko" || face_value == "hira" ) {
					emo_effect.SetAnimeId( 5 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_025" , cAudioManager.eSoundType.SE );
				}
				else if ( face_value == "tara" || face_value == "ase" ) {
					emo_effect.SetAnimeId( 6 );
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_026" , cAudioManager.eSoundType.SE );
				}

				float emoX = (emopos + 640) / 1280;
				float emoY = emopos2 / 720;
                
				// The mark is placed even when the face name matched no animation, but then no
				// animation id is set and no sound plays.
				tmpVec3.x = emopos;
				tmpVec3.y = emopos2-360;
				tmpVec3.z = 0;
				emo_tatie.transform.localPosition = tmpVec3;
			}
		}
	}

	/// <summary>
	/// キャラクターエモーション非表示
	/// </summary>
	/// <remarks>
	/// <para>所定位置においているエモーションオブジェクトを非アクティブにする</para>
	/// </remarks>
	public void DelEmotion( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			return;
		}

		string face_value = command_data.GetFace();
		string pos_value = command_data.GetPos();

		// 非アクティブにする
		if ( pos_value == "l" || pos_value == "L" ) {
			// Each branch goes through the string overload, which skips any slot whose object is
			// null.
			DelEmotion( "l" );
		}
		else if ( pos_value == "c" || pos_value == "C" ) {
			DelEmotion( "c" );
		}
		else if ( pos_value == "r" || pos_value == "R" ) {
			DelEmotion( "r" );
		}
		else if ( pos_value == "a" || pos_value == "A" ) {
			DelEmotion( "l" );
			DelEmotion( "c" );
			DelEmotion( "r" );        
		}
		else {
			// An unrecognised position behaves like "a" and clears all three marks.
			DelEmotion( "l" );
			DelEmotion( "c" );
			DelEmotion( "r" );
		}
	}

	/// <summary>
	/// 感情の削除
	/// </summary>
	public void DelEmotion( string del_pos )
	{
		// The three checks are independent, but a given code matches at most one of them; "a"
		// matches none.
		if ( del_pos == "l" || del_pos == "L" ){
			if ( emotionDaizaObjL != null ) {
				emotionDaizaObjL.SetActive( false );
			}
		}

		if( del_pos == "c" || del_pos == "C" ){
			if ( emotionDaizaObjC != null ) {
				emotionDaizaObjC.SetActive( false );
			}
		}

		if ( del_pos == "r" || del_pos == "R" ){
			if ( emotionDaizaObjR != null ) {
				emotionDaizaObjR.SetActive( false );
			}
		}
	}

	/// <summary>
	/// テキスト表示コマンドの更新
	/// </summary>
	/// <remarks>
	/// <para>スキップ処理とテキスト送り</para>
	/// </remarks>
	public void CmdTextUpdate()
	{
		// 選択肢表示中
		if ( sentakusiFlg ) return;

		// Text only advances while no choice is on screen and a message is active.
		if ( !messageFlg ) {
			return;
		}

		// キャラオブジェクトがすべてロードされるまで待つ
		while( charLoadWait.Count > 0 ){
			// Binders are taken off in order, and the first unfinished one stops this call, so a
			// later binder that finished early still waits behind it.
			if( charLoadWait[0].IsLoadFinished ) {
				charLoadWait.RemoveAt( 0 );
			}
			else {
				return;
			}
		}

		try {
			// スキップ処理
			if ( skipFlg ) {
				skipWait++;
				// While skipping, work happens only on every fifth call: the whole message is
				// shown at once, or the next message is started if it is already fully shown.
				if ( skipWait % 5 == 0 ) {
					if ( textIndex < nowMessageMax ) {
						// System.Text版
						StringBuilder tmpsb = new StringBuilder();
						for ( int j = 0 ; j < messageTextTbl.Count ; j++ ) {
							tmpsb.Append( messageTextTbl[j] );
						}
						drawMessage = tmpsb.ToString();

						windowText.text = drawMessage;
						textIndex = nowMessageMax;
					}
					else {
						NextMessageOrEnd();
					}

					skipWait = 0;

					// 選択肢までスキップ

					int skip_sign = 1;
					int skip_cnt = 0;
					// The loop keeps flushing messages and running nextScenario until a "stop_clr"
					// message, a scenario change or 100 passes, so one skip step cannot hang the
					// frame.
					while ( skip_sign == 1 ) {
						// ビューを全部流す
						if ( textIndex < nowMessageMax ) {
							// System.Text版
							StringBuilder tmpsb = new StringBuilder();
							for ( int j = 0 ; j < messageTextTbl.Count ; j++ ) {
								tmpsb.Append( messageTextTbl[j] );
							}
							drawMessage = tmpsb.ToString();

							windowText.text = drawMessage;
							textIndex = nowMessageMax;
						}
						else {
							NextMessageOrEnd();
						}

						if ( nextScenarioFlg == true ) {
							nextScenario();
						}

						skip_cnt++;

						if ( msgType == "stop_clr" || skip_cnt >= 100 || nextScenarioFlg ) {
							if ( textIndex < nowMessageMax ) {
								// System.Text版
								StringBuilder tmpsb = new StringBuilder();
								for ( int j = 0 ; j < messageTextTbl.Count ; j++ ) {
									tmpsb.Append( messageTextTbl[j] );
								}
								drawMessage = tmpsb.ToString();

								windowText.text = drawMessage;
								textIndex = nowMessageMax;
							}
							else {
								NextMessageOrEnd();
							}

							skip_sign = 0;
							
							break;
						}
					}

					skipWait = 0;
				}

				// A touch during skip ends skipping; the flushing above has already happened in
				// this same call.
				if( CheckUserTouch() ) {
					// スキップ停止
					OnSkipStop();
				}
			}
			else{
				// A touch only counts while endFlg is None; if the message is still typing it goes
				// to MessageUpdate, otherwise the next message or the end is started.
				if ( CheckUserTouch() && ( endFlg == (int)eTextEnd.None ) ) {
					if ( textIndex < (int)(nowMessageMax) ) {
						// テキスト一気に表示
						MessageUpdate();
					}
					else {
						try {
							// 次のメッセージか、End
							NextMessageOrEnd();
						}
						catch( Exception e ) {
							// A failure while moving on is logged and swallowed so that typing can
							// go on in later calls.
							cGlobalData.AddDebugStr( "NextMessageOrEnd:" + e.Message );
						}
					}
				}
				else {
					MessageUpdate();
				}
			}
		}
		catch ( Exception e ) {
			// Any other exception is logged through cGlobalData.AddDebugStr rather than thrown out
			// of the update.
			cGlobalData.AddDebugStr( "CmdTextUpdate:" + e.Message );
		}
	}

	/// <summary>
	/// テキスト更新
	/// </summary>
	public void MessageUpdate()
	{
		if ( messageFlg ) {
			textCounter++;

			bool add_char = false;		// 表示文字を１文字加算する
			int show_speed = 1;			// 状態文字を１文字加算する
			// 文字スピード0ならば、即時表示
			if ( textWait > 0 ) {
				// With textWait n greater than 0, one character is added every n calls because
				// textCounter is reset after each addition; zero or less adds one on every call.
				if ( (textCounter % textWait) == 0 ) {
					add_char = true;
				}
			}
			else {
				add_char = true;
				show_speed = 2 - textWait;
			}

			if ( add_char ) {
				if ( textIndex < nowMessageMax ) {
					textIndex++;		// 文字タイプ数加算
					if ( messageTextTbl.Count > 0 ) {
						// Segments are rebuilt from the start each time; for example "ab"(2),
						// "\n"(0), "cde"(3) with textIndex 3 gives "ab\nc".
						int showIndex = textIndex;
						StringBuilder tmpsb = new StringBuilder();
						for ( int i = 0 ; i < messageTextTbl.Count ; i++ ) {
							// 長さが0ならそのまま表示-改行等
							if ( messageLengthTbl[i] == 0 ) {
								// Zero-length segments such as line breaks are always added whole,
								// even after the visible character count has run out.
								tmpsb.Append( messageTextTbl[i] );
							}
							else {
								// 全部表示終了ならskip
								if ( showIndex <= 0 ) {
									continue;
								}

								if ( messageLengthTbl[i] >= showIndex ) {
									tmpsb.Append( messageTextTbl[i].Substring( 0 , showIndex ) );
									showIndex = 0;
								}
								else {
									tmpsb.Append( messageTextTbl[i] );
									showIndex -= messageLengthTbl[i];
								}
							}
						}
						drawMessage = tmpsb.ToString();
						windowText.text = drawMessage;
					}
				}
				else {
					// タイプ数が全体数を超えたら停止
					if ( msgType == "ret" || msgType == "none" ) {
						// Once all characters are shown, "ret" and "none" messages move on by
						// themselves, while "stop_ret" and "stop_clr" show the next-page icon once
						// and wait.
						NextMessageOrEnd();
					}
					else if ( msgType == "stop_ret" || msgType == "stop_clr" ) {
						if ( !nextPushIconFlg ) {
							SetNextPushIconFlg( true );
						}
					}
				}

				textCounter = 0;
			}
		}
	}

	/// <summary>
	/// 指定ステップへジャンプ
	/// </summary>
	public void JumpToStep( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			// The "b" and "blue" colours map to blue. Unknown names fall through
			// to white.
			return;
		}

		// The command's value is used directly as the label to jump to.
		JumpToStep( command_data.GetValue() );
	}

	/// <summary>
	/// 誰かのレベルに合わせて、ルートを変化させます。
	/// </summary>
	public void JumpToLevelStep( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			return;
		}

		string level = command_data.GetValue();

		Debug.Log( "JumpToLevelStep getlevelType:" + level );

		int getLevel = 0;
		if ( level == "my" ) {
			// For "my", levels 0–1 go to levelC, 2 to levelB and 3–4 to levelA; any other level
			// jumps nowhere.
			getLevel = eventMyLevel;

			switch ( getLevel ) {
				case 0:		case 1: JumpToStep( "levelC" ); break;
				case 2: JumpToStep( "levelB" ); break;
				case 3:		case 4: JumpToStep( "levelA" ); break;
			}
		}
		else if ( level == "enemy" ) {
			// For "enemy", levels are grouped in threes: 0–2 C, 3–5 B, 6–8 A; other values, and
			// level strings other than "my" and "enemy", jump nowhere.
			getLevel = eventEnemyLevel;

			switch ( getLevel ) {
				case 0:		case 1:		case 2: JumpToStep( "levelC" ); break;
				case 3:		case 4:		case 5: JumpToStep( "levelB" ); break;
				case 6:		case 7:		case 8: JumpToStep( "levelA" ); break;
			}
		}
	}

	/// <summary>
	/// 次のイベントへ（ゲームプレイのみ用）
	/// </summary>
	public void JumpToJikiStep( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			return;
		}

		// A non-zero eventSiai takes priority; otherwise week 1 jumps to a month label such as
		// "jiki4" for month 4, and every other week jumps to "jikih".
		if ( eventSiai != 0 ) {
			JumpToStep( "jikis" );
		}
		else if ( eventWeek == 1 ) {
			JumpToStep( "jiki" + eventMonth );
		}
		else {
			JumpToStep( "jikih" );
		}
	}


	/// <summary>
	/// 星の数で分岐
	/// </summary>
	/// <example>
	/// ＜文法＞
	/// >jump,rare,UP,2
	/// のように表現する。
	/// 独自マークアップ文法
	/// >jump,rare,???,??? 
	/// ???,???の部分については,下記の方法で指定することが出来ます
	/// *******[??? = DOWN/UPのいずれか]
	/// ---UP    : 指定した時レアリティが＋であればジャンプする
	/// ---DOWN  : 指定した時レアリティが－であればジャンプする
	/// *******[??? = N SR SSR UR]
	/// 指定した分岐とすればジャンプする
	/// </example>
	public void JumpToRareStep( cCommandData command_data )
	{
		// 不正
		if ( command_data == null ) {
			return;
		}

		Debug.Log( "JumpToRareStep" );
		string text_str = command_data.GetValue();
		string type_str = command_data.GetJump();

		//指定したレアリティを数値に置き換えます
		int tmp_time = 0;
		string text_rare = text_str;
		switch ( text_rare ) {
			// Unknown or missing rarity codes count as 1, the same as N.
			case "N":	    case "n":          tmp_time = 1;   break;
			case "R":	    case "r":          tmp_time = 2;   break;
			case "SR":      case "sr":         tmp_time = 3;   break;
			case "SSR":     case "ssr":        tmp_time = 4;   break;
			case "UR":      case "ur":         tmp_time = 5;   break;
			default:        tmp_time = 1;   break;
		}

		//プレイヤーのレアリティを数値に置き換えます
		string player_rare = "SR";
		if( managerData != null ) {
			player_rare = managerData.rare;
		}

		//プレイヤー・エネミーのレアリティを数値に置き換えます
		switch ( player_rare ) {
			// The player's rank is stored in eventRareNumber as well as being used for the
			// comparison below.
			case "N":	    case "n":          eventRareNumber = 1;    break;
			case "R":	    case "r":          eventRareNumber = 2;    break;
			case "SR":	    case "sr":         eventRareNumber = 3;    break;
			case "SSR":     case "ssr":        eventRareNumber = 4;    break;
			case "UR":      case "ur":         eventRareNumber = 5;    break;
			default:		eventRareNumber = 1;    break;
		}

		//タイプがダウンの場合、
		if ( type_str == "DOWN" || type_str == "down" ) {
			//判定するレアリティが指定のレアリティ以下の場合、
			if ( eventRareNumber <= tmp_time ) {
				JumpToStep( "rareok" );
			}
			else {
				JumpToStep( "rareng" );
			}
		}
		else {
			//判定するレアリティが指定のレアリティ以上の場合、
			if ( eventRareNumber >= tmp_time ) {
				JumpToStep( "rareok" );
			}
			else {
				JumpToStep( "rareng" );
			}
		}
	}
}
