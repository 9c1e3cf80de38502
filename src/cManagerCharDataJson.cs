/*
 * Holds one character's serializable parameters and converts them to and from
 * cManagerCharData.Parameta, the form other code uses. Unity serializes the private
 * [SerializeField] fields, and the wrapper properties let copy code read and write them. The
 * GetNow* methods derive a current value for each of the five iya/oue/sid/kia/zai groups. Each one
 * interpolates between that group's base and max values, uses GetMaxLV for the level span, and
 * adds a percentage bonus taken from lvunit. GetMaxLV asks the rarity table in cSystem.DatabaseMgr
 * first and falls back to a fixed per-rarity list.
 */
using UnityEngine;

public static class cManagerCharDataJson
{
	/// <summary>
	/// キャラクターパラメータクラス
	/// </summary>
	[System.Serializable]
	public class Parameta
	{
		/// <summary>
		/// The fields are private, so each needs [SerializeField] for Unity serialization to read
		/// and write it. The serialized keys are these field names, not the property names below.
		/// </summary>
		[SerializeField]
		string		familyname;			//	苗字
		[SerializeField]
		string		name;				//	名前
		[SerializeField]
		string		familynamey;		//	苗字ルビ
		[SerializeField]
		string		namey;				//	名前ルビ
	
		/// <summary>
		/// rare is a string, not a number. GetMaxLvRarity passes it both to the rarity table lookup
		/// and to cGlobalData.GetRareNo.
		/// </summary>
		[SerializeField]
		string		rare;				//	レア度
		[SerializeField]
		int			year;				//	年次
		[SerializeField]
		int			id;					//	ID
		/// <summary>
		/// sotaiid is public as well as serialized. Neither constructor nor SetJsonParameta assigns
		/// it, so only serialization or the SotaiId property sets it; otherwise it stays 0.
		/// </summary>
		[SerializeField]
		public int	sotaiid;			//	素体ID
		[SerializeField]
		string		kind;				//	球種
		[SerializeField]
		int			fuku;				//	覚醒フラグ
		[SerializeField]
		int			evid;				//	進化先ID
		[SerializeField]
		int			evflg;				//	進化フラグ

		[SerializeField]
		int			baseiya;			//	初期_意欲
		[SerializeField]
		int			baseoue;			//	初期_影響力
		[SerializeField]
		int			basesid;			//	初期_素質
		[SerializeField]
		int			basekia;			//	初期_気合
		[SerializeField]
		int			basezai;			//	初期_ムード
		[SerializeField]
		int			maxiya;				//	最大_意欲
		[SerializeField]
		int			maxoue;				//	最大_影響力
		[SerializeField]
		int			maxsid;				//	最大_素質
		[SerializeField]
		int			maxkia;				//	最大_気合
		[SerializeField]
		int			maxzai;				//	最大_ムード
		[SerializeField]
		int			finisher;			//	個人能力Id
		[SerializeField]
		int			lvunit;				//	限界突破値
		[SerializeField]
		int			lviya;				//	ボーダー突破値_意欲
		[SerializeField]
		int			lvoue;				//	ボーダー突破値_影響力
		[SerializeField]
		int			lvsid;				//	ボーダー突破値_素質
		[SerializeField]
		int			lvkia;				//	ボーダー突破値_気合
		[SerializeField]
		int			lvzai;				//	ボーダー突破値_ムード
		[SerializeField]
		int			lvstart;			//	ボーダー開始レベル
		[SerializeField]
		int			lvfinisher;			//	ボーダー後の能力レベル
		[SerializeField]
		int			expiya;				//	初期ポテンシャル_意欲
		[SerializeField]
		int			expoue;				//	初期ポテンシャル_影響力
		[SerializeField]
		int			expsid;				//	初期ポテンシャル_素質
		[SerializeField]
		int			expkia;				//	初期ポテンシャル_気合
		[SerializeField]
		int			expzai;				//	初期ポテンシャル_ムード
		[SerializeField]
		string		profiletext;		//	キャラクタープロフィール用テキスト
		[SerializeField]
		bool		charlock;			//	キャラクターが選択可能であるかどうか


