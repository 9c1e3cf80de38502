using UnityEngine;

/// <summary>
/// キャラクターデータのjsonデータ.
/// </summary>
public static class cCharactorDataJson 
{
	/// <summary>
	/// パラメータ.
	/// </summary>
	[System.Serializable]
	public class Parameta
	{
		/// <summary>
		/// 姓.
		/// </summary>
		[SerializeField]
		private	string		familyname;
		/// <summary>
		/// 名.
		/// </summary>
		[SerializeField]
		private	string		name;
		/// <summary>
		/// 姓(よみ).
		/// </summary>
		[SerializeField]
		private	string		familynamey;
		/// <summary>
		/// 名(よみ).
		/// </summary>
		[SerializeField]
		private	string		namey;
		/// <summary>
		/// レア.
		/// </summary>
		[SerializeField]
		private	string		rare;
		/// <summary>
		/// 背番号.
		/// </summary>
		[SerializeField]
		private	int			number;
		/// <summary>
		/// やる気.
		/// </summary>
		[SerializeField]
		private	int			strength;
		/// <summary>
		/// テンション.
		/// </summary>
		[SerializeField]
		private	int			tension;
		/// <summary>
		/// 超資.
		/// </summary>
		[SerializeField]
		private	int			training_chousi;
		/// <summary>
		/// 年齢.
		/// </summary>
		[SerializeField]
		private	int			year;
		/// <summary>
		/// 負傷.
		/// </summary>
		[SerializeField]
		private	bool		injury;
		/// <summary>
		/// 負傷週.
		/// </summary>
		[SerializeField]
		private	int			injuryweek;
		/// <summary>
		/// ID.
		/// </summary>
		[SerializeField]
		private	int			id;
		/// <summary>
		/// 総体ID.
		/// </summary>
		[SerializeField]
		private	int			sotaiid;
		/// <summary>
		/// 利腕投.
		/// </summary>
		[SerializeField]
		private	int			pittingdominant;
		/// <summary>
		/// 利腕打.
		/// </summary>
		[SerializeField]
		private	int			battingdominant;
		/// <summary>
		/// 投球フォーム.
		/// </summary>
		[SerializeField]
		private	int[]		pitchingmotion;
		/// <summary>
		/// 打撃フォーム.
		/// </summary>
		[SerializeField]
		private	int[]		battingmotion;
		/// <summary>
		/// メインポジション.
		/// </summary>
		[SerializeField]
		private	int			mainposition;
		/// <summary>
		/// 実ポジション.
		/// </summary>
		[SerializeField]
		private	int			realposition;
		/// <summary>
		/// 球種.
		/// </summary>
		[SerializeField]
		private	int			pitchtype;
		/// <summary>
		/// 序盤の「長打」の値.
		/// </summary>
		[SerializeField]
		private	int			basepow;
		/// <summary>
		/// 序盤の「巧打」の値.
		/// </summary>
		[SerializeField]
		private	int			basetec;
		/// <summary>
		/// 序盤の「走力」の値.
		/// </summary>
		[SerializeField]
		private	int			baserun;
		/// <summary>
		/// 序盤の「球速」の値.
		/// </summary>
		[SerializeField]
		private	int			basefst;
		/// <summary>
		/// 序盤の「変化」の値.
		/// </summary>
		[SerializeField]
		private	int			basebrk;
		/// <summary>
		/// 序盤の「スタミナ」の値.
		/// </summary>
		[SerializeField]
		private	int			basesta;
		/// <summary>
		/// 終盤の「長打」の値.
		/// </summary>
		[SerializeField]
		private	int			maxpow;
		/// <summary>
		/// 終盤の「巧打」の値.
		/// </summary>
		[SerializeField]
		private	int			maxtec;
		/// <summary>
		/// 終盤の「走力」の値.
		/// </summary>
		[SerializeField]
		private	int			maxrun;
		/// <summary>
		/// 終盤の「球速」の値.
		/// </summary>
		[SerializeField]
		private	int			maxfst;
		/// <summary>
		/// 終盤の「変化」の値.
		/// </summary>
		[SerializeField]
		private	int			maxbrk;
		/// <summary>
		/// 終盤の「スタミナ」の値.
		/// </summary>
		[SerializeField]
		private	int			maxsta;
		/// <summary>
		/// 変化種1.
		/// </summary>
		[SerializeField]
		private	int			typeblk1;
		/// <summary>
		/// 変化種2.
		/// </summary>
		[SerializeField]
		private	int			typeblk2;
		/// <summary>
		/// 変化種3.
		/// </summary>
		[SerializeField]
		private	int			typeblk3;
		/// <summary>
		/// スキル.
		/// </summary>
		[SerializeField]
		private	int			skill;
		/// <summary>
		/// フィニッシャー.
		/// </summary>
		[SerializeField]
		private	int			finisher;
		/// <summary>
		/// ボディ.
		/// </summary>
		[SerializeField]
		private	int			body;
		/// <summary>
		/// 目.
		/// </summary>
		[SerializeField]
		private	int			eye;
		/// <summary>
		/// 眉毛.
		/// </summary>
		[SerializeField]
		private	int			eyebro;
		/// <summary>
		/// 鼻.
		/// </summary>
		[SerializeField]
		private	int			nose;
		/// <summary>
		/// 口.
		/// </summary>
		[SerializeField]
		private	int			mouth;
		/// <summary>
		/// 耳.
		/// </summary>
		[SerializeField]
		private	int			ear;
		/// <summary>
		/// 髪.
		/// </summary>
		[SerializeField]
		private	int			hair;
		/// <summary>
		/// 肌.
		/// </summary>
		[SerializeField]
		private	int			skin;
		/// <summary>
		/// 掌. 体の大きさを表がす。
		/// </summary>
		[SerializeField]
		private	int			grab;
		/// <summary>
		/// 装備ID.
		/// </summary>
		[SerializeField]
		private int			equip;
		/// <summary>
		/// 選手Lv.
		/// </summary>
		[SerializeField]
		private	int			lvunit;
		/// <summary>
		/// パワーLv.
		/// </summary>
		[SerializeField]
		private	int			lvpow;
		/// <summary>
		/// テクLv.
		/// </summary>
		[SerializeField]
		private	int			lvtec;
		/// <summary>
		/// 走力Lv.
		/// </summary>
		[SerializeField]
		private	int			lvrun;
		/// <summary>
		/// 球速Lv.
		/// </summary>
		[SerializeField]
		private	int			lvfst;
		/// <summary>
		/// 変化Lv.
		/// </summary>
		[SerializeField]
		private	int			lvbrk;
		/// <summary>
		/// スタミナLv.
		/// </summary>
		[SerializeField]
		private	int			lvsta;
		/// <summary>
		/// 変化種ブロック1Lv.
		/// </summary>
		[SerializeField]
		private	int			lvblk1;
		/// <summary>
		/// 変化種ブロック2Lv.
		/// </summary>
		[SerializeField]
		private	int			lvblk2;
		/// <summary>
		/// 変化種ブロック3Lv.
		/// </summary>
		[SerializeField]
		private	int			lvblk3;
		/// <summary>
		/// スタートダッシュLv.
		/// </summary>
		[SerializeField]
		private	int			lvstart;
		/// <summary>
		/// スキルLv.
		/// </summary>
		[SerializeField]
		private	int			lvskill;
		/// <summary>
		/// フィニッシャーLv.
		/// </summary>
		[SerializeField]
		private	int			lvfinisher;
		/// <summary>
		/// パワー点蓄積
		/// </summary>
		[SerializeField]
		private	int			exppow;
		/// <summary>
		/// テク点蓄積.
		/// </summary>
		[SerializeField]
		private	int			exptec;
		/// <summary>
		/// 走力点蓄積.
		/// </summary>
		[SerializeField]
		private	int			exprun;
		/// <summary>
		/// 球速点蓄積.
		/// </summary>
		[SerializeField]
		private	int			expfst;
		/// <summary>
		/// 変化点蓄積.
		/// </summary>
		[SerializeField]
		private	int			expbrk;
		/// <summary>
		/// スタミナ点蓄積.
		/// </summary>
		[SerializeField]
		private	int			expsta;
		/// <summary>
		/// 記録打数.
		/// </summary>
		[SerializeField]
		private	int			recbats;
		/// <summary>
		/// 記録ﾋｯﾄ数.
		/// </summary>
		[SerializeField]
		private	int			rechit;
		/// <summary>
		/// 記録HR数.
		/// </summary>
		[SerializeField]
		private	int			rechomerun;
		/// <summary>
		/// 打率.
		/// </summary>
		[SerializeField]
		private	int			recaverage;
		/// <summary>
		/// 記録投球数.
		/// </summary>
		[SerializeField]
		private	int			recpitchcount;
		/// <summary>
		/// 記録失点数.
		/// </summary>
		[SerializeField]
		private	int			recearnedrun;
		/// <summary>
		/// 今回打計数.
		/// </summary>
		[SerializeField]
		private int			nowbatscount;
		/// <summary>
		/// 今回投球数.
		/// </summary>
		[SerializeField]
		private	int			nowpitchcount;
		/// <summary>
		/// 今回被安打数.
		/// </summary>
		[SerializeField]
		private	int			nowhitcount;
		/// <summary>
		/// 今回失点計数.
		/// </summary>
		[SerializeField]
		private	int			nowearnedrun;
		/// <summary>
		/// 今回被HR数.
		/// </summary>
		[SerializeField]
		private	int			nowhomeruncount;
		/// <summary>
		/// ボーナス安打数持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonushit;
		/// <summary>
		/// ボーナス二塁打数持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonus2hit;
		/// <summary>
		/// ボーナス三塁打数持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonus3hit;
		/// <summary>
		/// ボーナスHR持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonushome;
		/// <summary>
		/// ボーナス得点持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonuspoint;
		/// <summary>
		/// ボーナス三振持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonusout;
		/// <summary>
		/// ボーナス奪三振持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonusstrike;
		/// <summary>
		/// ボーナス盗塁持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonusrun;
		/// <summary>
		/// ボーナスノーヒット持ち越し分.
		/// </summary>
		[SerializeField]
		private	int			bonusnohit;
		/// <summary>
		/// NPC判断.
		/// </summary>
		[SerializeField]
		private	bool		npc;
		/// <summary>
		/// 選手ロック.
		/// </summary>
		[SerializeField]
		private	bool		charlock;

