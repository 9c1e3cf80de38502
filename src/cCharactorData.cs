/*
 * Holds a player's runtime state, built from and saved back to the cCharactorDataJson form,
 * together with the position and training enums. Parameta copies the saved fields one by one in
 * SetJsonParameta, then fills the unsaved in-match stamina from the current stamina ability.
 * Ability values come from GetLvStatus, which interpolates from base to max by level against the
 * rarity's max level and adds a percent per unit level; GetNowStatus layers item and injury
 * effects on top. Experience methods read the rarity's level map through cSystem.DatabaseMgr, and
 * match counters accumulate until UpdateRecord folds them into career totals.
 */
using UnityEngine;

/// <summary>
/// キャラクター(選手)データ. セーブ用の形は cCharactorDataJson.
/// </summary>
public static class cCharactorData
{
	/// <summary>
	/// 守備位置(mainposition の値). 0 は守備につかない打者.
	/// </summary>
	public enum ePOSITION
	{
		BATTER,					// 打者(守備なし)
		PITCHER,				// ピッチャー
		CATCHER,				// キャッチャー
		FIRST,					// ファースト
		SECOND,					// セカンド
		THIRD,					// サード
		SHORT,					// ショート
		LEFT,					// レフト
		CENTER,					// センター
		RIGHT					// ライト
	}

	/// <summary>
	/// 守備位置(イベントスクリプト用). 値は ePOSITION と同じ.
	/// </summary>
	public enum ePosition
	{
		/// <summary>
		/// Starting at PITCHER makes each later member equal its ePOSITION counterpart (CATCHER = 2
		/// through RIGHT = 9), because implicit values count up from the previous one; ePosition
		/// has no BATTER member.
		/// </summary>
		PITCHER = (int)ePOSITION.PITCHER,
		CATCHER, FIRST, SECOND, THIRD, SHORT, LEFT, CENTER, RIGHT
	}

	/// <summary>
	/// 練習の種類(練習設定の番号).
	/// </summary>
	public enum TRAINING_NAME
	{
		TOUKYU,			// 投球(球威)
		HENKA,			// 変化
		KISO,			// 基礎(スタミナ)
		KINRYOKU,		// 筋力(長打)
		DAGEKI,			// 打撃(巧打)
		SYUBI,			// 守備(守走)
	}

	/// <summary>
	/// パラメータ.
	/// </summary>
	public class Parameta : System.ICloneable
	{
		// 能力の番号(GetLvStatus / GetNowStateArrey の並び)
		const int STATUS_FST	= 0;	// 球威
		const int STATUS_BRK	= 1;	// 変化
		const int STATUS_STA	= 2;	// スタミナ
		const int STATUS_TEC	= 3;	// 巧打
		const int STATUS_POW	= 4;	// 長打
		const int STATUS_RUN	= 5;	// 守走
		/// <summary>
		/// Serves as the row count in GetNowStateArrey and the loop bound in
		/// GetAllStatusGoukeiNonInjury, so the ability codes 0 to 5 must stay contiguous and in
		/// this order.
		/// </summary>
		const int STATUS_MAX	= 6;

		/// <summary>
		/// GetNowStatus applies this as value * 70 / 100 with integer division, e.g. 143 becomes
		/// 100.
		/// </summary>
		const int INJURY_RATE	= 70;	// 負傷中の能力(%)
		const int STRENGTH_MAX	= 100;	// やる気の上限
		const int TENSION_MAX	= 4;	// テンションの上限

		/// <summary>
		/// Leaves every property at its default, including sta at 0; only the JSON path sets sta.
		/// </summary>
		public Parameta() { }

		public Parameta(cCharactorDataJson.Parameta _para)
		{
			// Jsonから変換
			this.SetJsonParameta(_para);
		}

