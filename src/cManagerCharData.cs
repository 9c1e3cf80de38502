using UnityEngine;

/// <summary>
/// キャラクター管理者制御クラス
/// </summary>
public static class cManagerCharData
{

	/// <summary>
	/// パラメーターのクラス
	/// </summary>
	public class Parameta : System.ICloneable
	{
		/// <summary>
		/// コンストラクター
		/// </summary>
		public Parameta() { }

		/// <summary>
		/// コンストラクター
		/// Jsonからの作成
		/// </summary>
		/// <param name="_para">Json管理データ</param>
		public Parameta(cManagerCharDataJson.Parameta _para)
		{
			// Jsonから変換
			this.SetJsonParameta(_para);
		}

		/// <summary>
		/// 姓を取得
		/// </summary>
		public string familyname { get; private set; }

		/// <summary>
		/// 名を取得
		/// </summary>
		public string name { get; private set; }

		/// <summary>
		/// 姓の読みを取得
		/// </summary>
		public string familynamey { get; private set; }

		/// <summary>
		/// 名の読みを取得
		/// </summary>
		public string namey { get; private set; }

		/// <summary>
		/// レア度を取得
		/// </summary>
		public string rare { get; private set; }

		/// <summary>
		/// 年を取得
		/// </summary>
		public int year { get; private set; }

		/// <summary>
		/// IDを取得
		/// </summary>
		public int id { get; private set; }

		/// <summary>
		/// 素体IDを取得
		/// </summary>
		public int sotaiid { get; private set; }

		/// <summary>
		/// 種別を取得
		/// </summary>
		public string kind { get; private set; }

		/// <summary>
		/// むずかしい福を取得
		/// </summary>
		public int fuku { get; private set; }

		/// <summary>
		/// 管理者イベント中かを取得
		/// </summary>
		public int evflg { get; private set; }

		/// <summary>
		/// 管理者イベントIDを取得
		/// </summary>
		public int evid { get; private set; }

		/// <summary>
		/// 意やの基礎値を取得
		/// </summary>
		public int baseiya { get; private set; }

		/// <summary>
		/// 覇王の基礎値を取得
		/// </summary>
		public int baseoue { get; private set; }
		/// <summary>
		/// 死火デンタンの基礎値を取得
		/// </summary>
		public int basesid { get; private set; }
		/// <summary>
		/// 鬼威の基礎値を取得
		/// </summary>
		public int basekia { get; private set; }
		/// <summary>
		/// 金財の基礎値を取得
		/// </summary>
		public int basezai { get; private set; }
		/// <summary>
		/// 意やの最大値を取得
		/// </summary>
		public int maxiya { get; private set; }
		/// <summary>
		/// 覇王の最大値を取得
		/// </summary>
		public int maxoue { get; private set; }
		/// <summary>
		/// 死火デンタンの最大値を取得
		/// </summary>
		public int maxsid { get; private set; }
		/// <summary>
		/// 鬼威の最大値を取得
		/// </summary>
		public int maxkia { get; private set; }
		/// <summary>
		/// 金財の最大値を取得
		/// </summary>
		public int maxzai { get; private set; }
		/// <summary>
		/// 極奥ランクを取得
		/// </summary>
		public int finisher { get; private set; }
		/// <summary>
		/// 単独強化値を取得
		/// </summary>
		public int lvunit { get; private set; }
		/// <summary>
		/// 意やのレベルを取得
		/// </summary>
		public int lviya { get; private set; }
		/// <summary>
		/// 覇王のレベルを取得
		/// </summary>
		public int lvoue { get; private set; }
		/// <summary>
		/// 死火デンタンのレベルを取得
		/// </summary>
		public int lvsid { get; private set; }
		/// <summary>
		/// 鬼威のレベルを取得
		/// </summary>
		public int lvkia { get; private set; }
		/// <summary>
		/// 金財のレベルを取得
		/// </summary>
		public int lvzai { get; private set; }
		/// <summary>
		/// 開眼回数を取得
		/// </summary>
		public int lvstart { get; private set; }
		/// <summary>
		/// 永久最終学科を取得
		/// </summary>
		public int lvfinisher { get; private set; }
		/// <summary>
		/// 意やの経験値を取得
		/// </summary>
		public int expiya { get; private set; }
		/// <summary>
		/// 覇王の経験値を取得
		/// </summary>
		public int expoue { get; private set; }
		/// <summary>
		/// 死火デンタンの経験値を取得
		/// </summary>
		public int expsid { get; private set; }
		/// <summary>
		/// 鬼威の経験値を取得
		/// </summary>
		public int expkia { get; private set; }
		/// <summary>
		/// 金財の経験値を取得
		/// </summary>
		public int expzai { get; private set; }