		/// <summary>
		/// インスタンスを初期化.
		/// </summary>
		public Parameta()
		{

		}


		/// <summary>
		/// インスタンスを初期化.
		/// </summary>
		public Parameta(
			string _familyname,
			string _name,
			string _familynamey,
			string _namey,
			string _rare,
			int _number,
			int _strength,
			int _tension,
			int _year,
			bool _injury,
			int _injuryweek,
			int _id,
			int _pittingdominant,
			int _battingdominant,
			int[] _pittingmosion,
			int[] _battingmosion,
			int _mainposition,
			int _pitchtype,
			int _basepow,
			int _basetec,
			int _baserun,
			int _basefst,
			int _basebrk,
			int _basesta,
			int _maxpow,
			int _maxtec,
			int _maxrun,
			int _maxfst,
			int _maxbrk,
			int _maxsta,
			int _typeblk1,
			int _typeblk2,
			int _typeblk3,
			int _skill,
			int _finisher,
			int _body,
			int _eye,
			int _eyebro,
			int _nose,
			int _mouth,
			int _ear,
			int _hair,
			int _skin,
			int _grab,
			int _equip,
			int _lvunit,
			int _lvpow,
			int _lvtec,
			int _lvrun,
			int _lvfst,
			int _lvbrk,
			int _lvsta,
			int _lvblk1,
			int _lvblk2,
			int _lvblk3,
			int _lvstart,
			int _lvskill,
			int _lvfinisher,
			int _expunit,
			int _exppow,
			int _exptec,
			int _exprun,
			int _expfst,
			int _expbrk,
			int _expsta,
			int _expblk1,
			int _expblk2,
			int _expblk3,
			int _expstart,
			int _expskill,
			int _expfinisher,
			int _recbats,
			int _rechit,
			int _rechomerun,
			int _recaverage,
			int _recpitchcount,
			int _recearnedrun, 
			int _nowbatscount,
			int _nowpitchcount, 
			int _nowhitcount,
			int _nowearnedrun, 
			int _nowhomeruncount,
			int _bonushit,
			int _bonus2hit,
			int _bonus3hit,
			int _bonushome,
			int _bonuspoint,
			int _bonusout,
			int _bonusstrike,
			int _bonusrun,
			int _bonusnohit,
			bool _npc,
			bool _lock)
		{
			familyname = _familyname;
			name = _name;
			familynamey = _familynamey;
			namey = _namey;
			rare = _rare;
			number = _number;
			strength = _strength;
			tension = _tension;
			year = _year;
			injury = _injury;	// 負傷.
			injuryweek = _injuryweek;	// 負傷週.
			id = _id;		// ID.
			// The second id is seeded from the same id here; SetJsonParameta instead copies
			// sotaiid separately, so the two can differ only through that path or the setter.
			sotaiid = _id;
			pittingdominant = _pittingdominant;		//	利腕投.
			battingdominant = _battingdominant;		//	利腕打.
			// The motion arrays are stored by reference, not copied, so changes made through the
			// caller's array show up here.
			Pitchingmotion = _pittingmosion;
			Battingmotion = _battingmosion;
			mainposition = _mainposition;		//	メインポジション.
			pitchtype = _pitchtype;		//	球種.
			basepow = _basepow;
			basetec = _basetec;
			baserun = _baserun;
			basefst = _basefst;
			basebrk = _basebrk;
			basesta = _basesta;
			maxpow = _maxpow;
			maxtec = _maxtec;
			maxrun = _maxrun;
			maxfst = _maxfst;
			maxbrk = _maxbrk;
			maxsta = _maxsta;
			typeblk1 = _typeblk1;		//	変化種1.
			typeblk2 = _typeblk2;		//	変化種2.
			typeblk3 = _typeblk3;		//	変化種3.
			skill = _skill;		//	スキル.
			finisher = _finisher;		//	フィニッシャー.
			body = _body;		//	ボディ.
			eye = _eye;		//	目.
			eyebro = _eyebro;		//	眉毛.
			nose = _nose;		//	鼻.
			mouth = _mouth;		//	口.
			ear = _ear;		//	耳.
			hair = _hair;		//	髪.
			skin = _skin;
			grab = _grab;		//	掌. 体の大きさ.
			equip = _equip;		//	装備ﾃﾞｰﾀ.
			lvunit = _lvunit;
			lvpow = _lvpow;
			lvtec = _lvtec;
			lvrun = _lvrun;
			lvfst = _lvfst;
			lvbrk = _lvbrk;
			lvsta = _lvsta;
			lvblk1 = _lvblk1;
			lvblk2 = _lvblk2;
			lvblk3 = _lvblk3;
			lvstart = _lvstart;
			lvskill = _lvskill;
			lvfinisher = _lvfinisher;
			exppow = _exppow;
			exptec = _exptec;
			exprun = _exprun;
			expfst = _expfst;
			expbrk = _expbrk;
			expsta = _expsta;
			recbats = _recbats;
			rechit = _rechit;
			rechomerun = _rechomerun;
			recaverage = _recaverage;
			recpitchcount = _recpitchcount;
			recearnedrun = _recearnedrun;
			nowbatscount = _nowbatscount;
			nowpitchcount = _nowpitchcount;
			nowhitcount = _nowhitcount;
			nowearnedrun = _nowearnedrun;
			nowhomeruncount = _nowhomeruncount;
			bonushit = _bonushit;
			bonus2hit = _bonus2hit;
			bonus3hit = _bonus3hit;
			bonushome = _bonushome;
			bonuspoint = _bonuspoint;
			bonusout = _bonusout;
			bonusstrike = _bonusstrike;
			bonusrun = _bonusrun;
			bonusnohit = _bonusnohit;
			npc = _npc;	// NPCか？
			charlock = _lock;
		}