		public string familyname { get; private set; }
		public string name { get; private set; }
		public string familynamey { get; private set; }
		public string namey { get; private set; }
		public string rare { get; private set; }
		public int number { get; private set; }
		/// <summary>
		/// The public setter is not clamped; only AddStrength keeps the 0 to 100 range.
		/// </summary>
		public int strength { get; set; }
		public int tension { get; private set; }
		public int training_chousi { get; private set; }
		public int year { get; private set; }
		public bool injury { get; private set; }
		public int injuryweek { get; private set; }
		public int id { get; private set; }
		public int sotaiid { get; private set; }
		public int pittingdominant { get; private set; }
		public int battingdominant { get; private set; }
		public int[] pitchingmotion { get; set; }
		public int[] battingmotion { get; set; }
		public int mainposition { get; private set; }
		public int realposition { get; set; }
		public int pitchtype { get; private set; }
		public int basepow { get; private set; }
		public int basetec { get; private set; }
		public int baserun { get; private set; }
		public int basefst { get; private set; }
		public int basebrk { get; private set; }
		public int basesta { get; private set; }
		public int maxpow { get; private set; }
		public int maxtec { get; private set; }
		public int maxrun { get; private set; }
		public int maxfst { get; private set; }
		public int maxbrk { get; private set; }
		public int maxsta { get; private set; }
		public int typeblk1 { get; private set; }
		public int typeblk2 { get; private set; }
		public int typeblk3 { get; private set; }
		public int skill { get; private set; }
		public int finisher { get; private set; }
		public int body { get; set; }
		public int eye { get; set; }
		public int eyebro { get; set; }
		public int nose { get; set; }
		public int mouth { get; set; }
		public int ear { get; set; }
		public int hair { get; set; }
		public int skin { get; set; }
		public int grab { get; private set; }
		public int equip { get; private set; }
		public int lvunit { get; set; }
		public int lvpow { get; private set; }
		public int lvtec { get; private set; }
		public int lvrun { get; private set; }
		public int lvfst { get; private set; }
		public int lvbrk { get; private set; }
		public int lvsta { get; private set; }
		public int lvblk1 { get; private set; }
		public int lvblk2 { get; private set; }
		public int lvblk3 { get; private set; }
		public int lvstart { get; private set; }
		public int lvskill { get; private set; }
		public int lvfinisher { get; private set; }
		public int exppow { get; private set; }
		public int exptec { get; private set; }
		public int exprun { get; private set; }
		public int expfst { get; private set; }
		public int expbrk { get; private set; }
		public int expsta { get; private set; }
		public int recbats { get; private set; }
		public int rechit { get; private set; }
		public int rechomerun { get; private set; }
		public int recaverage { get; private set; }
		public int recpitchcount { get; private set; }
		public int recearnedrun { get; private set; }
		public int nowbatscount { get; private set; }
		public int nowpitchcount { get; private set; }
		public int nowhitcount { get; private set; }
		public int nowearnedrun { get; private set; }
		public int nowhomeruncount { get; private set; }
		public int bonushit { get; private set; }
		public int bonus2hit { get; private set; }
		public int bonus3hit { get; private set; }
		public int bonushome { get; private set; }
		public int bonuspoint { get; private set; }
		public int bonusout { get; private set; }
		public int bonusstrike { get; private set; }
		public int bonusrun { get; private set; }
		public int bonusnohit { get; private set; }
		public bool npc { get; private set; }
		public bool charlock { get; private set; }

		/// <summary>
		/// 試合中の残りスタミナ(セーブしない). 作成時は満タン.
		/// </summary>
		public int sta { get; private set; }

		/// <summary>
		/// Every other member is a value type or a string, so only pitchingmotion and battingmotion
		/// are shared between copies; callers cast the returned object back to Parameta.
		/// </summary>
		public virtual object Clone()
		{
			// 配列は共有する浅いコピー
			return this.MemberwiseClone();
		}

		/// <summary>
		/// セーブ用(json)のデータを作成.
		/// </summary>
		public cCharactorDataJson.Parameta CreateParam()
		{
			// The conversion lives in the cCharactorDataJson.Parameta constructor, so a new
			// property has to be handled there and in SetJsonParameta to survive a save and load.
			return new cCharactorDataJson.Parameta(this);
		}