		//コンストラクタ
		public Parameta()
		{
		}
		/// <summary>
		/// Copies arguments into fields one to one. _skill, _lvskill, _expunit, _expstart,
		/// _expskill and _expfinisher are accepted but not stored. Callers must still pass them in
		/// position, because _finisher and _lvfinisher come after the unused ones.
		/// </summary>
		public Parameta(string _familyname,
						string _name,
						string _familynameY,
						string _nameY,

						string _rare,
						int _year,		int _id,		string _kind,	int _fuku,
						int _evid,		int _evflg,
						int _baseiya,	int _baseoue,	int _basesid,	int _basekia,	int _basezai,
						int _maxiya,	int _maxoue,	int _maxsid,	int _maxkia,	int _maxzai,	  int _skill,	int _finisher,
						int _lvunit,	int _lviya,		int _lvoue,		int _lvsid,		int _lvkia,		  int _lvzai,
						int _lvstart,	int _lvskill,	int _lvfinisher,
						int _expunit,	int _expiya,	int _expoue,	int _expsid,	int _expkia,	  int _expzai,
						int _expstart,	int _expskill,	int _expfinisher,

						string _profiletext,
						bool _charlock )
		{
			familyname		=_familyname;
			name			=_name;
			familynamey		=_familynameY;
			namey			=_nameY;
			rare			=_rare;
			year			=_year;
			id				=_id;
			kind			=_kind;
			fuku			=_fuku;
			evid			=_evid;
			evflg			=_evflg;
			baseiya			=_baseiya;
			baseoue			=_baseoue;
			basesid			=_basesid;
			basekia			=_basekia;
			basezai			=_basezai;
			maxiya			=_maxiya;
			maxoue			=_maxoue;
			maxsid			=_maxsid;
			maxkia			=_maxkia;
			maxzai			=_maxzai;
			finisher		=_finisher;	//	_skillはスキル習得レベル3から削除
			lvunit			=_lvunit;
			lviya			=_lviya;
			lvoue			=_lvoue;
			lvsid			=_lvsid;
			lvkia			=_lvkia;
			lvzai			=_lvzai;
			lvstart			=_lvstart;
			lvfinisher		=_lvfinisher;	//	_lvskillはスキル習得レベル3から削除
			expiya			=_expiya;
			expoue			=_expoue;
			expsid			=_expsid;
			expkia			=_expkia;
			expzai			=_expzai;
			profiletext		=_profiletext;
			charlock		=_charlock;
		}
	
		// 公開アクセサ
		public	string		Familyname    { get{ return familyname;    } set{ familyname=value;   } }
		public	string		Name          { get{ return name;          } set{ name=value;         } }
		public	string		FamilynameY   { get{ return familynamey;   } set{ familynamey=value;  } }
		public	string		NameY         { get{ return namey;         } set{ namey=value;        } }
		public	string		Rare          { get{ return rare;          } set{ rare=value;         } }
		public	int			Year          { get{ return year;          } set{ year=value;         } }
		public	int			Id            { get{ return id;            } set{ id=value;           } }
		public	int			SotaiId		  { get{ return sotaiid;       } set{ sotaiid=value;      } }
		public	string		Kind          { get{ return kind;          } set{ kind=value;         } }

		public	int			Fuku          { get{ return fuku;          } set{ fuku=value;         } }
		public	int			Evid          { get{ return evid;          } set{ evid=value;         } }
		public	int			Evflg         { get{ return evflg;         } set{ evflg=value;        } }
	
		public	int			Baseiya       { get{ return baseiya;       } set{ baseiya=value;      } }
		public	int			Baseoue       { get{ return baseoue;       } set{ baseoue=value;      } }
		public	int			Basesid       { get{ return basesid;       } set{ basesid=value;      } }
		public	int			Basekia       { get{ return basekia;       } set{ basekia=value;      } }
		public	int			Basezai       { get{ return basezai;       } set{ basezai=value;      } }
		public	int			Maxiya        { get{ return maxiya;        } set{ maxiya=value;       } }
		public	int			Maxoue        { get{ return maxoue;        } set{ maxoue=value;       } }
		public	int			Maxsid        { get{ return maxsid;        } set{ maxsid=value;       } }
		public	int			Maxkia        { get{ return maxkia;        } set{ maxkia=value;       } }
		public	int			Maxzai        { get{ return maxzai;        } set{ maxzai=value;       } }
		public	int			Finisher      { get{ return finisher;      } set{ finisher=value;     } }
		public	int			Lvunit        { get{ return lvunit;        } set{ lvunit=value;       } }
		public	int			Lviya         { get{ return lviya;         } set{ lviya=value;        } }
		public	int			Lvoue         { get{ return lvoue;         } set{ lvoue=value;        } }
		public	int			Lvsid         { get{ return lvsid;         } set{ lvsid=value;        } }
		public	int			Lvkia         { get{ return lvkia;         } set{ lvkia=value;        } }
		public	int			Lvzai         { get{ return lvzai;         } set{ lvzai=value;        } }
		public	int			Lvstart       { get{ return lvstart;       } set{ lvstart=value;      } }
		public	int			Lvfinisher    { get{ return lvfinisher;    } set{ lvfinisher=value;   } }
		public	int			Expiya        { get{ return expiya;        } set{ expiya=value;       } }
		public	int			Expoue        { get{ return expoue;        } set{ expoue=value;       } }
		public	int			Expsid        { get{ return expsid;        } set{ expsid=value;       } }
		public	int			Expkia        { get{ return expkia;        } set{ expkia=value;       } }
		public	int			Expzai        { get{ return expzai;        } set{ expzai=value;       } }
		public	string		Profile       { get{ return profiletext;   } set{ profiletext=value;  } }
		public	bool		Charlock      { get{ return charlock;      } set{ charlock=value;     } }