		/// <summary>
		/// インスタンスを初期化.
		/// </summary>
		public Parameta(cCharactorData.Parameta _para)
		{
			// Fills every field from the runtime player data through the property setters.
			SetJsonParameta (_para);			
		}

		/// <summary>
		/// 姓のゲッター、セッター.
		/// </summary>
		/// <value>The familyname.</value>
		public string Familyname{
			get{ return familyname; }
			set{ familyname = value; }
		}
		
		/// <summary>
		/// 名のゲッター、セッター.
		/// </summary>
		/// <value>The name.</value>
		public string Name{
			get{ return name; }
			set{ name = value; }
		}

		/// <summary>
		/// 姓(よみ)のゲッター、セッター.
		/// </summary>
		/// <value>The familyname.</value>
		public string FamilynameY{
			get{ return familynamey; }
			set{ familynamey = value; }
		}
		
		/// <summary>
		/// 名(よみ)のゲッター、セッター.
		/// </summary>
		/// <value>The name.</value>
		public string NameY{
			get{ return namey; }
			set{ namey = value; }
		}

		/// <summary>
		/// レアのゲッター、セッター.
		/// </summary>
		/// <value>The rare.</value>
		public string Rare{
			get{ return rare; }
			set{ rare = value; }
		}

		/// <summary>
		/// 背番号のゲッター、セッター.
		/// </summary>
		/// <value>The number.</value>
		public int Number{
			get{ return number; }
			set{ number = value; }
		}

		/// <summary>
		/// 「やる気」のゲッター、セッター.
		/// </summary>
		/// <value>The strength.</value>
		public int Strength{
			get{ return strength; }
			set{ strength = value; }
		}

		/// <summary>
		/// テンションのゲッター、セッター.
		/// </summary>
		/// <value>The tension.</value>
		public int Tension{
			get{ return tension; }
			set{ tension = value; }
		}

		/// <summary>
		/// 超資のゲッター、セッター.
		/// </summary>
		/// <value>The Training_chousi.</value>
		public int Training_chousi{
			get{ return training_chousi; }
			set{ training_chousi = value; }
		}

		/// <summary>
		/// 年齢のゲッター、セッター.
		/// </summary>
		/// <value>The year.</value>
		public int Year{
			get{ return year; }
			set{ year = value; }
		}

		/// <summary>
		/// 負傷のゲッター、セッター.
		/// </summary>
		/// <value>The Injury.</value>
		public bool Injury{
			get{ return injury; }
			set{ injury = value; }
		}

		/// <summary>
		/// 負傷週のゲッター、セッター.
		/// </summary>
		/// <value>The Injuryweek.</value>
		public int InjuryWeek{
			get{ return injuryweek; }
			set{ injuryweek = value; }
		}

		/// <summary>
		/// ID のゲッター、セッター.
		/// </summary>
		/// <value>The id.</value>
		public int Id{
			get{ return id; }
			set{ id = value; }
		}

		//! 総体IDのゲッター、セッター.
		public int sotaiId
		{
			get{ return sotaiid; }
			set{ sotaiid = value; }
		}

		/// <summary>
		/// 投利腕のゲッター、セッター.
		/// </summary>
		/// <value>The pittingdominant.</value>
		public int Pittingdominant{
			get{ return pittingdominant; }
			set{ pittingdominant = value; }
		}

		/// <summary>
		/// 打利腕のゲッター、セッター.
		/// </summary>
		/// <value>The Battingdominant.</value>
		public int Battingdominant{
			get{ return battingdominant; }
			set{ battingdominant = value; }
		}

		/// <summary>
		/// 投球フォームのゲッター、セッター.
		/// </summary>
		/// <value>The pitchingmotion.</value>
		public int[] Pitchingmotion{
			get{ return pitchingmotion; }
			set{ pitchingmotion = value; }
		}

		/// <summary>
		/// 打撃フォームのゲッター、セッター.
		/// </summary>
		/// <value>The battingmotion.</value>
		public int[] Battingmotion{
			get{ return battingmotion; }
			set{ battingmotion = value; }
		}

		/// <summary>
		///メインポジションのゲッター、セッター.
		/// </summary>
		/// <value>The Mainposition.</value>
		public int Mainposition{
			get{ return mainposition; }
			set{ mainposition = value; }
		}