		/// <summary>
		/// jsonのデータからセット.
		/// </summary>
		public void SetJsonParameta(cCharactorDataJson.Parameta _para)
		{
			// Each property needs its own line here; the order does not matter, except that sta
			// must be computed after all of them.
			this.familyname = _para.Familyname;
			this.name = _para.Name;
			this.familynamey = _para.FamilynameY;
			this.namey = _para.NameY;
			this.rare = _para.Rare;
			this.number = _para.Number;
			this.strength = _para.Strength;
			this.tension = _para.Tension;
			this.training_chousi = _para.Training_chousi;
			this.year = _para.Year;
			this.injury = _para.Injury;
			this.injuryweek = _para.InjuryWeek;
			this.id = _para.Id;
			this.sotaiid = _para.sotaiId;
			this.pittingdominant = _para.Pittingdominant;
			this.battingdominant = _para.Battingdominant;
			this.pitchingmotion = _para.Pitchingmotion;
			this.battingmotion = _para.Battingmotion;
			this.mainposition = _para.Mainposition;
			this.realposition = _para.Realposition;
			this.pitchtype = _para.Pitchtype;
			this.basepow = _para.Basepow;
			this.basetec = _para.Basetec;
			this.baserun = _para.Baserun;
			this.basefst = _para.Basefst;
			this.basebrk = _para.Basebrk;
			this.basesta = _para.Basesta;
			this.maxpow = _para.Maxpow;
			this.maxtec = _para.Maxtec;
			this.maxrun = _para.Maxrun;
			this.maxfst = _para.Maxfst;
			this.maxbrk = _para.Maxbrk;
			this.maxsta = _para.Maxsta;
			this.typeblk1 = _para.Typeblk1;
			this.typeblk2 = _para.Typeblk2;
			this.typeblk3 = _para.Typeblk3;
			this.skill = _para.Skill;
			this.finisher = _para.Finisher;
			this.body = _para.Body;
			this.eye = _para.Eye;
			this.eyebro = _para.Eyebro;
			this.nose = _para.Nose;
			this.mouth = _para.Mouth;
			this.ear = _para.Ear;
			this.hair = _para.Hair;
			this.skin = _para.Skin;
			this.grab = _para.Grab;
			this.equip = _para.Equip;
			this.lvunit = _para.Lvunit;
			this.lvpow = _para.Lvpow;
			this.lvtec = _para.Lvtec;
			this.lvrun = _para.Lvrun;
			this.lvfst = _para.Lvfst;
			this.lvbrk = _para.Lvbrk;
			this.lvsta = _para.Lvsta;
			this.lvblk1 = _para.Lvblk1;
			this.lvblk2 = _para.Lvblk2;
			this.lvblk3 = _para.Lvblk3;
			this.lvstart = _para.Lvstart;
			this.lvskill = _para.Lvskill;
			this.lvfinisher = _para.Lvfinisher;
			this.exppow = _para.Exppow;
			this.exptec = _para.Exptec;
			this.exprun = _para.Exprun;
			this.expfst = _para.Expfst;
			this.expbrk = _para.Expbrk;
			this.expsta = _para.Expsta;
			this.recbats = _para.Recbats;
			this.rechit = _para.Rechit;
			this.rechomerun = _para.Rechomerun;
			this.recaverage = _para.Recaverage;
			this.recpitchcount = _para.Recpitchcount;
			this.recearnedrun = _para.Recearnedrun;
			this.nowbatscount = _para.Nowbatscount;
			this.nowpitchcount = _para.Nowpitchcount;
			this.nowhitcount = _para.Nowhitcount;
			this.nowearnedrun = _para.Nowearnedrun;
			this.nowhomeruncount = _para.Nowhomeruncount;
			this.bonushit = _para.Bonushit;
			this.bonus2hit = _para.Bonus2hit;
			this.bonus3hit = _para.Bonus3hit;
			this.bonushome = _para.Bonushome;
			this.bonuspoint = _para.Bonuspoint;
			this.bonusout = _para.Bonusout;
			this.bonusstrike = _para.Bonusstrike;
			this.bonusrun = _para.Bonusrun;
			this.bonusnohit = _para.Bonusnohit;
			this.npc = _para.Npc;
			this.charlock = _para.CharLock;

			// sta is computed last because GetNowSta reads the base, max and level values, lvunit,
			// rare and injury; computed earlier it would use stale values. An injured player
			// starts at 70 percent stamina.
			this.sta = GetNowSta();
		}