		// クラスの作成
		public cManagerCharData.Parameta	CreateParam() {
			// Hands this object to the cManagerCharData.Parameta constructor, so each call yields
			// a separate instance built from the current field values.
			return new cManagerCharData.Parameta( this );
		}
		
		//設定
		public void SetJsonParameta(cManagerCharData.Parameta _para)
		{
			// The reverse of CreateParam: values are copied in through the setters. A null
			// argument leaves every field as it was, and sotaiid is never copied, so it keeps its
			// current value.
			if( _para == null ){ return;}

			Familyname		=_para.familyname;
			Name			=_para.name;
			FamilynameY		=_para.familynamey;
			NameY			=_para.namey;
				
			Rare			=_para.rare;
			Year			=_para.year;
			Id				=_para.id;
			Kind			=_para.kind;
			Fuku			=_para.fuku;
			Evid			=_para.evid;
			Evflg			=_para.evflg;
			Baseiya			=_para.baseiya;
			Baseoue			=_para.baseoue;
			Basesid			=_para.basesid;
			Basekia			=_para.basekia;
			Basezai			=_para.basezai;
			Maxiya			=_para.maxiya;
			Maxoue			=_para.maxoue;
			Maxsid			=_para.maxsid;
			Maxkia			=_para.maxkia;
			Maxzai			=_para.maxzai;
			Finisher		=_para.finisher;
			Lvunit			=_para.lvunit;
			Lviya			=_para.lviya;
			Lvoue			=_para.lvoue;
			Lvsid			=_para.lvsid;
			Lvkia			=_para.lvkia;
			Lvzai			=_para.lvzai;
			Lvstart			=_para.lvstart;
			Lvfinisher		=_para.lvfinisher;
			Expiya			=_para.expiya;
			Expoue			=_para.expoue;
			Expsid			=_para.expsid;
			Expkia			=_para.expkia;
			Expzai			=_para.expzai;
			Profile			=_para.profileText;
			Charlock		=_para.charlock;
		}






		public void Log()
		{
			// Writes one Debug.Log line per field, as name then value, in declaration order.
			// sotaiid is not included.
			Debug.Log( "familyname:"		+	familyname		);
			Debug.Log( "name:"				+	name			);
			Debug.Log( "familynamey:"		+	familynamey		);
			Debug.Log( "namey:"				+	namey			);
			Debug.Log( "rare:"				+	rare			);
			Debug.Log( "year:"				+	year			);
			Debug.Log( "id:"				+	id				);
			Debug.Log( "kind:"				+	kind			);
			Debug.Log( "fuku:"				+	fuku			);
			Debug.Log( "evid:"				+	evid			);
			Debug.Log( "evflg:"				+	evflg			);
			Debug.Log( "baseiya:"			+	baseiya			);
			Debug.Log( "baseoue:"			+	baseoue			);
			Debug.Log( "basesid:"			+	basesid			);
			Debug.Log( "basekia:"			+	basekia			);
			Debug.Log( "basezai:"			+	basezai			);
			Debug.Log( "maxiya:"			+	maxiya			);
			Debug.Log( "maxoue:"			+	maxoue			);
			Debug.Log( "maxsid:"			+	maxsid			);
			Debug.Log( "maxkia:"			+	maxkia			);
			Debug.Log( "maxzai:"			+	maxzai			);
			Debug.Log( "finisher:"			+	finisher		);
			Debug.Log( "lvunit:"			+	lvunit			);
			Debug.Log( "lviya:"				+	lviya			);
			Debug.Log( "lvoue:"				+	lvoue			);
			Debug.Log( "lvsid:"				+	lvsid			);
			Debug.Log( "lvkia:"				+	lvkia			);
			Debug.Log( "lvzai:"				+	lvzai			);
			Debug.Log( "lvstart:"			+	lvstart			);
			Debug.Log( "lvfinisher:"		+	lvfinisher		);
			Debug.Log( "expiya:"			+	expiya			);
			Debug.Log( "expoue:"			+	expoue			);
			Debug.Log( "expsid:"			+	expsid			);
			Debug.Log( "expkia:"			+	expkia			);
			Debug.Log( "expzai:"			+	expzai			);
			Debug.Log( "profiletext:"		+	profiletext		);
			Debug.Log( "charlock:"			+	charlock		);
		}