		//! 実ポジション
		public int Realposition{
			get{
				return realposition;				
			}
			set{
				realposition = value;
			}
		}

		/// <summary>
		///球種のゲッター、セッター.
		/// </summary>
		/// <value>The Pitchtype.</value>
		public int Pitchtype{
			get{ return pitchtype; }
			set{ pitchtype = value; }
		}

		/// <summary>
		///序盤の「長打」の値のゲッター、セッター.
		/// </summary>
		/// <value>The basepow.</value>
		public int Basepow{
			get{ return basepow; }
			set{ basepow = value; }
		}

		/// <summary>
		/// 序盤の「巧打」の値のゲッター、セッター.
		/// </summary>
		/// <value>The basetec.</value>
		public int Basetec{
			get{ return basetec; }
			set{ basetec = value; }
		}

		/// <summary>
		/// 序盤の「走力」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Baserun.</value>
		public int Baserun{
			get{ return baserun; }
			set{ baserun = value; }
		}

		/// <summary>
		/// 序盤の「球速」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Basefst.</value>
		public int Basefst{
			get{ return basefst; }
			set{ basefst = value; }
		}

		/// <summary>
		///  序盤の「変化」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Basebrk.</value>
		public int Basebrk{
			get{ return basebrk; }
			set{ basebrk = value; }
		}

		/// <summary>
		/// 序盤の「スタミナ」の値のゲッター、セッター.
		/// </summary>
		/// <value>The basesta.</value>
		public int Basesta{
			get{ return basesta; }
			set{ basesta = value; }
		}

		/// <summary>
		/// 終盤の「長打」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Maxpow.</value>
		public int Maxpow{
			get{ return maxpow; }
			set{ maxpow = value; }
		}

		/// <summary>
		/// 終盤の「巧打」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Maxtec.</value>
		public int Maxtec{
			get{ return maxtec; }
			set{ maxtec = value; }
		}
		
		/// <summary>
		/// 終盤の「走力」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Maxrun.</value>
		public int Maxrun{
			get{ return maxrun; }
			set{ maxrun = value; }
		}

		/// <summary>
		/// 終盤の「球速」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Maxfst.</value>
		public int Maxfst{
			get{ return maxfst; }
			set{ maxfst = value; }
		}

		/// <summary>
		/// 終盤の「変化」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Maxbrk.</value>
		public int Maxbrk{
			get{ return maxbrk; }
			set{ maxbrk = value; }
		}

		/// <summary>
		/// 終盤の「スタミナ」の値のゲッター、セッター.
		/// </summary>
		/// <value>The Maxsta.</value>
		public int Maxsta{
			get{ return maxsta; }
			set{ maxsta = value; }
		}

		/// <summary>
		/// 変化種1ゲッター、セッター.
		/// </summary>
		/// <value>The Typeblk1.</value>
		public int Typeblk1 {
			get{ return typeblk1; }
			set{ typeblk1 = value; }
		}

		/// <summary>
		/// 変化種2ゲッター、セッター.
		/// </summary>
		/// <value>The Typeblk2.</value>
		public int Typeblk2 {
			get{ return typeblk2; }
			set{ typeblk2 = value; }
		}

		/// <summary>
		/// 変化種3ゲッター、セッター.
		/// </summary>
		/// <value>The Typeblk3.</value>
		public int Typeblk3 {
			get{ return typeblk3; }
			set{ typeblk3 = value; }
		}

		/// <summary>
		/// スキルのゲッター、セッター.
		/// </summary>
		/// <value>The Skill.</value>
		public int Skill {
			get{ return skill; }
			set{ skill = value; }
		}

		/// <summary>
		/// フィニッシャーのゲッター、セッター.
		/// </summary>
		/// <value>The Finisher.</value>
		public int Finisher {
			get{ return finisher; }
			set{ finisher = value; }
		}

		/// <summary>
		/// ボディのゲッター、セッター.
		/// </summary>
		/// <value>The Body.</value>
		public int Body {
			get{ return body; }
			set{ body = value; }
		}

		/// <summary>
		/// 目のゲッター、セッター.
		/// </summary>
		/// <value>The Eye.</value>
		public int Eye {
			get{ return eye; }
			set{ eye = value; }
		}

		/// <summary>
		/// 眉毛のゲッター、セッター.
		/// </summary>
		/// <value>The Eyebro.</value>
		public int Eyebro {
			get{ return eyebro; }
			set{ eyebro = value; }
		}

		/// <summary>
		/// 鼻のゲッター、セッター.
		/// </summary>
		/// <value>The Nose.</value>
		public int Nose {
			get{ return nose; }
			set{ nose = value; }
		}

		/// <summary>
		/// 口のゲッター、セッター.
		/// </summary>
		/// <value>The Mouth.</value>
		public int Mouth {
			get{ return mouth; }
			set{ mouth = value; }
		}
		
		/// <summary>
		/// 耳のゲッター、セッター.
		/// </summary>
		/// <value>The Ear.</value>
		public int Ear {
			get{ return ear; }
			set{ ear = value; }
		}

		/// <summary>
		/// 髪のゲッター、セッター.
		/// </summary>
		/// <value>The Hair.</value>
		public int Hair {
			get{ return hair; }
			set{ hair = value; }
		}

		/// <summary>
		/// 肌のゲッター、セッター.
		/// </summary>
		/// <value>The Skin.</value>
		public int Skin {
			get{ return skin; }
			set{ skin = value; }
		}

		/// <summary>
		/// 掌ゲッター、セッター. 体の大きさを表す.
		/// </summary>
		/// <value>The Grab.</value>
		public int Grab {
			get{ return grab; }
			set{ grab = value; }
		}
		
		/// <summary>
		/// 装備IDのゲッター、セッター.
		/// </summary>
		/// <value>The Equip.</value>
		public int Equip {
			get{ return equip; }
			set{ equip = value; }
		}

		/// <summary>
		/// 選手Lvゲッター、セッター.
		/// </summary>
		/// <value>The lvunit.</value>
		public int Lvunit {
			get{ return lvunit; }
			set{ lvunit = value; }
		}
		
		/// <summary>
		/// パワーLvゲッター、セッター.
		/// </summary>
		/// <value>The lvpow.</value>
		public int Lvpow {
			get{ return lvpow; }
			set{ lvpow = value; }
		}

		/// <summary>
		/// テクLvゲッター、セッター.
		/// </summary>
		/// <value>The lvtec.</value>
		public int Lvtec {
			get{ return lvtec; }
			set{ lvtec = value; }
		}

		/// <summary>
		/// 走力Lvゲッター、セッター.
		/// </summary>
		/// <value>The lvrun.</value>
		public int Lvrun {
			get{ return lvrun; }
			set{ lvrun = value; }
		}