		#region 名前
		public string GetFamilyName()
		{
			if (this.familyname != null)
			{
				// 2文字の姓は間に全角スペースを入れる
				if (this.familyname.Length == 2)
				{
					// char + string concatenates as text, so a two-character surname AB is shown
					// as A, a full-width space, then B, rather than as a numeric sum.
					return (this.familyname[0] + "　" + this.familyname[1]);
				}
				return familyname;
			}
			return string.Empty;
		}

		public string GetFullName()
		{
			// No spacing rule is applied here, unlike GetFamilyName; a null part becomes empty,
			// leaving a lone space.
			return this.familyname + " " + this.name;
		}

		public string GetFullNameYomi()
		{
			return this.familynamey + " " + this.namey;
		}

		public void SetFullNameReset(string _familyname, string _name, string _familynamey, string _namey)
		{
			this.familyname = _familyname;
			this.name = _name;
			this.familynamey = _familynamey;
			this.namey = _namey;
		}
		#endregion

		#region セッター
		/// <summary>
		/// These setters do no range checks; setting a level leaves the matching exp unchanged, so
		/// a later AddExpAll recomputes the level from exp and replaces it.
		/// </summary>
		public void SetId(int set_id) { this.id = set_id; }
		public void SetYear(int set_year) { this.year = set_year; }
		public void SetNumber(int set_number) { this.number = set_number; }
		public void SetInjury(bool set_injury) { this.injury = set_injury; }
		public void SetInjuryWeek(int set_week) { this.injuryweek = set_week; }
		public void SetCharLock(bool set_lock) { this.charlock = set_lock; }
		public void SetFinisher(int set_finisher) { this.finisher = set_finisher; }
		public void SetFinisherLv(int set_lv) { this.lvfinisher = set_lv; }
		public void SetLvUnit(int set_lv) { this.lvunit = set_lv; }
		public void SetLvPow(int set_lv) { this.lvpow = set_lv; }
		public void SetLvTec(int set_lv) { this.lvtec = set_lv; }
		public void SetLvRun(int set_lv) { this.lvrun = set_lv; }
		public void SetLvFst(int set_lv) { this.lvfst = set_lv; }
		public void SetLvBrk(int set_lv) { this.lvbrk = set_lv; }
		public void SetLvSta(int set_lv) { this.lvsta = set_lv; }

		/// <summary>
		/// やる気を加算(0～100).
		/// </summary>
		public void AddStrength(int add)
		{
			// e.g. strength 95 with add 10 becomes 100, and 3 with add -5 becomes 0.
			this.strength = Mathf.Clamp(this.strength + add, 0, STRENGTH_MAX);
		}

		/// <summary>
		/// テンションを加算(0～4).
		/// </summary>
		public void AddTension(int add)
		{
			// e.g. tension 3 with add 2 becomes 4.
			this.tension = Mathf.Clamp(this.tension + add, 0, TENSION_MAX);
		}

		/// <summary>
		/// 変化種ブロック(0～2)の種類とLvを更新.
		/// </summary>
		public void UpdateBreakState(int block, int type, int lv)
		{
			// A block outside 0 to 2 changes nothing.
			switch (block)
			{
				case 0: this.typeblk1 = type; this.lvblk1 = lv; break;
				case 1: this.typeblk2 = type; this.lvblk2 = lv; break;
				case 2: this.typeblk3 = type; this.lvblk3 = lv; break;
			}
		}

		/// <summary>
		/// フィニッシャー取得の対象か(まだ持っていない).
		/// </summary>
		public bool GetFinisherShutoku()
		{
			// Zero or a negative value counts as not owned, so any positive finisher means one is
			// already held.
			return this.finisher <= 0;
		}
		#endregion

		#region 試合の記録
		/// <summary>
		/// Despite the Set prefix these add to the current-match counters, so callers pass a delta,
		/// not a total.
		/// </summary>
		public void SetNowBatsCount(int add) { this.nowbatscount += add; }
		public void SetNowPitchCount(int add) { this.nowpitchcount += add; }
		public void SetNowHitCount(int add) { this.nowhitcount += add; }
		public void SetNowEarnedrunCount(int add) { this.nowearnedrun += add; }
		public void SetNowHomerunCount(int add) { this.nowhomeruncount += add; }