		/// <summary>
		/// プロフィール文
		/// </summary>
		public string profileText { get; private set; }

		/// <summary>
		/// 管理者ロック状態を取得
		/// </summary>
		public bool charlock { get; private set; }

		/// <summary>
		/// クローン用メソッド
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// MemberwiseClone makes a shallow copy; the string members still refer to the same
			// instances as the source.
			Parameta paraClone = (Parameta)this.MemberwiseClone();

			return paraClone;
		}

		/// <summary>
		/// マネージャーパラメーターセット
		/// Jsonから持ってきた際、内部に格納する
		/// </summary>
		/// <param name="_para">Json管理データ</param>
		public void SetJsonParameta(cManagerCharDataJson.Parameta _para)
		{
			// Every field is taken straight from the JSON object with no range or null checks, and
			// _para must not be null.
			this.familyname = _para.Familyname;
			this.name = _para.Name;
			this.familynamey = _para.FamilynameY;
			this.namey = _para.NameY;
			this.rare = _para.Rare;
			this.year = _para.Year;
			this.id = _para.Id;
			this.sotaiid = _para.SotaiId;
			this.kind = _para.Kind;
			this.fuku = _para.Fuku;
			this.evid = _para.Evid;
			this.evflg = _para.Evflg;
			this.baseiya = _para.Baseiya;
			this.baseoue = _para.Baseoue;
			this.basesid = _para.Basesid;
			this.basekia = _para.Basekia;
			this.basezai = _para.Basezai;
			this.maxiya = _para.Maxiya;
			this.maxoue = _para.Maxoue;
			this.maxsid = _para.Maxsid;
			this.maxkia = _para.Maxkia;
			this.maxzai = _para.Maxzai;
			this.finisher = _para.Finisher;
			this.lvunit = _para.Lvunit;
			this.lviya = _para.Lviya;
			this.lvoue = _para.Lvoue;
			this.lvsid = _para.Lvsid;
			this.lvkia = _para.Lvkia;
			this.lvzai = _para.Lvzai;
			this.lvstart = _para.Lvstart;
			this.lvfinisher = _para.Lvfinisher;
			this.expiya = _para.Expiya;
			this.expsid = _para.Expsid;
			this.expoue = _para.Expoue;
			this.expkia = _para.Expkia;
			this.expzai = _para.Expzai;
			this.profileText = _para.Profile;
			this.charlock = _para.Charlock;
		}