		/// <summary>
		/// 球速Lvゲッター、セッター.
		/// </summary>
		/// <value>The Lvfst.</value>
		public int Lvfst {
			get{ return lvfst; }
			set{ lvfst = value; }
		}

		/// <summary>
		/// 変化Lvゲッター、セッター.
		/// </summary>
		/// <value>The Lvbrk.</value>
		public int Lvbrk {
			get{ return lvbrk; }
			set{ lvbrk = value; }
		}
		
		/// <summary>
		/// スタミナLvゲッター、セッター.
		/// </summary>
		/// <value>The Lvsta.</value>
		public int Lvsta {
			get{ return lvsta; }
			set{ lvsta = value; }
		}

		/// <summary>
		/// 変化種ブロック1Lvゲッター、セッター.
		/// </summary>
		/// <value>The Lvblk1.</value>
		public int Lvblk1 {
			get{ return lvblk1; }
			set{ lvblk1 = value; }
		}

		/// <summary>
		/// 変化種ブロック2Lvゲッター、セッター.
		/// </summary>
		/// <value>The Lvblk2.</value>
		public int Lvblk2 {
			get{ return lvblk2; }
			set{ lvblk2 = value; }
		}

		/// <summary>
		/// 変化種ブロック3Lvゲッター、セッター.
		/// </summary>
		/// <value>The Lvblk3.</value>
		public int Lvblk3 {
			get{ return lvblk3; }
			set{ lvblk3 = value; }
		}
		
		/// <summary>
		/// スタートダッシュLvゲッター、セッター.
		/// </summary>
		/// <value>The Lvstart.</value>
		public int Lvstart {
			get{ return lvstart; }
			set{ lvstart = value; }
		}

		/// <summary>
		/// スキルLvゲッター、セッター
		/// </summary>
		/// <value>The Lvskill.</value>
		public int Lvskill {
			get{ return lvskill; }
			set{ lvskill = value; }
		}
		
		/// <summary>
		/// フィニッシャーLvゲッター、セッター.
		/// </summary>
		/// <value>The Lvfinisher.</value>
		public int Lvfinisher {
			get{ return lvfinisher; }
			set{ lvfinisher = value; }
		}

		/// <summary>
		/// 長打点蓄積ゲッター、セッター.
		/// </summary>
		/// <value>The Exppow.</value>
		public int Exppow {
			get{ return exppow; }
			set{ exppow = value; }
		}

		/// <summary>
		/// テク点蓄積ゲッター、セッター.
		/// </summary>
		/// <value>The Exptec.</value>
		public int Exptec {
			get{ return exptec; }
			set{ exptec = value; }
		}
		
		/// <summary>
		/// 走力点蓄積ゲッター、セッター.
		/// </summary>
		/// <value>The Exprun.</value>
		public int Exprun {
			get{ return exprun; }
			set{ exprun = value; }
		}

		/// <summary>
		/// 球速点蓄積ゲッター、セッター.
		/// </summary>
		/// <value>The Expfst.</value>
		public int Expfst {
			get{ return expfst; }
			set{ expfst = value; }
		}

		/// <summary>
		/// 変化点蓄積ゲッター、セッター.
		/// </summary>
		/// <value>The Expbrk.</value>
		public int Expbrk {
			get{ return expbrk; }
			set{ expbrk = value; }
		}

		/// <summary>
		/// スタミナ点蓄積ゲッター、セッター.
		/// </summary>
		/// <value>The Expsta.</value>
		public int Expsta {
			get{ return expsta; }
			set{ expsta = value; }
		}
		
		/// <summary>
		/// 記録打数ゲッター、セッター.
		/// </summary>
		/// <value>The Recbats.</value>
		public int Recbats {
			get{ return recbats; }
			set{ recbats = value; }
		}
		/// <summary>
		/// 記録ﾋｯﾄ数ゲッター、セッター.
		/// </summary>
		/// <value>The Rechit.</value>
		public int Rechit{
			get{ return rechit; }
			set{ rechit = value; }
		}

		/// <summary>
		/// 記録HR数ゲッター、セッター.
		/// </summary>
		/// <value>The Rechomerun.</value>
		public int Rechomerun{
			get{ return rechomerun; }
			set{ rechomerun = value; }
		}

		/// <summary>
		/// Recaverage.
		/// </summary>
		/// <value>The Recaverage.</value>
		public int Recaverage{
			get{ return recaverage; }
			set{ recaverage = value; }
		}

		/// <summary>
		/// Recpitchcount.
		/// </summary>
		/// <value>The Recpitchcount.</value>
		public int Recpitchcount{
			get{ return recpitchcount; }
			set{ recpitchcount = value; }
		}

		/// <summary>
		/// Recearnedrun.
		/// </summary>
		/// <value>The Recearnedrun.</value>
		public int Recearnedrun
		{
			get{ return recearnedrun; }
			set{ recearnedrun = value; }
		}
		
		public int Nowbatscount
		{
			get{ return nowbatscount; }
			set{ nowbatscount = value; }
		}
		
		/// <summary>
		/// Nowpitchcount.
		/// </summary>
		/// <value>The Nowpitchcount.</value>
		public int Nowpitchcount
		{
			get{ return nowpitchcount; }
			set{ nowpitchcount = value; }
		}
		
		/// <summary>
		/// Nowhitcount.
		/// </summary>
		/// <value>The Nowhitcount.</value>
		public int Nowhitcount
		{
			get{ return nowhitcount; }
			set{ nowhitcount = value; }
		}

		/// <summary>
		/// Nowearnedrun.
		/// </summary>
		/// <value>The Nowearnedrun.</value>
		public int Nowearnedrun
		{
			get{ return nowearnedrun; }
			set{ nowearnedrun = value; }
		}
		
		/// <summary>
		/// Nowhomeruncount.
		/// </summary>
		/// <value>The Nowhomeruncount.</value>
		public int Nowhomeruncount
		{
			get{ return nowhomeruncount; }
			set{ nowhomeruncount = value; }
		}
		
		/// <summary>
		/// Bonushit.
		/// </summary>
		/// <value>The Bonushit.</value>
		public int Bonushit
		{
			get{ return bonushit; }
			set{ bonushit = value; }
		}

		/// <summary>
		/// Bonus2hit.
		/// </summary>
		/// <value>The Bonus2hit.</value>
		public int Bonus2hit
		{
			get{ return bonus2hit; }
			set{ bonus2hit = value; }
		}
		
		/// <summary>
		/// Bonus3hit.
		/// </summary>
		/// <value>The Bonus3hit.</value>
		public int Bonus3hit
		{
			get{ return bonus3hit; }
			set{ bonus3hit = value; }
		}
		