		/// <summary>
		/// The bonus counters accumulate in the same way and are cleared only by InitBonusRecord,
		/// not by UpdateRecord.
		/// </summary>
		public void SetBonus_Hit(int add) { this.bonushit += add; }
		public void SetBonus_2Hit(int add) { this.bonus2hit += add; }
		public void SetBonus_3Hit(int add) { this.bonus3hit += add; }
		public void SetBonus_Home(int add) { this.bonushome += add; }
		public void SetBonus_Point(int add) { this.bonuspoint += add; }
		public void SetBonus_Out(int add) { this.bonusout += add; }
		public void SetBonus_Strike(int add) { this.bonusstrike += add; }
		public void SetBonus_Run(int add) { this.bonusrun += add; }
		public void SetBonus_NoHit(int add) { this.bonusnohit += add; }

		/// <summary>
		/// 今回の試合の数を通算記録に足して、今回の数を0にする.
		/// </summary>
		public void UpdateRecord()
		{
			// recaverage is not touched here; GetAverageCalculation derives the average from
			// rechit and recbats instead.
			this.recbats += this.nowbatscount;
			this.rechit += this.nowhitcount;
			this.rechomerun += this.nowhomeruncount;
			this.recpitchcount += this.nowpitchcount;
			this.recearnedrun += this.nowearnedrun;

			// Zeroing after adding makes a second call add nothing.
			this.nowbatscount = 0;
			this.nowhitcount = 0;
			this.nowhomeruncount = 0;
			this.nowpitchcount = 0;
			this.nowearnedrun = 0;
		}

		/// <summary>
		/// ボーナスの持ち越し分を0にする.
		/// </summary>
		public void InitBonusRecord()
		{
			this.bonushit = 0;
			this.bonus2hit = 0;
			this.bonus3hit = 0;
			this.bonushome = 0;
			this.bonuspoint = 0;
			this.bonusout = 0;
			this.bonusstrike = 0;
			this.bonusrun = 0;
			this.bonusnohit = 0;
		}

		/// <summary>
		/// 打率(0.???).
		/// </summary>
		public float GetAverageCalculation()
		{
			// e.g. 30 hits in 100 at-bats gives 0.3; zero at-bats returns 0 instead of dividing by
			// zero.
			return (this.recbats <= 0) ? 0.0f : (float)this.rechit / (float)this.recbats;
		}

		/// <summary>
		/// 防御率. recpitchcount は取ったアウトの数(3つで1イニング).
		/// </summary>
		public float GetERACalculation()
		{
			// Earned runs per nine innings, with innings = outs / 3, gives runs * 27 / outs; e.g.
			// 4 runs over 54 outs (18 innings) gives 2.0.
			return (this.recpitchcount <= 0) ? 0.0f : ((float)this.recearnedrun * 9 * 3) / (float)this.recpitchcount;
		}
		#endregion

		#region スタミナ
		public int GetStamina()
		{
			return this.sta;
		}

		/// <summary>
		/// スタミナを使う(負の値で回復). 0～GetNowSta() に収める.
		/// </summary>
		public void StaminaUse(int use)
		{
			// The upper bound is the current stamina ability, which drops to 70 percent while
			// injured; e.g. sta 50 with use 60 gives 0, and use -200 refills to GetNowSta().
			this.sta = Mathf.Clamp(this.sta - use, 0, GetNowSta());
		}
		#endregion

		#region 能力値
		public int GetMaxLV()
		{
			// レア度のデータが無ければ固定の表.
			cServerConnectManager.cMasterRarityInfo.cRarityData rarity = (cSystem.DatabaseMgr != null) ? cSystem.DatabaseMgr.GetRarity(rare, 0) : null;
			if (rarity != null)
			{
				return rarity.maxlv;
			}

			// Fallback: rarity numbers 0 to 4 map to 50, 60, 70, 80 and 90, and any number out of
			// range uses 50.
			int rareNo = cGlobalData.GetRareNo(rare);
			int[] max_lv = { 50, 60, 70, 80, 90 };
			if (rareNo < 0 || rareNo >= max_lv.Length)
			{
				rareNo = 0;
			}
			return max_lv[rareNo];
		}