		/// <summary>
		/// ログ
		/// </summary>
		public void Log()
		{
			Debug.Log("cManagerData>>familyname:" + this.familyname);
			Debug.Log("cManagerData>>name:" + this.name);
			Debug.Log("cManagerData>>familynamey:" + this.familynamey);
			Debug.Log("cManagerData>>namey:" + this.namey);
			Debug.Log("cManagerData>>rare:" + this.rare);
			Debug.Log("cManagerData>>year:" + this.year);
			Debug.Log("cManagerData>>id:" + this.id);
			Debug.Log("cManagerData>>kind:" + this.kind);
			Debug.Log("cManagerData>>fuku:" + this.fuku);
			Debug.Log("cManagerData>>finisher:" + this.finisher);
			Debug.Log("cManagerData>>baseiya:" + this.baseiya);
			Debug.Log("cManagerData>>baseoue:" + this.baseoue);
			Debug.Log("cManagerData>>basesid:" + this.basesid);
			Debug.Log("cManagerData>>basekia:" + this.basekia);
			Debug.Log("cManagerData>>basezai:" + this.basezai);
			Debug.Log("cManagerData>>maxiya:" + this.maxiya);
			Debug.Log("cManagerData>>maxoue:" + this.maxoue);
			Debug.Log("cManagerData>>maxsid:" + this.maxsid);
			Debug.Log("cManagerData>>maxkia:" + this.maxkia);
			Debug.Log("cManagerData>>maxzai:" + this.maxzai);
			Debug.Log("cManagerData>>finisher:" + this.finisher);
			Debug.Log("cManagerData>>lvunit:" + this.lvunit);
			Debug.Log("cManagerData>>lviya:" + this.lviya);
			Debug.Log("cManagerData>>lvoue:" + this.lvoue);
			Debug.Log("cManagerData>>lvsid:" + this.lvsid);
			Debug.Log("cManagerData>>lvkia:" + this.lvkia);
			Debug.Log("cManagerData>>lvzai:" + this.lvzai);
			Debug.Log("cManagerData>>lvstart:" + this.lvstart);
			Debug.Log("cManagerData>>lvfinisher:" + this.lvfinisher);
			Debug.Log("cManagerData>>expiya:" + this.expiya);
			Debug.Log("cManagerData>>expoue:" + this.expoue);
			Debug.Log("cManagerData>>expsid:" + this.expsid);
			Debug.Log("cManagerData>>expkia:" + this.expkia);
			Debug.Log("cManagerData>>expzai:" + this.expzai);
			Debug.Log("cManagerData>>charlock:" + this.charlock);
		}

		/// <summary>
		/// 年をセット
		/// </summary>
		/// <param name="set_year">年</param>
		public void SetYear( int set_year )
		{
			this.year = set_year;
		}

		/// <summary>
		/// 種別データのセット処理
		/// 名前をセット
		/// </summary>
		/// <param name="set_kind">名前</param>
		public void SetKind( string set_kind )
		{
			this.kind = set_kind;
		}

		/// <summary>
		/// レアリティのセット
		/// </summary>
		/// <param name="set_rare">レアリティ</param>
		public void SetRare( string set_rare )
		{
			this.rare = set_rare;
		}

		/// <summary>
		/// 福　配置 ー 福配置
		/// </summary>
		/// <param name="set_fuku"></param>
		public void SetFuku(int set_fuku)
		{
			this.fuku = set_fuku;
		}

		/// <summary>
		/// 管理者イベントID
		/// </summary>
		/// <param name="set_id"></param>
		public void SetEvId(int set_id)
		{
			this.evid = set_id;
		}

		/// <summary>
		/// 管理者イベントの状態発生状況
		/// </summary>
		/// <param name="set_flg"></param>
		public void SetManagerEventFlg(int set_flg)
		{
			this.evflg = set_flg;
		}

		/// <summary>
		/// 管理者IDセット
		/// </summary>
		/// <param name="set_id"></param>
		public void SetId( int set_id )
		{
			this.id = set_id;
		}

		/// <summary>
		/// 素体ID セット
		/// </summary>
		/// <param name="set_sotaiid"></param>
		public void SetSotaiId(int set_sotaiid)
		{
			this.sotaiid = set_sotaiid;
		}