		/// <summary>
		/// Bonushome.
		/// </summary>
		/// <value>The Bonushome.</value>
		public int Bonushome
		{
			get{ return bonushome; }
			set{ bonushome = value; }
		}
		
		/// <summary>
		/// Bonuspoint.
		/// </summary>
		/// <value>The Bonuspoint.</value>
		public int Bonuspoint
		{
			get{ return bonuspoint; }
			set{ bonuspoint = value; }
		}
		
		/// <summary>
		/// Bonusout.
		/// </summary>
		/// <value>The Bonusout.</value>
		public int Bonusout
		{
			get{ return bonusout; }
			set{ bonusout = value; }
		}

		/// <summary>
		/// Bonusstrike.
		/// </summary>
		/// <value>The Bonusstrike.</value>
		public int Bonusstrike
		{
			get{ return bonusstrike; }
			set{ bonusstrike = value; }
		}
		
		/// <summary>
		/// Bonusrun.
		/// </summary>
		/// <value>The Bonusrun.</value>
		public int Bonusrun
		{
			get{ return bonusrun; }
			set{ bonusrun = value; }
		}

		/// <summary>
		/// Bonusnohit.
		/// </summary>
		/// <value>The Bonusnohit.</value>
		public int Bonusnohit
		{
			get{ return bonusnohit; }
			set{ bonusnohit = value; }
		}
		
		/// <summary>
		/// Npc.
		/// </summary>
		/// <value>The Npc.</value>
		public bool Npc{
			get{ return npc; }
			set{ npc = value; }
		}

		/// <summary>
		/// 選手ロック.
		/// </summary>
		/// <value>The col char lock.</value>
		public bool CharLock
		{
			get{ return charlock; }
			set{ charlock = value; }
		}

		/// <summary>
		/// このインスタンスからcCharactorData.ParametaClassを作成します.
		/// </summary>
		/// <returns>The param.</returns>
		public cCharactorData.Parameta CreateParam()
		{
			// The runtime object is built from this record itself, so field changes made here
			// before the call carry over to it.
			cCharactorData.Parameta parameta = new cCharactorData.Parameta(this);
			return parameta;
		}

		/// <summary>
		/// このインスタンスにjsonのデータをセット.
		/// </summary>
		public void SetJsonParameta(cCharactorData.Parameta _para)
		{
			// Copies every field from the runtime player data, including training_chousi and
			// realposition, which the long constructor never sets.
			Familyname		= _para.familyname;
			Name			= _para.name;
			FamilynameY		= _para.familynamey;
			NameY			= _para.namey;
			Rare			= _para.rare;
			Number			= _para.number;
			Strength		= _para.strength;
			Tension			= _para.tension;
			Training_chousi	= _para.training_chousi;
			Year			= _para.year;
			Injury			= _para.injury;
			InjuryWeek		= _para.injuryweek;
			Id				= _para.id;
			sotaiId			= _para.sotaiid;
			Pittingdominant	= _para.pittingdominant;
			Battingdominant	= _para.battingdominant;
			// The arrays are assigned by reference, so this object and the runtime data share the
			// same motion arrays after the copy.
			Pitchingmotion	= _para.pitchingmotion;
			Battingmotion	= _para.battingmotion;
			Mainposition	= _para.mainposition;
			Realposition	= _para.realposition;
			Pitchtype		= _para.pitchtype;
			Basepow			= _para.basepow;
			Basetec			= _para.basetec;
			Baserun			= _para.baserun;
			Basefst			= _para.basefst;
			Basebrk			= _para.basebrk;
			Basesta			= _para.basesta;
			Maxpow			= _para.maxpow;
			Maxtec			= _para.maxtec;
			Maxrun			= _para.maxrun;
			Maxfst			= _para.maxfst;
			Maxbrk			= _para.maxbrk;
			Maxsta			= _para.maxsta;
			Typeblk1		= _para.typeblk1;
			Typeblk2		= _para.typeblk2;
			Typeblk3		= _para.typeblk3;
			Skill			= _para.skill;
			Finisher		= _para.finisher;
			Body			= _para.body;
			Eye				= _para.eye;
			Eyebro			= _para.eyebro;
			Nose			= _para.nose;
			Mouth			= _para.mouth;
			Ear				= _para.ear;
			Hair			= _para.hair;
			Skin			= _para.skin;
			Grab			= _para.grab;
			Equip			= _para.equip;
			Lvunit			= _para.lvunit;
			Lvpow			= _para.lvpow;
			Lvtec			= _para.lvtec;
			Lvrun			= _para.lvrun;
			Lvfst			= _para.lvfst;
			Lvbrk			= _para.lvbrk;
			Lvsta			= _para.lvsta;
			Lvblk1			= _para.lvblk1;
			Lvblk2			= _para.lvblk2;
			Lvblk3			= _para.lvblk3;
			Lvstart			= _para.lvstart;
			Lvskill			= _para.lvskill;
			Lvfinisher		= _para.lvfinisher;
			Exppow			= _para.exppow;
			Exptec			= _para.exptec;
			Exprun			= _para.exprun;
			Expfst			= _para.expfst;
			Expbrk			= _para.expbrk;
			Expsta			= _para.expsta;
			Recbats			= _para.recbats;
			Rechit			= _para.rechit;
			Rechomerun		= _para.rechomerun;
			Recaverage		= _para.recaverage;
			Recpitchcount	= _para.recpitchcount;
			Recearnedrun	= _para.recearnedrun;
			Nowbatscount	= _para.nowbatscount;
			Nowpitchcount	= _para.nowpitchcount;
			Nowhitcount		= _para.nowhitcount;
			Nowearnedrun	= _para.nowearnedrun;
			Nowhomeruncount	= _para.nowhomeruncount;
			Bonushit		= _para.bonushit;
			Bonus2hit		= _para.bonus2hit;
			Bonus3hit		= _para.bonus3hit;
			Bonushome		= _para.bonushome;
			Bonuspoint		= _para.bonuspoint;
			Bonusout		= _para.bonusout;
			Bonusstrike		= _para.bonusstrike;
			Bonusrun		= _para.bonusrun;
			Bonusnohit		= _para.bonusnohit;
			Npc				= _para.npc;
			CharLock		= _para.charlock;
		}