		/// <summary>
		/// 能力値. mode: 0球威 1変化 2スタミナ 3巧打 4長打 5守走.
		/// set_lv, unit_lv が -1 なら今のLv. _item でアイテム効果(試合中の能力アップ%)を乗せる.
		/// </summary>
		public int GetLvStatus(int mode, int set_lv = -1, bool _item = false, int unit_lv = -1)
		{
			// mode picks the base, max and current level for one ability; an unknown mode returns
			// 0.
			int basedata, maxdata, nowlv;
			switch (mode)
			{
				case STATUS_FST: basedata = basefst; maxdata = maxfst; nowlv = lvfst; break;
				case STATUS_BRK: basedata = basebrk; maxdata = maxbrk; nowlv = lvbrk; break;
				case STATUS_STA: basedata = basesta; maxdata = maxsta; nowlv = lvsta; break;
				case STATUS_TEC: basedata = basetec; maxdata = maxtec; nowlv = lvtec; break;
				case STATUS_POW: basedata = basepow; maxdata = maxpow; nowlv = lvpow; break;
				case STATUS_RUN: basedata = baserun; maxdata = maxrun; nowlv = lvrun; break;
				default: return 0;
			}

			// -1 means use the stored value, so level -1 cannot be requested explicitly;
			// GetStatusCalculation lifts levels below 1 to 1 anyway.
			int value = GetStatusCalculation(basedata, maxdata, (set_lv != -1) ? set_lv : nowlv, GetMaxLV(), (unit_lv != -1) ? unit_lv : lvunit);
			if (_item && cGlobalData.itemEffectShiaiStatusUp != 0)
			{
				// The item bonus is an integer percent of the computed value, e.g. 200 with a 15
				// percent effect becomes 230; it reads a cGlobalData value rather than anything on
				// this player.
				value += value * cGlobalData.itemEffectShiaiStatusUp / 100;
			}
			return value;
		}

		/// <summary>
		/// base(Lv1)から max(MAXLv)まで直線で伸ばし、選手Lv(lvunit)1につき1%上乗せ.
		/// cCharactorDataJson.Parameta と同じ計算.
		/// </summary>
		private int GetStatusCalculation(int basedata, int maxdata, int nowlv, int maxlv, int unitlv)
		{
			// With levels raised to at least 1, level 1 always yields basedata.
			if (nowlv < 1) nowlv = 1;
			if (maxlv < 1) maxlv = 1;

			// Linear growth: e.g. base 100, max 500, level 26 with max level 51 gives 400 * 25 /
			// 50 = 200, so 300 before the unit bonus.
			float maxpower = (maxdata - basedata) * (nowlv - 1);
			// With max level 1 the growth term is 0, which avoids dividing by zero; the int cast
			// below truncates toward zero.
			maxpower = (maxlv - 1 > 0) ? maxpower / (maxlv - 1) : 0;
			int value = basedata + (int)maxpower;

			if (unitlv > 0)
			{
				// The unit level adds unitlv percent, truncated: 300 at unit level 5 becomes 315.
				value += (int)(((float)value * unitlv) / 100.0f);
			}
			return value;
		}

		// 負傷中は能力が下がる
		private int GetNowStatus(int mode, bool _item)
		{
			int value = GetLvStatus(mode, -1, _item, -1);
			// The injury cut is applied after the item bonus, to the boosted value.
			return this.injury ? value * INJURY_RATE / 100 : value;
		}

		/// <summary>
		/// These getters ignore items; GetNowRun is the only one here that exposes the item flag.
		/// </summary>
		public int GetNowFst() { return GetNowStatus(STATUS_FST, false); }
		public int GetNowBrk() { return GetNowStatus(STATUS_BRK, false); }
		public int GetNowSta() { return GetNowStatus(STATUS_STA, false); }
		public int GetNowTec() { return GetNowStatus(STATUS_TEC, false); }
		public int GetNowPow() { return GetNowStatus(STATUS_POW, false); }
		public int GetNowRun(bool _item = false) { return GetNowStatus(STATUS_RUN, _item); }