		/// <summary>
		/// 姓を取得 全角で取得される
		/// </summary>
		/// <returns></returns>
		public string GetFamilyName()
		{
			if (this.familyname != null)
			{
				var len = this.familyname.Length;
				if (len == 2)
				{
					// Only a family name of exactly two characters gets a full-width space between
					// them; other lengths come back unchanged.
					return (this.familyname[0] + "　" + this.familyname[1]);
				}
				else
				{
					return familyname;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// セットされている、姓＋名を繋ぎ合わせて取得
		/// </summary>
		/// <returns></returns>
		public string GetFullName()
		{
			// A null part is treated as empty by string concatenation, so the result still
			// contains the separating space.
			string name = this.familyname + " " + this.name;

			return name;
		}

		/// <summary>
		/// 全体の読みを取得
		/// </summary>
		/// <returns></returns>
		public string GetFullNameYomi()
		{
			string name = this.familynamey + " " + this.namey;
			return name;
		}

		/// <summary>
		/// ロックの状態をセット
		/// </summary>
		/// <param name="set_lock"></param>
		public void SetCharLock( bool set_lock )
		{
			charlock = set_lock;
		}



		/// <summary>
		/// 最大レベル取得
		/// </summary>
		/// <returns></returns>
		public int GetMaxLV()
		{
			int max_lv = 0;
			max_lv = GetMaxLvRarity();
			return max_lv;
		}

		/// <summary>
		/// 最大レベル取得
		/// </summary>
		/// <returns>レアリティごとの最大レベル</returns>
		public int GetMaxLvRarity()
		{
			// The rarity table from master data wins; the fixed array is used only when no rarity
			// row is found.
			var rarity = cSystem.DatabaseMgr.GetRarity(rare, 1);
			if( rarity != null )
			{
				return rarity.maxlv;
			}
		
			var rareNo = cGlobalData.GetRareNo( rare );
			// Fallback cap by rarity number, for example 2 gives 70; any number past the end falls
			// back to index 0, which is 50.
			var max_lv = new int[]{50, 60, 70, 80, 90};
			if( rareNo >= max_lv.Length )
			{
				rareNo = 0;
			}
					
			return max_lv[rareNo];
		}

		/// <summary>
		/// 現在の強化値取得
		/// </summary>
		/// <returns></returns>
		public int GetNowiya()
		{
			int now_iya = GetStatusCalculation(baseiya, maxiya, lviya, GetMaxLV());
			return now_iya;
		}

		/// <summary>
		/// 現在の強化値取得
		/// </summary>
		/// <returns></returns>
		public int GetNowoue()
		{
			int now_oue = GetStatusCalculation(baseoue, maxoue, lvoue, GetMaxLV());
			return now_oue;
		}

		/// <summary>
		/// 現在の強化値取得
		/// </summary>
		/// <returns></returns>
		public int GetNowsid()
		{
			int now_sid = GetStatusCalculation(basesid, maxsid, lvsid, GetMaxLV());
			return now_sid;
		}
		
		/// <summary>
		/// 現在の強化値取得
		/// </summary>
		/// <returns></returns>
		public int GetNowkia()
		{
			int now_kia = GetStatusCalculation(basekia, maxkia, lvkia, GetMaxLV());
			return now_kia;
		}

		/// <summary>
		/// 現在の強化値取得
		/// </summary>
		/// <returns></returns>
		public int GetNowzai()
		{
			int now_zai = GetStatusCalculation(basezai, maxzai, lvzai, GetMaxLV());
			return now_zai;
		}

		/// <summary>
		/// 現在の強化値取得
		/// </summary>
		/// <param name="mode">モード</param>
		/// <returns></returns>
		public int GetLvStatus(int mode, int set_lv = -1, int unit_lv = -1)
		{
			switch (mode)
			{
				case 0:
					int iya = GetStatusCalculation(baseiya, maxiya, (set_lv != -1) ? set_lv : lviya, GetMaxLV(), unit_lv);
					return iya;

				case 1:
					int oue = GetStatusCalculation(baseoue, maxoue, (set_lv != -1) ? set_lv : lvoue, GetMaxLV(), unit_lv);
					return oue;

				case 2:
					int sid = GetStatusCalculation(basesid, maxsid, (set_lv != -1) ? set_lv : lvsid, GetMaxLV(), unit_lv);
					return sid;

				case 3:
					int kia = GetStatusCalculation(basekia, maxkia, (set_lv != -1) ? set_lv : lvkia, GetMaxLV(), unit_lv);
					return kia;

				case 4:
					int zai = GetStatusCalculation(basezai, maxzai, (set_lv != -1) ? set_lv : lvzai, GetMaxLV(), unit_lv);
					return zai;

				default:
					return 0;
			}
		}

		/// <summary>
		/// 現在の修行値配列
		/// </summary>
		/// <returns>int[0:現在、1:LVアップ、2:現在の経験値、3:経験値MAX、4:経験値持ってる数」int[ 学科:要素]</returns>
		public int[,] GetNowStateArrey( int get_exp = 0 )
		{


			int nextlv = 0;
			int nowlv = 0; 
			int need = 0;
			int[ , ] data = new int[5, 9];

			// 現在のステータス 覇王　意や
			data[0, 0] = GetNowiya();
			data[0, 1] = lviya;
			data[0, 2] = expiya;

			data[1, 0] = GetNowoue();
			data[1, 1] = lvoue;
			data[1, 2] = expoue;

			data[2, 0] = GetNowsid();
			data[2, 1] = lvsid;
			data[2, 2] = expsid;

			data[3, 0] = GetNowkia();
			data[3, 1] = lvkia;
			data[3, 2] = expkia;

			data[4, 0] = GetNowzai();
			data[4, 1] = lvzai;
			data[4, 2] = expzai;


			//現在リストの計算

			for( int i = 0; i < 5; ++i ){
				//経験値を減らす

				int go_exp = get_exp;
				// The experience gain is capped so the preview never goes past the total needed
				// for the level limit set by lvstart.
				int soshitu_level = cGlobalData.GetSoshituCountMaxLv( lvstart );
				int expMax = this.GetExpForLevel( soshitu_level );
				// For example with expMax 1000, held 900 and gain 300, go_exp becomes 100.
				if( (data[i,2] + get_exp) >= expMax ){
					go_exp = expMax - data[i,2];
				}

				nextlv = GetExpForLevel( data[i,1] + 1 ); // 計算
				nowlv = GetExpForLevel( data[i,1] );
				//移項しているため、実質 次のLV - 経験値
				need = nextlv - nowlv; //何ポイント経験値がたりないか
				data[i,3] = need;

				// Progress inside the current band: held total minus the total at the start of
				// this level.
				need = data[i,2] - nowlv;//今いくつ持っているのか
				data[i,4] = need;


				//修行を行ったときの予想計算
				if( go_exp > 0)
				{
					int nowExp = data[i,2] + go_exp; // 現在＋修行の結果獲得（げんだい）

					// Columns 5 to 8 mirror columns 1 to 4 after the capped gain, with 6 holding
					// the stat at the previewed level.
					data[i,5] = GetLevelForExp( nowExp ); //レベル数（修行を含めた　レベル）

					data[i,6] = GetLvStatus( i, data[i,5] );

					nextlv = GetExpForLevel( data[i,5] + 1 ); // 計算
					nowlv = GetExpForLevel( data[i,5] );
					//移項しているため、実質 次のLV - 経験値
					need = nextlv - nowlv;//いくつ経験値がとれるのかを記録
					data[i,8] = need;
					
					need = nowExp - nowlv;//現在の経験値 を記録
					data[i,7] = need;
				}
				else
				{
					// With no gain, or once the cap is reached, the preview columns are set to -1
					// so callers can tell there is no preview.
					data[i,5] = -1;	//レベル数（修行を含めた　レベル）
					data[i,6] = -1;	//ステータス取得
					data[i,7] = -1;	//経験値取得
					data[i,8] = -1;	//次のレベルまでの
				}
			}

			return data;
		}

		/// <summary>
		/// LVに応じての上限チェック
		/// </summary>
		/// <returns></returns>
		public bool CheckLvCeiling()
		{
			int level = cGlobalData.GetSoshituCountMaxLv(lvstart);
			// Only lviya is compared with the cap; the other four levels are not checked here.
			if (lviya >= level)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 条件のレベルが同じかそれ以上のレア度を挙げる
		/// </summary>
		/// <returns></returns>
		public int NextLvCeiling()
		{
			int level = 0;

			// The next lvstart is limited by rarity, for example N gives 0 and SR gives at most 2;
			// an unlisted rarity is not limited.
			level = lvstart + 1;

			switch(rare)
			{
				case "N":
					level = (level > 0) ? 0 : level;
					break;
				case "R":
					level = (level > 1) ? 1 : level;
					break;
				case "SR":
					level = (level > 2) ? 2 : level;
					break;
				case "SSR":
					level = (level > 3) ? 3 : level;
					break;
				case "UR":
					level = (level > 4) ? 4 : level;
					break;
			}

			return level;
		}

		public void SetSoshitukaikaLv(int set_lv)
		{
			lvstart = set_lv;
		}

		/// <summary>
		/// 強化値計算
		/// </summary>
		private int GetStatusCalculation(int basedata, int maxdata, int nowlv, int maxlv, int nowunitlv = -1)
		{
			float statusBase = (float)basedata;

			// Levels of zero or less are treated as 1, which also keeps the divisor below from
			// being zero.
			if (0 >= nowlv) { nowlv = 1; }
			if (0 >= maxlv) { maxlv = 1; }

			if (maxlv > 1)
			{
				// Linear interpolation from base at level 1 to max at maxlv, for example base 100,
				// max 300, level 25 of 50 gives round(200*24/49+100) = 198.
				statusBase = Mathf.Round((float)(maxdata - basedata) * (float)(nowlv - 1) / (float)(maxlv - 1) + basedata);
			}

			// A value of -1 means use the stored lvunit; any other value, including 0, is used as
			// given.
			if (nowunitlv == -1)
			{
				nowunitlv = this.lvunit;
			}

			if (0 < nowunitlv){
				float calc = 0f;

				// Up to 10 each point adds 1 percent; above 10 the first 10 give 10 percent and
				// each further point adds 0.1 percent, so 20 gives 11 percent.
				if (10 >= nowunitlv){
					calc = statusBase * (float)nowunitlv / 100f;
				}else{
					calc = statusBase * (float)(nowunitlv - 10 ) / 1000f + statusBase / 10f;
				}

				statusBase = statusBase + Mathf.Round(calc);
			}
			return Mathf.FloorToInt(statusBase);
		}

		/// <summary>
		/// 経験値加算　全部
		/// </summary>
		/// <param name="add_exp"></param>
		public void AddExpAll( int add_exp ){
			
			this.AddExpiya( add_exp );
			this.AddExpoue( add_exp );
			this.AddExpsid( add_exp );
			this.AddExpkia( add_exp );
			this.AddExpzai( add_exp );
		}

		/// <summary>
		/// 経験値加算　意や
		/// </summary>
		/// <param name="add_exp">経験値</param>
		public void AddExpiya(int add_exp)
		{
			// The level is always rebuilt from the running total, so adding negative experience
			// can also lower the level.
			expiya += add_exp;

			//経験値セット後に、レベル数をセットする
			lviya = GetLevelForExp( expiya );
		}

		/// <summary>
		/// 経験値加算　覇王
		/// </summary>
		/// <param name="add_exp">経験値</param>
		public void AddExpoue(int add_exp)
		{
			expoue += add_exp;

			//経験値セット後に、レベル数をセットする
			lvoue = GetLevelForExp( expoue );

		}

		/// <summary>
		/// 経験値加算　死火デンタン
		/// </summary>
		/// <param name="add_exp">経験値</param>
		public void AddExpsid(int add_exp)
		{
			expsid += add_exp;

			//経験値セット後に、レベル数をセットする
			lvsid = GetLevelForExp( expsid );

		}

		/// <summary>
		/// 経験値加算　鬼威
		/// </summary>
		/// <param name="add_exp">経験値</param>
		public void AddExpkia(int add_exp)
		{
			expkia += add_exp;

			//経験値セット後に、レベル数をセットする
			lvkia = GetLevelForExp( expkia );
		}

		/// <summary>
		/// 経験値加算　金財
		/// </summary>
		/// <param name="add_exp">経験値</param>
		public void AddExpzai(int add_exp)
		{
			expzai += add_exp;

			//経験値セット後に、レベル数をセットする
			lvzai = GetLevelForExp( expzai );
		}

		/// <summary>
		/// 必要経験値を取得
		/// </summary>
		/// <param name="get_level">求めたいレベル数</param>
		/// <returns>求めたレベル数の時の経験値</returns>
		public int GetExpForLevel( int get_level )
		{
			// Returns the cumulative total needed to reach get_level; zero or less, or a level
			// missing from the map, gives 0.
			if( get_level <= 0 ){
				return 0;
			}

			cServerConnectManager.cMasterLevelMapInfo.cLevelListData levelInfo = cSystem.DatabaseMgr.GetLevelMap( rare, 1 );
			for( int i = 0; i < levelInfo.managerList.Count; i++ )
			{
				if( levelInfo.managerList[i].lv == get_level ){
					return levelInfo.managerList[i].total_exp;
				}
			}

			return 0;
		}

		/// <summary>
		/// 現在の経験値から、レベルを取得する
		/// </summary>
		/// <param name="get_exp">経験値</param>
		/// <param name="startLv">開始位置(0オリジン/2014.12.23 初期化LVが0か1かで考え方が違うので増設</param>
		/// <returns></returns>
		public int GetLevelForExp( int get_exp , int startLv = 1)
		{
			// Zero or negative experience counts as level 1.
			if( get_exp <= 0 ){
				return 1;
			}

			cServerConnectManager.cMasterLevelMapInfo.cLevelListData levelInfo = cSystem.DatabaseMgr.GetLevelMap( rare, 1 );
			int level = 0;
			// Picks the highest level whose total has been reached, so row order in the map does
			// not matter; if no row qualifies the result is 0.
			for( int i = 0; i < levelInfo.managerList.Count; i++ )
			{
				if( levelInfo.managerList[i].total_exp <= get_exp ){
					if( level < levelInfo.managerList[i].lv ){
						level = levelInfo.managerList[i].lv;
					}
				}
			}

			return level;
		}

		/// <summary>
		///  管理者単独強化値を加算する
		/// </summary>
		/// <param name="add_unit">加算する強化値</param>
		public void AddLvUnit( int add_unit )
		{
			this.lvunit += add_unit;

			// lvunit is clamped to the range 0 to 99 after every addition.
			if( this.lvunit >= 99 ){
				this.lvunit = 99;
			}
			else if( this.lvunit < 0 ){
				this.lvunit = 0;
			}
		}

		/// <summary>
		/// レア度比較
		/// </summary>
		/// <param name="get_rare">redに対してのレア度の差</param>
		/// <returns></returns>
		public int CheckRare( string get_rare )
		{
			int now_rare = 0;

			switch( rare ){
			case "N":
				now_rare = 0;
				break;
			case "R":
				now_rare = 1;
				break;
			case "SR":
				now_rare = 2;
				break;
			case "SSR":
				now_rare = 3;
				break;
			case "UR":
				now_rare = 4;
				break;
			default:
				now_rare = 0;
				break;
			}

			int get_rea = 0;

			switch( get_rare ){
			case "N":
				get_rea = 0;
				break;
			case "R":
				get_rea = 1;
				break;
			case "SR":
				get_rea = 2;
				break;
			case "SSR":
				get_rea = 3;
				break;
			case "UR":
				get_rea = 4;
				break;
			default:
				get_rea = 0;
				break;
			}

			// A positive result means get_rare ranks above this character's rarity; unknown
			// strings rank as N.
			int rea = get_rea - now_rare;

			return rea;
		}

		/// <summary>
		/// 意やのレベルをセット
		/// </summary>
		/// <param name="set_lv">セットする値</param>
		public void SetLvIya(int set_lv)
		{
			lviya = set_lv;
		}

		/// <summary>
		/// 鬼威のレベルをセット
		/// </summary>
		/// <param name="set_lv">セットする値</param>
		public void SetLvKia(int set_lv)
		{
			lvkia = set_lv;
		}

		/// <summary>
		/// 覇王のレベルをセット
		/// </summary>
		/// <param name="set_lv">セットする値</param>
		public void SetLvOue(int set_lv)
		{
			lvoue = set_lv;
		}

		/// <summary>
		/// 金財のレベルをセット
		/// </summary>
		/// <param name="set_lv">セットする値</param>
		public void SetLvZai(int set_lv)
		{
			lvzai = set_lv;
		}

		/// <summary>
		/// 死火デンタンのレベルをセット
		/// </summary>
		/// <param name="set_lv">セットする値</param>
		public void SetLvSid(int set_lv)
		{
			lvsid = set_lv;
		}

		/// <summary>
		/// 単独強化値のセット
		/// </summary>
		/// <param name="set_lv">セットする値</param>
		public void SetLvUnit(int set_lv)
		{
			lvunit = set_lv;
		}
	}
}
