/*
 * Decides the outcome of a single pitch by weighted draws over the tables in m_MasterData, which
 * SetBaseBallMasterData must set before LotResult is called. LotResult reads the batter's and
 * pitcher's current abilities, raises them by an active skill or finisher, and turns automatic
 * commands into concrete ones. It then picks a CommandTable row, and the ability gap rescales that
 * row's hit share at the cost of strikes. A draw over strike, ball, foul and hit either ends the
 * pitch or hands off to LotBunt or LotBatted, which fill direction, kind and runner flags into a
 * HitLog. GetBatResult later maps that log to a plate-appearance result.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 試合の抽選. 1球ごとに、打者と投手の能力、選んだコマンドと cBaseBallMasterData の表から結果を決める.
///
/// 1. おまかせ(NONE)のコマンドは得意な方(打者: 長打≧巧打なら強振、投手: 球威≧変化なら直球)にする.
///    必殺(SPECIAL)はフィニッシャーの確率で能力を value% 上げ、表は強振/直球の行を使う.
/// 2. CommandTable の組の行から ストライク/ボール/ファウル/前に飛ぶ を引く. 前に飛ぶ割合は
///    打者と投手の能力差で HitPercentTable の倍率をかける(増減はストライクで埋める).
/// 3. 前に飛んだら、バントは BuntTable、それ以外は BattedData(強振/ミート × 力の比)で方向と安打かを引き、
///    外野への安打は HitUpTable で長打を、打球の種類は BattedKindTable で引く.
/// </summary>
public static class cGameLotData
{
	/// <summary>確率の分母</summary>
	public const int DENOMINATOR = 10000;

	// 打球表を選ぶ 打者(長打+巧打)と投手(球威+変化)の比(%)の境目
	const int POWER_RATE_LOW	= 80;
	/// <summary>
	/// A ratio at or below POWER_RATE_LOW picks the _08 tables, above it up to this value the _12
	/// tables, and anything higher the _12over tables; e.g. batter 150+150 against pitcher 100+150
	/// gives 300*100/250 = 120, which still uses the _12 tables.
	/// </summary>
	const int POWER_RATE_HIGH	= 120;

	// 走者が先の塁を狙える走力(cBaseBallMain と同じ値)
	const int RUNNER_RUN_THRESHOLD = 4000;

	// 試合の表
	static cBaseBallMasterData m_MasterData;

	/// <summary>
	/// 1打席(1球)の結果
	/// </summary>
	public enum eATBATRESULT
	{
		HIT_PITCHER,		// 投ゴロ安打
		HIT_CATCHER,		// 捕ゴロ安打(バントで打者が生きた)
		HIT_FIRST,			// 一ゴロ安打
		HIT_SECOND,			// 二ゴロ安打
		HIT_THIRD,			// 三ゴロ安打
		HIT_SHORT,			// 遊ゴロ安打
		HIT_LEFT,			// 左安打
		HIT_CENTER,			// 中安打
		HIT_RIGHT,			// 右安打
		HIT2_LEFT,			// 左二塁打
		HIT2_CENTER,		// 中二塁打
		HIT2_RIGHT,			// 右二塁打
		HIT3_LEFT,			// 左三塁打
		HIT3_CENTER,		// 中三塁打
		HIT3_RIGHT,			// 右三塁打
		HOMERUN_LEFT,		// 左本塁打
		HOMERUN_CENTER,		// 中本塁打
		HOMERUN_RIGHT,		// 右本塁打
		OUT_P_GROUNDER,		// 投ゴロアウト
		OUT_1_LINERA,		// 一塁線ライナーアウト
		OUT_1_GROUNDER,		// 一塁線ゴロアウト
		OUT_2_LINERA,		// 二塁線ライナーアウト
		OUT_3_GROUNDER,		// 三塁線ゴロアウト
		OUT_S_LINERA,		// 通常ライナーアウト
		OUT_L_FLY,			// 左飛
		OUT_C_FLY,			// 中飛
		OUT_R_FLY,			// 右飛
		OUT_STRIKE,			// 三振
		OUT_DOUBLEPLAY,		// 併殺
		OUT_SACRIFICEBUNT,	// 送りバント
		OUT_SACRIFICEFLY,	// 犠牲フライ
		FOURBOLL,			// 四球
		/// <summary>
		/// This is the HitLog constructor's default, and GetBatResult returns the stored batresult
		/// for STRIKE, BALL, FOUL and NONE, so it stays here unless batresult is set elsewhere.
		/// </summary>
		NOT_DATA,			// 打席が終わっていない
	}

	/// <summary>
	/// 1球の結果. HITENION 以上が安打.
	/// </summary>
	public enum eBATTINGRESULT
	{
		NONE,
		STRIKE,
		BALL,
		FOUL,
		OUT,
		BUNT,			// バント成功(走者が進む)
		BUNT_OUT,		// バント失敗
		/// <summary>
		/// Only a marker: no draw in this class assigns it, so comparing against it separates the
		/// non-hits from HIT1 and above.
		/// </summary>
		HITENION,		// ここから安打
		HIT1,
		HIT2,
		HIT3,
		HOMERUN,
	}

	/// <summary>
	/// 打球の方向. RIGHTAREA 以上が外野(RIGHTAREA 自体は境目で、抽選では出ない).
	/// </summary>
	public enum eBATTEDBALL
	{
		PITCHER,
		FIRST,
		SECOND,
		THIRD,
		SHORT,
		/// <summary>
		/// LotBatted and the double-play and sacrifice-fly checks compare directions against this
		/// value, and BattedData rows reach this enum as a raw int cast, so the order of the
		/// members must stay as it is.
		/// </summary>
		RIGHTAREA,
		LEFT,
		CENTER,
		RIGHT,
	}

	/// <summary>
	/// 打球の種類
	/// </summary>
	public enum eBATTEDKIND
	{
		GROUNDER,
		LINERA,
		BUNT,
		FLY,
	}

	/// <summary>
	/// 打者のコマンド
	/// </summary>
	public enum eBATTINGCOMMAND
	{
		/// <summary>
		/// LotResult replaces this with FULL or MEET through its ref argument, so the caller sees
		/// the command actually used.
		/// </summary>
		NONE,		// おまかせ
		FULL,		// 強振
		MEET,		// ミート
		BUNT,		// バント
		WAIT,		// 待て
		/// <summary>
		/// Looked up in CommandTable as FULL and treated as a strong swing in LotBatted; the caller
		/// still sees SPECIAL.
		/// </summary>
		SPECIAL,	// 必殺
	}

	/// <summary>
	/// 投手のコマンド
	/// </summary>
	public enum ePITCHERCOMMAND
	{
		NONE,		// おまかせ
		FAST,		// 直球
		BREAKING,	// 変化球
		BALL,		// ボール球
		/// <summary>
		/// Looked up in CommandTable as FAST after the finisher roll; the caller still sees
		/// SPECIAL.
		/// </summary>
		SPECIAL,	// 必殺
	}

	/// <summary>
	/// 抽選結果
	/// </summary>
	public class HitLog
	{
		public HitLog()
		{
			result = eBATTINGRESULT.NONE;
			batresult = eATBATRESULT.NOT_DATA;
		}

		public eBATTINGRESULT result { get; set; }
		public eBATTEDBALL ball { get; set; }
		public eBATTEDKIND kind { get; set; }
		public int batterrun { get; set; }		// 打者の走力(DENOMINATOR基準)
		public int point { get; set; }			// この打席の得点
		public eATBATRESULT batresult { get; set; }

		// 抽選した時の塁の状況から決まること
		internal bool m_DoublePlay;		// 併殺になる
		/// <summary>
		/// Set only by LotBatted for an OUT with fewer than two outs; GetBatResult checks it after
		/// m_DoublePlay.
		/// </summary>
		internal bool m_SacrificeFly;	// 三塁走者が還る犠牲フライ
		/// <summary>
		/// LotBunt sets this on every bunt from the third-base bit of the runner mask, whether the
		/// bunt succeeds or not; GetBatResult reads it only for BUNT.
		/// </summary>
		internal bool m_BatterSafe;		// バントで打者も生きる(三塁走者あり)

		/// <summary>
		/// 結果・方向・種類から打席結果を決める.
		/// </summary>
		public eATBATRESULT GetBatResult()
		{
			// Only OUT, BUNT, BUNT_OUT and the four hit results are mapped; STRIKE, BALL, FOUL and
			// NONE fall through to the stored batresult.
			switch (result)
			{
				case eBATTINGRESULT.OUT:
					if (m_DoublePlay) return eATBATRESULT.OUT_DOUBLEPLAY;
					if (m_SacrificeFly) return eATBATRESULT.OUT_SACRIFICEFLY;
					// An out without either flag is split by kind: grounders into pitcher,
					// first/second and the rest, liners into first, second and the rest, and every
					// other kind, infield flies included, goes through Side.
					if (kind == eBATTEDKIND.GROUNDER)
					{
						if (ball == eBATTEDBALL.PITCHER) return eATBATRESULT.OUT_P_GROUNDER;
						if (ball == eBATTEDBALL.FIRST || ball == eBATTEDBALL.SECOND) return eATBATRESULT.OUT_1_GROUNDER;
						return eATBATRESULT.OUT_3_GROUNDER;
					}
					if (kind == eBATTEDKIND.LINERA)
					{
						if (ball == eBATTEDBALL.FIRST) return eATBATRESULT.OUT_1_LINERA;
						if (ball == eBATTEDBALL.SECOND) return eATBATRESULT.OUT_2_LINERA;
						return eATBATRESULT.OUT_S_LINERA;
					}
					return Side(eATBATRESULT.OUT_L_FLY, eATBATRESULT.OUT_C_FLY, eATBATRESULT.OUT_R_FLY);

				case eBATTINGRESULT.BUNT:
					return m_BatterSafe ? eATBATRESULT.HIT_CATCHER : eATBATRESULT.OUT_SACRIFICEBUNT;
				case eBATTINGRESULT.BUNT_OUT:
					// A failed bunt is always recorded as a pitcher grounder, whatever direction
					// LotBunt drew.
					return eATBATRESULT.OUT_P_GROUNDER;

				// Infield singles get one result per position; outfield singles go through Side.
				case eBATTINGRESULT.HIT1:
					switch (ball)
					{
						case eBATTEDBALL.PITCHER: return eATBATRESULT.HIT_PITCHER;
						case eBATTEDBALL.FIRST: return eATBATRESULT.HIT_FIRST;
						case eBATTEDBALL.SECOND: return eATBATRESULT.HIT_SECOND;
						case eBATTEDBALL.THIRD: return eATBATRESULT.HIT_THIRD;
						case eBATTEDBALL.SHORT: return eATBATRESULT.HIT_SHORT;
					}
					return Side(eATBATRESULT.HIT_LEFT, eATBATRESULT.HIT_CENTER, eATBATRESULT.HIT_RIGHT);
				// LotBatted draws extra-base hits only for outfield directions, so Side receives
				// LEFT, CENTER or RIGHT here.
				case eBATTINGRESULT.HIT2:
					return Side(eATBATRESULT.HIT2_LEFT, eATBATRESULT.HIT2_CENTER, eATBATRESULT.HIT2_RIGHT);
				case eBATTINGRESULT.HIT3:
					return Side(eATBATRESULT.HIT3_LEFT, eATBATRESULT.HIT3_CENTER, eATBATRESULT.HIT3_RIGHT);
				case eBATTINGRESULT.HOMERUN:
					return Side(eATBATRESULT.HOMERUN_LEFT, eATBATRESULT.HOMERUN_CENTER, eATBATRESULT.HOMERUN_RIGHT);
			}
			return batresult;
		}

		// 方向を 左(三塁・遊撃側)/中/右(一塁・二塁側) に分ける
		eATBATRESULT Side(eATBATRESULT left, eATBATRESULT center, eATBATRESULT right)
		{
			// Infield directions map too: third and short count as left, first and second as
			// right, and pitcher or any other value as center.
			switch (ball)
			{
				case eBATTEDBALL.LEFT:
				case eBATTEDBALL.THIRD:
				case eBATTEDBALL.SHORT:
					return left;
				case eBATTEDBALL.RIGHT:
				case eBATTEDBALL.FIRST:
				case eBATTEDBALL.SECOND:
					return right;
			}
			return center;
		}
	}

	/// <summary>
	/// 試合の表をセット.
	/// </summary>
	public static void SetBaseBallMasterData(cBaseBallMasterData _data)
	{
		// Every table lookup in LotResult, LotBunt and LotBatted reads this shared static, so it
		// must be set first.
		m_MasterData = _data;
	}

	/// <summary>
	/// 立っているビットの数(ホームインした走者の数).
	/// </summary>
	public static int BitCount(int _bits)
	{
		int count = 0;
		// Each pass clears the lowest set bit, so the loop runs once per set bit; e.g. 0b1011 →
		// 0b1010 → 0b1000 → 0 gives 3.
		for (uint bits = (uint)_bits; bits != 0; bits &= bits - 1)
		{
			count++;
		}
		return count;
	}

	/// <summary>
	/// 1球を抽選する. おまかせのコマンドは実際に使ったものに置き換える.
	/// </summary>
	/// <param name="_pitcherTeam">守備側のチーム</param>
	/// <param name="_batter">打者</param>
	/// <param name="_count">投げる前の試合の状況</param>
	/// <param name="_beforePitcherID">交代前の投手(0でなし). その投手の発動したスキルは交代後の投手に乗る</param>
	/// <param name="_skillPlay">キャラIDごとのスキル発動</param>
	/// <param name="_spEnabled">両者が必殺を使った(必殺同士は確率によらず発動)</param>
	public static HitLog LotResult(cTeamData _pitcherTeam, cCharactorData.Parameta _batter, cBaseBallMain.Count _count, int _beforePitcherID,
		ref Dictionary<int, bool> _skillPlay, ref eBATTINGCOMMAND _batcommand, ref ePITCHERCOMMAND _piccommand, bool _spEnabled)
	{
		// The defending team's current pitcher is used, and his current abilities, not base ones,
		// feed every table below.
		cCharactorData.Parameta pitcher = _pitcherTeam.SearchPicher();

		int pow = _batter.GetNowPow();
		int tec = _batter.GetNowTec();
		int run = _batter.GetNowRun();
		int fst = pitcher.GetNowFst();
		int brk = pitcher.GetNowBrk();

		// 発動したスキルの能力アップ
		cServerConnectManager.cMasterSkillInfo skill = GetPlaySkill(_skillPlay, _batter);
		// Skill boosts are whole percentages of the current value with integer division; e.g. pow
		// 500 with uppow 20 becomes 500 + 100 = 600.
		if (skill != null)
		{
			pow += pow * skill.uppow / 100;
			tec += tec * skill.uptec / 100;
			run += run * skill.uprun / 100;
		}
		skill = GetPlaySkill(_skillPlay, pitcher);
		// When the current pitcher has no active skill, a skill fired by the pitcher he replaced
		// still applies; an id of 0, or one equal to the current pitcher's id, skips this.
		if (skill == null && _beforePitcherID != 0 && _beforePitcherID != pitcher.id)
		{
			skill = GetPlaySkill(_skillPlay, _pitcherTeam.GetCheckID(_beforePitcherID));
		}
		if (skill != null)
		{
			fst += fst * skill.upfst / 100;
			brk += brk * skill.upbrk / 100;
		}

		// おまかせは得意な方
		if (_batcommand == eBATTINGCOMMAND.NONE)
		{
			// Ties go to FULL and FAST, and the choice is written back through the ref arguments.
			_batcommand = (pow >= tec) ? eBATTINGCOMMAND.FULL : eBATTINGCOMMAND.MEET;
		}
		if (_piccommand == ePITCHERCOMMAND.NONE)
		{
			_piccommand = (fst >= brk) ? ePITCHERCOMMAND.FAST : ePITCHERCOMMAND.BREAKING;
		}

		// 必殺は表では強振/直球
		eBATTINGCOMMAND bat = _batcommand;
		ePITCHERCOMMAND pit = _piccommand;
		if (bat == eBATTINGCOMMAND.SPECIAL)
		{
			// The batter's finisher must be type 2 and boosts pow and tec; the pitcher's must be
			// type 1 and boosts fst and brk. _spEnabled applies the boost without the probability
			// roll.
			UseFinisher(_batter.finisher, 2, _spEnabled, ref pow, ref tec);
			bat = eBATTINGCOMMAND.FULL;
		}
		if (pit == ePITCHERCOMMAND.SPECIAL)
		{
			UseFinisher(pitcher.finisher, 1, _spEnabled, ref fst, ref brk);
			pit = ePITCHERCOMMAND.FAST;
		}

		// 1球の結果の割合
		cExcelData_CommandTable.Param row = m_MasterData.CommandTable.param.Find(x => x.pitcher == (int)pit && x.batter == (int)bat);
		int strike = row.strike;
		int hit = row.hit;

		// 前に飛ぶ割合を能力差で変える
		int batterValue = (bat == eBATTINGCOMMAND.FULL) ? (pow + tec) / 2 : tec;
		int pitcherValue = (pit == ePITCHERCOMMAND.FAST) ? fst : (pit == ePITCHERCOMMAND.BREAKING) ? brk : (fst + brk) / 2;
		cExcelData_HitPercentTable.Param percent = FindBorder(m_MasterData.HitPercentTable.param, x => x.border, batterValue - pitcherValue);
		// The hit share is scaled by the percent found for the ability gap and clamped to
		// 0..hit+strike, and strike absorbs the change so the row total stays the same; e.g. hit
		// 2000, strike 3000 and percent 150 give hit 3000 and strike 2000.
		int newHit = Mathf.Clamp(hit * percent.percent / 100, 0, hit + strike);
		strike -= newHit - hit;
		hit = newHit;

		HitLog log = new HitLog();
		// Averages the batter's boosted run value with a random draw; e.g. run 6000 with a draw of
		// 2000 gives 4000, exactly RUNNER_RUN_THRESHOLD.
		log.batterrun = (run + cSystem.GetRandom(0, DENOMINATOR)) / 2;

		// Lot returns the index of the weight it drew, so the argument order strike, ball, foul,
		// hit fixes cases 0 to 3.
		switch (Lot(strike, row.ball, row.foul, hit))
		{
			case 0:
				log.result = eBATTINGRESULT.STRIKE;
				break;
			case 1:
				log.result = eBATTINGRESULT.BALL;
				break;
			case 2:
				log.result = eBATTINGRESULT.FOUL;
				// A foul only gets a left or right direction; kind stays GROUNDER, the enum
				// default.
				log.ball = (cSystem.GetRandom(0, 1) == 0) ? eBATTEDBALL.LEFT : eBATTEDBALL.RIGHT;
				break;
			default:
				// Only the hit draw reaches here: BUNT uses tec alone, and every other command
				// takes the batted-ball path with the boosted abilities.
				if (bat == eBATTINGCOMMAND.BUNT)
				{
					LotBunt(log, tec, _count);
				}
				else
				{
					LotBatted(log, bat == eBATTINGCOMMAND.FULL, pow, tec, fst, brk, _count);
				}
				break;
		}
		return log;
	}

	/// <summary>
	/// バント: BuntTable で成否と転がる方向.
	/// </summary>
	static void LotBunt(HitLog _log, int _tec, cBaseBallMain.Count _count)
	{
		// The BuntTable row is chosen by the batter's tec through FindBorder, so a tec above every
		// border uses the last row.
		cExcelData_BuntTable.Param row = FindBorder(m_MasterData.BuntTable.param, x => x.border, _tec);

		eBATTEDBALL[] ball = { eBATTEDBALL.PITCHER, eBATTEDBALL.FIRST, eBATTEDBALL.THIRD };
		// The weights pitcher, first and third index the array above, so their order must match
		// it.
		_log.ball = ball[Lot(row.pitcher, row.first, row.third)];
		_log.kind = eBATTEDKIND.BUNT;
		// success is read out of DENOMINATOR; e.g. success 7000 succeeds whenever the draw is
		// below 7000.
		_log.result = (cSystem.GetRandom(0, DENOMINATOR - 1) < row.success) ? eBATTINGRESULT.BUNT : eBATTINGRESULT.BUNT_OUT;
		_log.m_BatterSafe = (_count.runner & (int)cBaseBallMain.eRUNNER.THIRD) != 0;
	}

	/// <summary>
	/// 打った: BattedData で方向と安打か、HitUpTable で長打、BattedKindTable で打球の種類.
	/// </summary>
	static void LotBatted(HitLog _log, bool _full, int _pow, int _tec, int _fst, int _brk, cBaseBallMain.Count _count)
	{
		// A pitcher with fst + brk of 0 is sent to the strongest tables by forcing the rate past
		// POWER_RATE_HIGH.
		int rate = (_fst + _brk > 0) ? (_pow + _tec) * 100 / (_fst + _brk) : POWER_RATE_HIGH + 1;
		cExcelData_BattedData table;
		if (rate <= POWER_RATE_LOW)
		{
			table = _full ? m_MasterData.BattedData_Full_08 : m_MasterData.BattedData_Meet_08;
		}
		else if (rate <= POWER_RATE_HIGH)
		{
			table = _full ? m_MasterData.BattedData_Full_12 : m_MasterData.BattedData_Meet_12;
		}
		else
		{
			table = _full ? m_MasterData.BattedData_Full_12over : m_MasterData.BattedData_Meet_12over;
		}

		// Every row of the chosen table is a candidate direction, weighted by its percent.
		int[] weight = new int[table.param.Count];
		for (int i = 0; i < weight.Length; i++)
		{
			weight[i] = table.param[i].percent;
		}
		cExcelData_BattedData.Param direction = table.param[Lot(weight)];
		_log.ball = (eBATTEDBALL)direction.ball;

		// direction.hit is that direction's hit chance out of DENOMINATOR; a draw at or above it
		// makes an out.
		if (cSystem.GetRandom(0, DENOMINATOR - 1) >= direction.hit)
		{
			_log.result = eBATTINGRESULT.OUT;
		}
		else if (_log.ball < eBATTEDBALL.RIGHTAREA)
		{
			_log.result = eBATTINGRESULT.HIT1;		// 内野安打
		}
		else
		{
			// Extra bases depend only on pow minus fst. Whatever DENOMINATOR leaves after hit2,
			// hit3 and homerun stays a single; e.g. 1500, 300 and 500 leave 7700 for HIT1, and a
			// negative remainder counts as 0 in Lot.
			cExcelData_HitUpTable.Param up = FindBorder(m_MasterData.HitUpTable.param, x => x.border, _pow - _fst);
			eBATTINGRESULT[] hits = { eBATTINGRESULT.HIT2, eBATTINGRESULT.HIT3, eBATTINGRESULT.HOMERUN, eBATTINGRESULT.HIT1 };
			_log.result = hits[Lot(up.hit2, up.hit3, up.homerun, DENOMINATOR - up.hit2 - up.hit3 - up.homerun)];
		}

		// A home run is always a fly. Other results draw their kind from the row with the same
		// ball value, so BattedKindTable needs a row for every direction BattedData can return.
		if (_log.result == eBATTINGRESULT.HOMERUN)
		{
			_log.kind = eBATTEDKIND.FLY;
		}
		else
		{
			cExcelData_BattedKindTable.Param kind = m_MasterData.BattedKindTable.param.Find(x => x.ball == direction.ball);
			eBATTEDKIND[] kinds = { eBATTEDKIND.GROUNDER, eBATTEDKIND.LINERA, eBATTEDKIND.FLY };
			_log.kind = kinds[Lot(kind.grounder, kind.linera, kind.fly)];
		}

		// With two outs both flags stay false, and GetBatResult falls back to direction and kind.
		if (_log.result == eBATTINGRESULT.OUT && _count.outcount < 2)
		{
			// cBaseBallMain.ResultRunner と同じ条件で、併殺と犠牲フライを見分ける
			bool infieldGrounder = _log.kind == eBATTEDKIND.GROUNDER && _log.ball < eBATTEDBALL.RIGHTAREA;
			// A double play needs an infield grounder plus either runner value 1 with a batter
			// slower than the threshold, or runner value 7 with runnerdata[2] below it.
			_log.m_DoublePlay = infieldGrounder &&
				((_count.runner == 1 && _log.batterrun < RUNNER_RUN_THRESHOLD) ||
				 (_count.runner == 7 && _count.runnerdata[2] < RUNNER_RUN_THRESHOLD));
			// A sacrifice fly needs an outfield fly, the third-base bit set and runnerdata[2] at
			// or above the threshold.
			_log.m_SacrificeFly = _log.kind == eBATTEDKIND.FLY && _log.ball >= eBATTEDBALL.RIGHTAREA &&
				(_count.runner & (int)cBaseBallMain.eRUNNER.THIRD) != 0 && _count.runnerdata[2] >= RUNNER_RUN_THRESHOLD;
		}
	}

	/// <summary>
	/// 発動しているスキル(無ければ null).
	/// </summary>
	static cServerConnectManager.cMasterSkillInfo GetPlaySkill(Dictionary<int, bool> _skillPlay, cCharactorData.Parameta _chara)
	{
		bool play;
		// A null character, a null map, an id missing from the map or a false entry all mean no
		// skill.
		if (_chara == null || _skillPlay == null || !_skillPlay.TryGetValue(_chara.id, out play) || !play)
		{
			return null;
		}
		return cSystem.DatabaseMgr.GetSkill(_chara.skill);
	}

	/// <summary>
	/// 必殺: フィニッシャー(種類 1投手 2打者)が確率(%)で発動すれば、能力2つを value% 上げる.
	/// </summary>
	static void UseFinisher(int _finisher, int _type, bool _clash, ref int _status1, ref int _status2)
	{
		cServerConnectManager.cMasterFinisherInfo data = cSystem.DatabaseMgr.GetFinisher(_finisher);
		// A missing finisher, or one of the other side's type, changes nothing.
		if (data == null || data.type != _type)
		{
			return;
		}
		// probability is a percent tested against a draw from 0 to 99; with _clash set the roll is
		// skipped.
		if (!_clash && cSystem.GetRandom(0, 99) >= data.probability)
		{
			return;
		}
		// Both stats rise by the same percent with integer division; e.g. value 30 turns 200 into
		// 260.
		_status1 += _status1 * data.value / 100;
		_status2 += _status2 * data.value / 100;
	}

	/// <summary>
	/// border 昇順の表から、value が border 以下の最初の行(無ければ最後の行).
	/// </summary>
	static T FindBorder<T>(List<T> _table, System.Func<T, int> _border, int _value)
	{
		// This is a linear scan, so the table must be non-empty and sorted by border ascending;
		// e.g. with borders -100, 0 and 100, the value 50 picks the 100 row and 150 falls back to
		// the last row.
		for (int i = 0; i < _table.Count; i++)
		{
			if (_value <= _border(_table[i]))
			{
				return _table[i];
			}
		}
		return _table[_table.Count - 1];
	}

	/// <summary>
	/// 重みで番号を引く(重みの合計を分母にする).
	/// </summary>
	static int Lot(params int[] _weight)
	{
		int sum = 0;
		for (int i = 0; i < _weight.Length; i++)
		{
			// Negative weights count as zero in both the sum and the walk below, so they and zero
			// weights can never be picked.
			sum += Mathf.Max(0, _weight[i]);
		}
		// When every weight is zero or negative, index 0 is returned.
		if (sum <= 0)
		{
			return 0;
		}

		// Subtracting each weight in turn finds the slot the draw falls in; e.g. weights 3, 0, 5
		// with rand 4 leave 1, then 1, then -4, so index 2 is returned.
		int rand = cSystem.GetRandom(0, sum - 1);
		for (int i = 0; i < _weight.Length; i++)
		{
			rand -= Mathf.Max(0, _weight[i]);
			if (rand < 0)
			{
				return i;
			}
		}
		return _weight.Length - 1;
	}
}