		public void Log()
		{
			Debug.Log("familyname:" + familyname);
			Debug.Log("name:" + name);
			Debug.Log("familynamey:" + familynamey);
			Debug.Log("namey:" + namey);
			Debug.Log("rare:" + rare);
			Debug.Log("number:" + number);
			Debug.Log("strength:" + strength);
			Debug.Log("tension:" + tension);
			Debug.Log("year:" + year);
			Debug.Log("injury:" + injury);
			Debug.Log("injuryweek:" + injuryweek);
			Debug.Log("id:" + id);
			Debug.Log("pittingdominant:" + pittingdominant);
			Debug.Log("battingdominant:" + battingdominant);
			// Both motion arrays must be non-null before this logging runs, since their Length is
			// read without a check.
			for( int i=0; i<pitchingmotion.Length; i++ ){
				Debug.Log("cCharactorData>>pitchingmotion:" + pitchingmotion[i]);
			}
			for( int i=0; i<battingmotion.Length; i++ ){
				Debug.Log("cCharactorData>>battingmotion:" + battingmotion[i]);
			}
			Debug.Log("mainposition:" + mainposition);
			Debug.Log("pitchtype:" + pitchtype);
			Debug.Log("basepow:" + basepow);
			Debug.Log("basetec:" + basetec);
			Debug.Log("baserun:" + baserun);
			Debug.Log("basefst:" + basefst);
			Debug.Log("basebrk:" + basebrk);
			Debug.Log("basesta:" + basesta);
			Debug.Log("maxpow:" + maxpow);
			Debug.Log("maxtec:" + maxtec);
			Debug.Log("maxrun:" + maxrun);
			Debug.Log("maxfst:" + maxfst);
			Debug.Log("maxbrk:" + maxbrk);
			Debug.Log("maxsta:" + maxsta);
			Debug.Log("typeblk1:" + typeblk1);
			Debug.Log("typeblk2:" + typeblk2);
			Debug.Log("typeblk3:" + typeblk3);
			Debug.Log("skill:" + skill);
			Debug.Log("finisher:" + finisher);
			Debug.Log("body:" + body);
			Debug.Log("eye:" + eye);
			Debug.Log("eyebro:" + eyebro);
			Debug.Log("nose:" + nose);
			Debug.Log("mouth:" + mouth);
			Debug.Log("ear:" + ear);
			Debug.Log("hair:" + hair);
			Debug.Log("skin:" + skin);
			Debug.Log("grab:" + grab);
			Debug.Log("equip:" + equip);
			Debug.Log("lvunit:" + lvunit);
			Debug.Log("lvpow:" + lvpow);
			Debug.Log("lvtec:" + lvtec);
			Debug.Log("lvrun:" + lvrun);
			Debug.Log("lvfst:" + lvfst);
			Debug.Log("lvbrk:" + lvbrk);
			Debug.Log("lvsta:" + lvsta);
			Debug.Log("lvblk1:" + lvblk1);
			Debug.Log("lvblk2:" + lvblk2);
			Debug.Log("lvblk3:" + lvblk3);
			Debug.Log("lvstart:" + lvstart);
			Debug.Log("lvskill:" + lvskill);
			Debug.Log("lvfinisher:" + lvfinisher);
			Debug.Log("exppow:" + exppow);
			Debug.Log("exptec:" + exptec);
			Debug.Log("exprun:" + exprun);
			Debug.Log("expfst:" + expfst);
			Debug.Log("expbrk:" + expbrk);
			Debug.Log("expsta:" + expsta);
			Debug.Log("recbats:" + recbats);
			Debug.Log("rechit:" + rechit);
			Debug.Log("rechomerun:" + rechomerun);
			Debug.Log("recaverage:" + recaverage);
			Debug.Log("recpitchcount:" + recpitchcount);
			Debug.Log("recearnedrun:" + recearnedrun);
			Debug.Log("nowbatscount:" + nowbatscount);
			Debug.Log("nowpitchcount:" + nowpitchcount);
			Debug.Log("nowhitcount:" + nowhitcount);
			Debug.Log("nowearnedrun:" + nowearnedrun);
			Debug.Log("nowhomeruncount:" + nowhomeruncount);
			Debug.Log("npc:" + npc);
			Debug.Log("charlock:" + charlock);
		}

		public void LogParam1()
		{
			// The summary string is built up here but never output, so calling this method shows
			// nothing.
			string _log = "[" + familyname+ "/" + name+ "] : ";
			_log += string.Empty + year+ "年 : ";
			_log += "守備位置" + mainposition+ " :: ";
			_log += "長打[Lv" + lvpow+ "] = " + basepow + "->" + maxpow+ " : ";
			_log += "巧打[Lv" + lvtec+ "] = " + basetec + "->" + maxtec+ " : ";
			_log += "守走[Lv" + lvrun+ "] = " + baserun + "->" + maxrun+ " : ";
			_log += "球威[Lv" + lvfst+ "] = " + basefst + "->" + maxfst+ " : ";
			_log += "変化[Lv" + lvbrk+ "] = " + basebrk + "->" + maxbrk+ " : ";
			_log += "ｽﾀﾐﾅ[Lv" + lvsta+ "] = " + basesta + "->" + maxsta+ " : ";
			_log += "変化種[" + typeblk1+ "," + typeblk2+ "," + typeblk3+ "]";
		}

		/// <summary>
		/// 肉体系.
		/// </summary>
		/// <param name="_body">ボディー</param>
		/// <param name="_eye">目</param>
		/// <param name="_eyebro">眉毛</param>
		/// <param name="_nose">鼻</param>
		/// <param name="_mouth">口</param>
		/// <param name="_ear">耳</param>
		/// <param name="_hair">髪</param>
		/// <param name="_skin">肌</param>
		public void SetBodyParts(int _body, int _eye, int _eyebro, int _nose, int _mouth, int _ear, int _hair, int _skin)
		{
			// Sets only the appearance indices; grab and equip are left as they were.
			body	= _body;
			eye		= _eye;
			eyebro	= _eyebro;
			nose	= _nose;
			mouth	= _mouth;
			ear		= _ear;
			hair	= _hair;
			skin	= _skin;
		}

		/// <summary>
		/// その選手のMAXレベル.
		/// </summary>
		/// <returns>その選手のレベルMAX</returns>
		public int GetMaxLV()
		{
			// Max level currently comes from rarity alone; the running total leaves room for other
			// contributions to be added on top.
			int maxlv = 0;

			// レアによるMAXレベルの変動.
			maxlv += GetMaxLvRarity();

			return maxlv;
		}

		/// <summary>
		/// レア度からのMAXレベルを計算.
		/// </summary>
		/// <returns>MAXレベル.</returns>
		public int GetMaxLvRarity()
		{
			// A rarity entry from the database takes precedence; the built-in table below is used
			// only when no entry is found for this rare string.
			cServerConnectManager.cMasterRarityInfo.cRarityData rarityparam = cSystem.DatabaseMgr.GetRarity(rare, 0);
			if (rarityparam != null)
				return rarityparam.maxlv;

			// Fallback table maps rarity index to max level: index 0 gives 50, index 4 gives 90.
			// An index at or past the table length falls back to index 0, so an unknown rarity
			// gets 50.
			int rareno = cGlobalData.GetRareNo(rare);
			int[] rare_lv = { 50, 60, 70, 80, 90 };
			// Only the upper bound is checked here; a negative index from GetRareNo would not be
			// caught by this guard.
			if (rare_lv.Length <= rareno)	rareno = 0;
			return rare_lv[rareno];
		}
		