		public int GetNowFstItem(bool _item) { return GetNowStatus(STATUS_FST, _item); }
		public int GetNowBrkItem(bool _item) { return GetNowStatus(STATUS_BRK, _item); }
		public int GetNowStaItem(bool _item) { return GetNowStatus(STATUS_STA, _item); }
		public int GetNowTecItem(bool _item) { return GetNowStatus(STATUS_TEC, _item); }
		public int GetNowPowItem(bool _item) { return GetNowStatus(STATUS_POW, _item); }
		public int GetNowRunItem(bool _item) { return GetNowStatus(STATUS_RUN, _item); }

		/// <summary>
		/// The NonInjury variants bypass GetNowStatus, so they also ignore items.
		/// </summary>
		public int GetNowFstNonInjury() { return GetLvStatus(STATUS_FST); }
		public int GetNowBrkNonInjury() { return GetLvStatus(STATUS_BRK); }
		public int GetNowStaNonInjury() { return GetLvStatus(STATUS_STA); }
		public int GetNowTecNonInjury() { return GetLvStatus(STATUS_TEC); }
		public int GetNowPowNonInjury() { return GetLvStatus(STATUS_POW); }
		public int GetNowRunNonInjury() { return GetLvStatus(STATUS_RUN); }

		/// <summary>
		/// 負傷を除いた能力値の合計.
		/// </summary>
		public int GetAllStatusGoukeiNonInjury()
		{
			int sum = 0;
			for (int i = 0; i < STATUS_MAX; i++)
			{
				// Uses the stored levels and unit level, with no injury or item effect.
				sum += GetLvStatus(i);
			}
			return sum;
		}

		/// <summary>
		/// 球速(km/h). 110 に球威200ごとに1を足す.
		/// </summary>
		public int GetSpeedCalculation()
		{
			return GetSpeedCalculationItem(false);
		}

		public int GetSpeedCalculationItem(bool _item)
		{
			int fst = GetNowFstItem(_item);
			// Integer division: fst 450 gives 110 + 2 = 112, and zero or negative fst stays at
			// 110; injury lowers fst and therefore the speed.
			return 110 + ((fst > 0) ? fst / 200 : 0);
		}
		#endregion

		#region 経験値
		/// <summary>
		/// All six abilities gain the same exp with no cap here, so a level can rise as far as the
		/// highest entry in the level map that the exp reaches.
		/// </summary>
		public void AddExpAll(int add_exp)
		{
			// 経験値を足してからLvを経験値から決め直す
			this.expfst += add_exp; this.lvfst = GetLevelForExp(this.expfst);
			this.expbrk += add_exp; this.lvbrk = GetLevelForExp(this.expbrk);
			this.expsta += add_exp; this.lvsta = GetLevelForExp(this.expsta);
			this.exptec += add_exp; this.lvtec = GetLevelForExp(this.exptec);
			this.exppow += add_exp; this.lvpow = GetLevelForExp(this.exppow);
			this.exprun += add_exp; this.lvrun = GetLevelForExp(this.exprun);
		}

		/// <summary>
		/// そのLvに必要な経験値の合計. 0以下や表に無いLvは0.
		/// </summary>
		public int GetExpForLevel(int get_level)
		{
			if (get_level <= 0)
			{
				return 0;
			}

			// Requires cSystem.DatabaseMgr to be set; only GetMaxLV falls back when it is null.
			cServerConnectManager.cMasterLevelMapInfo.cLevelListData levelInfo = cSystem.DatabaseMgr.GetLevelMap(rare, 0);
			// A linear scan for an exact lv match, where the first match wins.
			for (int i = 0; i < levelInfo.ballplayerList.Count; i++)
			{
				if (levelInfo.ballplayerList[i].lv == get_level)
				{
					return levelInfo.ballplayerList[i].total_exp;
				}
			}
			return 0;
		}