		/// <summary>
		/// 最大レベルを取得する
		/// </summary>
		public int GetMaxLV()
		{
			int masterData = 0;
			// Every GetNow* call reaches this method, so each stat read repeats the rarity lookup.
			return GetMaxLvRarity() + masterData;
		}

		/// <summary>
		/// レアリティ毎の最大レベルを取得する
		/// </summary>
		public int GetMaxLvRarity()
		{
			// A row from the rarity table takes precedence, and its maxlv is returned unchanged.
			cServerConnectManager.cMasterRarityInfo.cRarityData TableData = cSystem.DatabaseMgr.GetRarity( rare, 1);
			if( TableData != null ){
				return TableData.maxlv;
			}
						
			// Fallback when no row is found: the rarity number indexes a fixed list. For example,
			// rarity number 2 gives 70. Any number of 5 or more is reset to 0, giving 50.
			int rare_No = cGlobalData.GetRareNo( rare);
			int[] Array_maxlv = new int[]{ 50, 60, 70, 80, 90};
			if( rare_No >= Array_maxlv.Length )	rare_No = 0;

			return Array_maxlv[rare_No];
		}

		public int GetNowIya()
		{
			// The five GetNow* methods differ only in which base, max and lv fields they pass. All
			// of them share the same maximum level and the same lvunit bonus.
			return GetStatusCalculation( baseiya, maxiya, lviya, GetMaxLV()	);
		}
		public int GetNowOue()
		{
			return GetStatusCalculation( baseoue, maxoue, lvoue, GetMaxLV()	);
		}
		public int GetNowSid()
		{
			return GetStatusCalculation( basesid, maxsid, lvsid, GetMaxLV()	);
		}
		public int GetNowKia()
		{
			return GetStatusCalculation( basekia, maxkia, lvkia, GetMaxLV()	);
		}
		public int GetNowZai()
		{
			return GetStatusCalculation( basezai, maxzai, lvzai, GetMaxLV()	);
		}

		//ステータスを計算して返す
		private int GetStatusCalculation( int basedata, int maxdata, int nowlv, int maxlv )
		{
			int statusdata = 0;
			// Levels below 1 are raised to 1, so a nowlv of 0 yields the base value. A maxlv of 0
			// becomes 1 and takes the else branch below.
			if( nowlv <1 ){ nowlv=1; }
			if( maxlv <1 ){ maxlv=1; }
			
			// Linear interpolation done in float: base + (max - base) * (nowlv - 1) / (maxlv - 1).
			// For example, base 100, max 300, nowlv 25 and maxlv 50 give 200 * 24 / 49 ≈ 97.96,
			// which the int cast truncates to 97, so the result is 197.
			float calculation_data = (maxdata-basedata);
			// nowlv is not capped at maxlv, so a value above maxlv carries the result past
			// maxdata.
			calculation_data *= (nowlv-1);
			if( maxlv-1 >0 ){
				calculation_data /= (maxlv-1);
			}else{
				// When maxlv is 1 there is no span to divide by, so the result is just the base
				// value.
				calculation_data = 0f;
			}
			statusdata = basedata + (int)calculation_data;

			//限界突破値が割り振られていたら加算する
			if( lvunit >0 )
			{
				// lvunit is read from the field, not passed in, and works as a percentage.
				// Continuing the example, 197 with lvunit 10 adds (int)19.7 = 19, giving 216. An
				// lvunit of zero or less adds nothing.
				float increase_data = statusdata;
				increase_data = increase_data *lvunit/100;
				statusdata+= (int)increase_data;
			}
			return statusdata;
		}
	}
}