		/// <summary>
		/// 現在の長打の値を返します.
		/// </summary>
		/// <returns>現在の長打の値</returns>
		public int GetNowPow()
		{
			return GetStatusCalculation(basepow, maxpow, lvpow, GetMaxLV());
		}
		/// <summary>
		/// 現在の巧打の値を返します.
		/// </summary>
		/// <returns>現在の巧打の値</returns>
		public int GetNowTec()
		{
			return GetStatusCalculation(basetec, maxtec, lvtec, GetMaxLV());
		}

		/// <summary>
		/// 現在の走力の値を返します.
		/// </summary>
		/// <returns>現在の走力の値を</returns>
		public int GetNowRun()
		{
			return GetStatusCalculation(baserun, maxrun, lvrun, GetMaxLV());
		}

		/// <summary>
		/// 現在の球速の値を返します.
		/// </summary>
		/// <returns>現在の球速の値</returns>
		public int GetNowFst()
		{
			return GetStatusCalculation(basefst, maxfst, lvfst, GetMaxLV());
		}

		/// <summary>
		/// 現在の変化の値を返します.
		/// </summary>
		/// <returns>現在の変化の値</returns>
		public int GetNowBrk()
		{
			return GetStatusCalculation(basebrk, maxbrk, lvbrk, GetMaxLV());
		}

		/// <summary>
		/// 現在のスタミナの値を返します.
		/// </summary>
		/// <returns>現在のスタミナの値</returns>
		public int GetNowSta()
		{
			return GetStatusCalculation(basesta, maxsta, lvsta, GetMaxLV());
		}
		
		/// <summary>
		/// 最終的なステータスを取得.
		/// </summary>
		/// <returns>The now status.</returns>
		/// <param name="basedata">選手のデフォルトデータ</param>
		/// <param name="maxdata">選手のMAXデータ</param>
		/// <param name="nowlv">現在の選手Lv</param>
		/// <param name="maxlv">選手のMAXLv</param>
		private int GetStatusCalculation(int basedata, int maxdata, int nowlv, int maxlv)
		{
			// Interpolates a stat linearly from its base value at level 1 to its max value at the
			// rarity's max level, then adds lvunit percent on top. Example: base 100, max 300,
			// stat level 26, max level 51 gives 100 + 200*25/50 = 200; with lvunit 10 that becomes
			// 200 + 20 = 220.
			int _nowcalclation = 0;

			// Levels below 1 are clamped so a zero or negative level yields the base value instead
			// of a value below it.
			if (nowlv < 1) nowlv = 1;
			if (maxlv < 1) maxlv = 1;
			
			// パラメータ計算処理.
			float maxpower = (maxdata - basedata);
			// The level is offset by one so level 1 contributes nothing and the base value is
			// exact at the first level.
			maxpower *= (nowlv - 1);
			// A max level of 1 would divide by zero; in that case the growth part is dropped and
			// only the base value is used.
			if (maxlv-1 > 0){
				maxpower /= (maxlv - 1);
			}else{
				maxpower = 0;
			}
			// The growth part is truncated toward zero before adding, so fractional growth is
			// lost; if max is below base the truncation rounds the loss toward zero as well.
			_nowcalclation = basedata + (int)maxpower;
			
			// 1(%)づつにパワーを底上げ.
			if (lvunit > 0)
			{
				// The bonus is computed from the already interpolated value, so it scales with
				// level growth, and it is truncated again after the percentage is taken.
				float globalpower = (float)_nowcalclation;
				globalpower	= (globalpower * lvunit) / 100.0f;
				_nowcalclation += (int)globalpower;
			}

			return _nowcalclation;
		}

		/// <summary>
		/// 現在の打率を取得.
		/// </summary>
		/// <returns>中は0.?????%</returns>
		public float GetAverageCalculation()
		{
			float _average = 0.0f;
			
			// No at-bats returns 0 instead of dividing by zero.
			if (recbats <= 0){
				_average = 0.0f;
			}else{
				// Scaled by 1000, so the result reads as a three-digit batting average: 30 hits in
				// 100 at-bats gives 300.
				_average = ( ((float)rechit * 1000) / (float)recbats );
			}
			return _average;
		}
		
		/// <summary>
		/// 現在の防御率を取得.
		/// </summary>
		/// <returns>中は0.???%</returns>
		public float GetERACalculation()
		{
			float _era = 0.0f;
			
			// No recorded pitching returns 0 instead of dividing by zero.
			if (recpitchcount <= 0){
				_era = 0.0f;
			}else{
				// Scaled by 9 * 3 * 100, so recpitchcount is treated as outs and the result is ERA
				// times 100: 10 runs over 90 outs (30 innings) gives 10*2700/90 = 300, an ERA of
				// 3.00.
				_era = ((float)recearnedrun * 9 * 3 * 100 ) / (float)recpitchcount;
			}
			return _era;
		}
		
		/// <summary>
		/// 塁間の移動時間を取得.
		/// </summary>
		/// <returns>The speed calculation.</returns>
		public int GetSpeedCalculation()
		{
			// Starts at 110 and adds one for every full 200 of current fst; a current value of 450
			// gives 110 + 2 = 112, and values of 0 or below leave it at 110.
			int _base = 110;
			int fst = GetNowFst();
			if (fst > 0) _base += (fst/200);

			return _base;
		}
		
		/// <summary>
		/// 投手デフォ値（球速＋変化）.
		/// </summary>
		/// <returns>The pitcher state sum.</returns>
		public int GetPitcherStateSum()
		{
			// Both terms include the lvunit percentage bonus, so this sum is the boosted value
			// rather than the raw interpolated one.
			return GetNowFst() + GetNowBrk();
		}

		/// <summary>
		/// 打者デフォ値（パワー＋テク）.
		/// </summary>
		/// <returns>The hit state sum.</returns>
		public int GetHitStateSum()
		{
			return GetNowPow() + GetNowTec();
		}

		/// <summary>
		/// 打者デフォ値（パワー＋テク＋走力）.
		/// </summary>
		/// <returns>The batter state sum.</returns>
		public int GetBatterStateSum()
		{
			// Adds running to GetHitStateSum's power and technique; each term is worked out
			// separately with its own truncation.
			return GetNowPow() + GetNowTec() + GetNowRun();
		}

		/// <summary>
		/// Gets the state all sum.
		/// </summary>
		/// <returns>The state all sum.</returns>
		public int GetStateAllSum()
		{
			// Sums all six current stats, and each getter works out the max level again; every
			// term applies the same lvunit bonus.
			return GetNowFst() + GetNowBrk() + GetNowSta() +
					GetNowPow() + GetNowTec() + GetNowRun();
		}
	}	
}