		/// <summary>
		/// 経験値から届いている一番高いLv.
		/// </summary>
		private int GetLevelForExp(int get_exp)
		{
			if (get_exp <= 0)
			{
				return 1;
			}

			cServerConnectManager.cMasterLevelMapInfo.cLevelListData levelInfo = cSystem.DatabaseMgr.GetLevelMap(rare, 0);
			// Picks the highest lv whose total_exp is reached, so list order does not matter; e.g.
			// totals 0, 100 and 250 for levels 1 to 3 with exp 180 give level 2. If no entry is
			// reached, the result is 0.
			int level = 0;
			for (int i = 0; i < levelInfo.ballplayerList.Count; i++)
			{
				if (levelInfo.ballplayerList[i].total_exp <= get_exp && level < levelInfo.ballplayerList[i].lv)
				{
					level = levelInfo.ballplayerList[i].lv;
				}
			}
			return level;
		}

		/// <summary>
		/// 強化画面用の表. 行は能力(GetLvStatus の並び), 列は
		/// 0:能力値 1:Lv 2:経験値 3:今のLvの幅 4:今のLvでの経験値
		/// 5～8: get_exp を足した時の Lv, 能力値, そのLvでの経験値, そのLvの幅(足さない時は-1).
		/// </summary>
		public int[,] GetNowStateArrey(bool _item, int get_exp = 0)
		{
			// One row per ability in GetLvStatus order; the lv and exp arrays below must keep that
			// same order.
			int[,] data = new int[STATUS_MAX, 9];
			int[] lv = { lvfst, lvbrk, lvsta, lvtec, lvpow, lvrun };
			int[] exp = { expfst, expbrk, expsta, exptec, exppow, exprun };

			// The exp cap is the total exp of the level that cGlobalData.GetSoshituCountMaxLv
			// returns for lvstart.
			int expMax = this.GetExpForLevel(cGlobalData.GetSoshituCountMaxLv(lvstart));

			for (int i = 0; i < STATUS_MAX; i++)
			{
				data[i, 0] = GetLvStatus(i, -1, _item, -1);
				data[i, 1] = lv[i];
				data[i, 2] = exp[i];

				// 上限Lvの経験値を超えない分だけ足す
				int go_exp = get_exp;
				if ((data[i, 2] + get_exp) >= expMax)
				{
					go_exp = expMax - data[i, 2];
				}

				int nextlv = GetExpForLevel(data[i, 1] + 1);
				int nowlv = GetExpForLevel(data[i, 1]);
				// e.g. totals 500 and 800 for this level and the next, with exp 650, give width
				// 300 and progress 150.
				data[i, 3] = nextlv - nowlv;
				data[i, 4] = data[i, 2] - nowlv;

				if (go_exp > 0)
				{
					int nowExp = data[i, 2] + go_exp;
					// The preview recomputes the level from the capped exp, then the ability value
					// at that level using the stored unit level.
					data[i, 5] = GetLevelForExp(nowExp);
					data[i, 6] = GetLvStatus(i, data[i, 5], _item, -1);

					nextlv = GetExpForLevel(data[i, 5] + 1);
					nowlv = GetExpForLevel(data[i, 5]);
					data[i, 8] = nextlv - nowlv;
					data[i, 7] = nowExp - nowlv;
				}
				else
				{
					// -1 in columns 5 to 8 tells the caller there is no preview.
					data[i, 5] = -1;
					data[i, 6] = -1;
					data[i, 7] = -1;
					data[i, 8] = -1;
				}
			}
			return data;
		}
		#endregion

		/// <summary>
		/// get_rare がこの選手のレア度より何段上か(負なら下). 知らない文字列はN扱い.
		/// </summary>
		public int CheckRare(string get_rare)
		{
			// e.g. this player R and get_rare SSR gives 3 - 1 = 2.
			return RareRank(get_rare) - RareRank(this.rare);
		}

		private static int RareRank(string _rare)
		{
			// Ranks run N(0) < R < SR < SSR < UR; any other string, including null, ranks 0.
			switch (_rare)
			{
				case "R": return 1;
				case "SR": return 2;
				case "SSR": return 3;
				case "UR": return 4;
				default: return 0;
			}
		}
	}
}
