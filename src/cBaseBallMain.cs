/*
 * Runs a simulated baseball game one pitch at a time. GameMain picks the batting and fielding
 * teams from the half-inning parity and asks cGameLotData.LotResult for the pitch outcome.
 * SetBattingResult then applies that outcome to the shared Count state: count, outs, half-inning,
 * base bitmask and scores. ResultRunner moves runners in a bitmask where bits 0–2 are occupied
 * bases and higher bits are runners who crossed home; CheckHomeIn turns those bits into runs,
 * earned-run records and gauge gains, then clears them. GameInit must run before GameMain, because
 * it creates the Count and finds the scene objects that later calls use.
 */
using UnityEngine;
using System.Collections.Generic;


//ベースボールゲームのコントローラー
//クラス名は変数名と合わせてcamelにしてる
public class cBaseBallMain
{
    /// <summary>
    /// Set to true by NextBatter after each completed plate appearance. Callers change it through
    /// SetPitcherChengeFlag; this class never clears it by itself.
    /// </summary>
    public bool m_bChangeAfter { get; private set; }
    /// <summary>
    /// Only SetBatterChengeFlag writes this flag.
    /// </summary>
    public bool m_bChangeBatter { get; private set; }
    /// <summary>
    /// Tells SetHitPitcherStamina whether to add StaminaTable row 4 on top of the hit cost; true
    /// only when the last CheckHomeIn counted at least one run.
    /// </summary>
    bool m_bHomeIn = false;
    cBaseBallMasterData m_MasterData;
	/// <summary>
	/// Pitch counter indexed by half-inning parity: index 0 counts pitches in even (top)
	/// half-innings, index 1 in odd ones. GameInit recreates it, so even a non-init GameInit call
	/// restarts both counts.
	/// </summary>
	public int[] pitcherBallCount { get; private set; }
    /// <summary>
    /// Shared with callers through GameData. Every method here reads and mutates this instance
    /// directly, so an instance assigned through the setter takes effect from the next pitch.
    /// </summary>
    Count m_GameStatus; // ゲーム全体の進行状況
    cGameMain m_GameMain;
    cSoundMain m_SoundMain;

    /// <summary>
    /// The CPU command weights are compared with a random draw between 0 and
    /// cGameLotData.DENOMINATOR, and they stack. A full swing wins below 5000 and a meet swing
    /// below 8000. A fastball wins below 6000 and a breaking ball below 9000. The rest of the range
    /// gives wait or a ball.
    /// </summary>
    readonly int CPU_BATTER_FULLSWING	 = 5000;		// cpuの打撃コマンド
    readonly int CPU_BATTER_MEETSWING	 = 3000;
    readonly int CPU_BATTER_FASTBALL	 = 6000;		// cpuの投球コマンド
    readonly int CPU_BATTER_BRAKINGBALL	 = 3000;
												//1000はボール球で固定
    readonly int CPU_SPECIALSKILL = 1000;           // cpufinisher・spskill発動確率

    /// <summary>
    /// ResultRunner compares runnerdata entries and result.batterrun with this value. At or above
    /// it a runner takes the extra base or scores; below it the batter is doubled up on an infield
    /// grounder with a runner on first.
    /// </summary>
    readonly int RUNNER_RUN_THRESHOLD = 4000;

    /// <summary>
    /// Keyed by character id. Passed by reference into LotResult on each pitch and read by
    /// SpcialUsePoint, where a true entry applies that character's skill upuse discount to the
    /// finisher cost.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, bool> SkillPlay = new System.Collections.Generic.Dictionary<int, bool>();
    public int m_CPULevel { get; set; }
    /// <summary>
    /// Passed to LotResult on every pitch; only SetBeforePitcherID writes it.
    /// </summary>
    public int m_BeforePitcherID { get; private set; }

    /// <summary>
    /// Restarts the game whenever OnEnable runs. On the first call m_GameMain has not been looked
    /// up yet, so team 0 is passed.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("cBaseBallMain : OnEnable");

        int team = 0;
        if (m_GameMain != null)
        {
            team = m_GameMain.m_PlayerTeam;
        }
        GameInit(team);
    }

	/*****************************
	 *  @brief  ゲームの状態を取得、設定
	 *****************************/
    public Count GameData
    {
        get
        {
            return m_GameStatus;
        }
        set 
        {
            m_GameStatus = value;
        }
    }

    /*
	 * @ brief 試合開始時に呼び出す　初期化
     *
     * @ param (_init)フルイニングゲームの時は最初だけ初期化、
     */
	public void GameInit(int _playerteam, bool _init = true)
    {
        // With _init false the existing Count carries over (scores, half-inning, bases), and only
        // the lookups below are refreshed. With true a fresh Count starts at half-inning 0 with
        // empty bases and no outs. DUEL games also add 100 to the kiai gauge at that point.
        if (_init)
        {
            m_GameStatus = new Count();
            if (cGlobalData.nowplayGameType == (int)cGlobalData.ePLAY_GAMETYPE.DUEL)
            {
                cGlobalData.AddKiaiGauge(100);
            }
        }

        InitTeamData(_playerteam, _init);
		// Recreated on every GameInit call, so pitch counts restart even when _init is false.
		pitcherBallCount = new int[2];
		// The three scene objects are found by name. If one is missing, Find returns null and
		// GetComponent throws, so they must exist before GameInit runs.
		m_GameMain       = GameObject.Find("BaseBallGameMain").GetComponent<cGameMain>();
		m_SoundMain      = GameObject.Find("SoundMain").GetComponent<cSoundMain>();
		m_MasterData     = GameObject.Find("BaseBallMasterData").GetComponent<cBaseBallMasterData>();

        // cGameLotData gets the same master data, so the lottery and the stamina and kiai tables
        // used here read one source.
        cGameLotData.SetBaseBallMasterData(m_MasterData);
        cSystem.SceneCtrl.Scene.SetDefineData( m_MasterData.SceneDefine );

    }

	/*****************************
	 *  @brief  試合での独自の初期化設定
	 *****************************/
    void InitTeamData(int _playerteam, bool _init = true)
    {
        //ブルペンのスタミナ回復
        if (_init)
        {
            // A negative StaminaUse amount gives each team's current pitcher 3000 stamina back.
            // This happens only when a full game is initialised.
            for(int i=0; i<2; i++)
            {
                cGlobalData.gameTeamData[i].SearchPicher().StaminaUse(-3000);
            }

        }
    }

	/*****************************
	 *  @brief  カウント初期化
	 *****************************/
	void InitCount()
    {
        // Clears only strikes and balls; outs, runners and the half-inning stay. Called after
        // every finished plate appearance.
        m_GameStatus.strike = 0;
        m_GameStatus.ball = 0;
    }

	/*
	 *  @ brief 試合のメイン進行処理 情報取得が整理下にあるため攻撃と守備で処理が異なる
     * 
     */
    public void GameMain(
		cGameLotData.eBATTINGCOMMAND _batcomad = cGameLotData.eBATTINGCOMMAND.NONE,
		cGameLotData.ePITCHERCOMMAND _piccomad = cGameLotData.ePITCHERCOMMAND.NONE
	)
    {
        // During the tutorial every pitch becomes a strikeout with the change flag set. No
        // lottery, stamina, runner or record logic runs.
        if (cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_VS_END) {
            m_GameStatus.result.batresult = cGameLotData.eATBATRESULT.OUT_STRIKE;
            m_GameStatus.changflg = true;
            return;
        }

        cTeamData _pitcher = null;
        cTeamData _batter = null;
        // Per-pitch flags are reset first: outrunner holds the bases where outs are made on this
        // play, and m_bHomeIn whether runs score.
        m_GameStatus.outrunner = 0;
        m_bHomeIn = false;
        int _batternum = 0;

        // ining counts half-innings from 0. When its parity equals cGlobalData.playerteam, the
        // player's team (index 0) bats and team 1 fields. Example: playerteam 1 and ining 3 give 3
        // % 2 = 1, so the player bats in the bottom of the second.
        if (m_GameStatus.ining % 2 == cGlobalData.playerteam)
        {
            _pitcher = cGlobalData.gameTeamData[1];
            _batter = cGlobalData.gameTeamData[0];
        }
        else
        {
            _pitcher = cGlobalData.gameTeamData[0];
            _batter = cGlobalData.gameTeamData[1];
        }

        // Even half-innings use the top pointer and odd ones the bottom pointer. Each is a
        // batting-order index from 0 to 8 that NextBatter advances.
        if (m_GameStatus.ining % 2 == 0)
        {
            _batternum = m_GameStatus.topbatter;
        }
        else
        {
            _batternum = m_GameStatus.botbatter;
        }

        // Cleared every pitch. ResultRunner sets it when a runner in scoring position advances or
        // scores on an out, and SaveVSResultRecord reads it to decide the pitcher's Run bonus.
        m_GameStatus.tokutenrunnerflg = false;

		// Special play is offered to the lottery only when both entries of UesFinisher are
		// positive; zero in either slot disables it for both sides.
		bool sp_enabled = 
			m_GameMain.UesFinisher[ 0 ] > 0 && 
			m_GameMain.UesFinisher[ 1 ] > 0
		;

        // LotResult may rewrite both commands and SkillPlay through the ref parameters. The values
        // copied to m_GameMain afterwards are therefore the commands actually used, which can
        // differ from what the caller passed.
        cGameLotData.HitLog _result
            = cGameLotData.LotResult(_pitcher, _batter.GetOrderMemberToBatter(_batternum), m_GameStatus, m_BeforePitcherID, ref SkillPlay, ref _batcomad, ref _piccomad, sp_enabled );

        m_GameMain.BatterCommand = _batcomad;
        m_GameMain.PitcherCommand = _piccomad;

        // Counted against the half-inning that was current before the result is applied.
        pitcherBallCount[m_GameStatus.ining % 2]++;

		// 投球によるスタミナ消費
		SetPitcherStamina(
            _pitcher.SearchPicher(),
            _piccomad
        );

		// The base bitmask is copied before SetBattingResult moves runners, so SaveVSResultRecord
		// can tell whether someone was on second or third when the ball was put in play.
		int runnerbuf = m_GameStatus.runner;
        // SetBattingResult may advance the batting order and even the half-inning. The record
        // calls below use _batternum, captured earlier, so they credit the hitter who actually
        // batted.
        SetBattingResult(_result);
        CheckVSResult(_result, _batter.GetOrderMemberToBatter(_batternum));

        // Bonus records and the debug result text are skipped in high-speed mode; the records kept
        // by CheckVSResult are not.
        if (!m_GameMain.m_bHiSpeed)
        {
            SaveVSResultRecord(_result, _batter.GetOrderMemberToBatter(_batternum), _pitcher.SearchPicher(), runnerbuf);
        }

        //投手のスタミナ計算
        SetHitPitcherStamina(_pitcher.SearchPicher());

        //投手のスタミナが尽きたので投手交代へ
        if( _pitcher.SearchPicher().GetStamina() <= 0)
        {
            // Reached after both the pitch cost and the play cost are charged, so a pitcher can
            // run out on either. cGameMain receives the half-inning parity as read at this point.
            m_GameMain.OnStaminaEmpty(m_GameStatus.ining % 2);
        }

    }

    /*****************************
	 *  @brief  守備の場合のスタミナ計算
	 *****************************/
    public void SetPitcherStamina( cCharactorData.Parameta _pitcher, cGameLotData.ePITCHERCOMMAND _command )
    {
        // Commands outside the five cases leave the cost at 0. NONE and FAST share row 0 of
        // StaminaTable, BREAKING uses row 1, BALL row 2 and SPECIAL row 3.
        int stamina = 0;

        switch( _command)
        {
		case cGameLotData.ePITCHERCOMMAND.NONE:		// コマンド使用しない
            stamina = m_MasterData.StaminaTable.param[0].throwball;
            break;
		case cGameLotData.ePITCHERCOMMAND.FAST:		// ストレートを投げる
            stamina = m_MasterData.StaminaTable.param[0].throwball;
            break;
		case cGameLotData.ePITCHERCOMMAND.BREAKING:	// スライダー
            stamina = m_MasterData.StaminaTable.param[1].throwball;
            break;
		case cGameLotData.ePITCHERCOMMAND.BALL:		// ボールを投げる
            stamina = m_MasterData.StaminaTable.param[2].throwball;
            break;
		case cGameLotData.ePITCHERCOMMAND.SPECIAL:	// 必殺投球
            stamina = m_MasterData.StaminaTable.param[3].throwball;
            break;
        }

        // The cost is charged through StaminaUse; InitTeamData uses a negative value with the same
        // method to restore stamina.
        _pitcher.StaminaUse( stamina);
    }

    public void SetHitPitcherStamina( cCharactorData.Parameta _pitcher)
    {
        // Reads the result that SetBattingResult stored in m_GameStatus, so this must run after
        // it. Singles use hit row 0, doubles row 1, triples row 2 and home runs row 3; any other
        // result has no base cost.
        int stamina = 0;

        switch ( m_GameStatus.result.result)
        {
		case cGameLotData.eBATTINGRESULT.HIT1:			// ヒット1本
            stamina = m_MasterData.StaminaTable.param[0].hit;
            break;
		case cGameLotData.eBATTINGRESULT.HIT2:			// ヒット2本
            stamina = m_MasterData.StaminaTable.param[1].hit;
            break;
		case cGameLotData.eBATTINGRESULT.HIT3:			// ヒット3本
            stamina = m_MasterData.StaminaTable.param[2].hit;
            break;
		case cGameLotData.eBATTINGRESULT.HOMERUN:		// ホームラン
            stamina = m_MasterData.StaminaTable.param[3].hit;
            break;
        }
        
        // Row 4 is added when any run scored on the play. A solo home run therefore pays rows 3
        // and 4.
        if( m_bHomeIn )
        {
            stamina += m_MasterData.StaminaTable.param[4].hit;
        }
       
        _pitcher.StaminaUse( stamina );
    }

    /*****************************
	 *  @brief  攻撃側の結果処理
	 *****************************/
    private void SetBattingResult(cGameLotData.HitLog _res)
    {
        // Stored first so that ResultRunner, reached through the helpers below, reads this pitch's
        // ball and kind from m_GameStatus.result and IsOutfield.
        m_GameStatus.result = _res;
        // Both are cleared so that each pitch starts from NONE. A plain ball, for example, sets
        // only balldata and leaves detail NONE.
        m_GameStatus.detail = cGameMain.eDetail.NONE;
        m_GameStatus.balldata = cGameMain.eBallData.NONE;
        switch (_res.result)
        {
            case cGameLotData.eBATTINGRESULT.OUT:
                _res.batresult = _res.GetBatResult();
                // An out on a ball in play adds defence gauge row 1. SetBatterOut then adds row 0
                // as well; both apply only while the player's team is fielding.
                AddKiaiGaugeDefence(1);
                SetBatterOut(_res);
                m_GameStatus.balldata = cGameMain.eBallData.OUT;
                m_GameStatus.detail = cGameMain.eDetail.OUT;
                break;
            case cGameLotData.eBATTINGRESULT.STRIKE:
                // strike is incremented before the test, so the third strike ends the at-bat.
                // SetBatterOut then clears the count through InitCount.
                m_GameStatus.strike++;
                m_GameStatus.balldata = cGameMain.eBallData.STRIKE;
                if (m_GameStatus.strike >= 3)
                {
                    // A strikeout adds defence row 2 on top of the row 0 gain inside SetBatterOut.
                    AddKiaiGaugeDefence(2);
                    SetBatterOut(_res);
                    _res.batresult = cGameLotData.eATBATRESULT.OUT_STRIKE;
                    m_GameStatus.balldata = cGameMain.eBallData.STRIKE;
                    m_GameStatus.detail = cGameMain.eDetail.STRIKEOUT;
                }
                break;
            case cGameLotData.eBATTINGRESULT.BALL:
                m_GameStatus.ball++;
                m_GameStatus.balldata = cGameMain.eBallData.BALL;
                // The fourth ball forces the batter to first through SetTakeOneBase, which also
                // scores forced runs, resets the count and advances the order.
                if (m_GameStatus.ball >= 4)
                {
                    SetTakeOneBase(_res);
                    _res.batresult = cGameLotData.eATBATRESULT.FOURBOLL;
                    m_GameStatus.detail = cGameMain.eDetail.FOURBOLL;
                }
                break;
            case cGameLotData.eBATTINGRESULT.FOUL:
                // A foul adds a strike only below two strikes. With two strikes a foul leaves the
                // count unchanged, so it can never cause a strikeout.
                if (m_GameStatus.strike < 2)
                {
                    m_GameStatus.strike++;
                }
                m_GameStatus.balldata = cGameMain.eBallData.FOUL;
                break;
            case cGameLotData.eBATTINGRESULT.HIT1:
            case cGameLotData.eBATTINGRESULT.HIT2:
            case cGameLotData.eBATTINGRESULT.HIT3:
            case cGameLotData.eBATTINGRESULT.HOMERUN:
                // SetBatterHit moves runners and scores runs before batresult is derived from the
                // hit log.
                SetBatterHit(_res);
                _res.batresult = _res.GetBatResult();
                m_GameStatus.balldata = cGameMain.eBallData.HIT;
                break;
            case cGameLotData.eBATTINGRESULT.BUNT:
            case cGameLotData.eBATTINGRESULT.BUNT_OUT:
                // Both bunt outcomes go through SetBatterBunt. ResultRunner decides which runner
                // advances, scores or is put out, and adds the outs.
                SetBatterBunt(_res);
                _res.batresult = _res.GetBatResult();
                m_GameStatus.balldata = cGameMain.eBallData.OUT;
                m_GameStatus.detail = cGameMain.eDetail.BUNT;
                break;
        }
        // Stored again so the Count holds the log with batresult filled in above.
        m_GameStatus.result = _res;
    }

    /// <summary>
    /// Awards bonus counters to the batter and the fielding pitcher from batresult and the runs on
    /// the play (point), then hands a summary text to cGameMain. bufrunner is the base bitmask from
    /// before the play.
    /// </summary>
    private void SaveVSResultRecord(cGameLotData.HitLog _res, cCharactorData.Parameta bat, cCharactorData.Parameta def, int bufrunner)
    {
        string resultstr = string.Empty;
        string batstr = "ID:" + bat.id + "[" + bat.familyname + "] :: ";
        string defstr = "ID:" + def.id + "[" + def.familyname + "] :: ";
        UnityEngine.Debug.Log("SaveVSResultRecord :: point = " + _res.point);

        switch(_res.batresult){
            case cGameLotData.eATBATRESULT.HIT_PITCHER:		// 投ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_CATCHER:		// 捕ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_FIRST:		// 一ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_SECOND:		// 二ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_THIRD:		// 三ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_SHORT:		// 遊ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_LEFT:		// 左飛安打
            case cGameLotData.eATBATRESULT.HIT_CENTER:		// 中飛安打
            case cGameLotData.eATBATRESULT.HIT_RIGHT:		// 右飛安打
                bat.SetBonus_Hit(1);
                resultstr += batstr + "HIT!";
                // A hit that drove in runs credits point to the batter and gives the pitcher a
                // NoHit bonus, which the debug text labels as a failed earned run.
                if(_res.point > 0){
                    bat.SetBonus_Point(_res.point);
                    resultstr += "\n" + batstr + "point = " + _res.point;
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                break;

            case cGameLotData.eATBATRESULT.FOURBOLL:         // 四球
                // A walk gives the batter nothing. A walk that forces in a run still records the
                // pitcher's NoHit bonus.
                if (_res.point > 0) {
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                break;

            case cGameLotData.eATBATRESULT.HIT2_LEFT:		// 二塁左飛安打
            case cGameLotData.eATBATRESULT.HIT2_CENTER:		// 二塁中飛安打
            case cGameLotData.eATBATRESULT.HIT2_RIGHT:		// 二塁右飛安打
                bat.SetBonus_2Hit(1);
                resultstr += batstr + "2HIT!";
                if(_res.point > 0){
                    bat.SetBonus_Point(_res.point);
                    resultstr += "\n" + batstr + "point = " + _res.point;
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                break;
            
            case cGameLotData.eATBATRESULT.HIT3_LEFT:		// 三塁左飛安打
            case cGameLotData.eATBATRESULT.HIT3_CENTER:		// 三塁中飛安打
            case cGameLotData.eATBATRESULT.HIT3_RIGHT:		// 三塁右飛安打
                bat.SetBonus_3Hit(1);
                resultstr += batstr + "3HIT!";
                if(_res.point > 0){
                    bat.SetBonus_Point(_res.point);
                    resultstr += "\n" + batstr + "point = " + _res.point;
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                break;

            case cGameLotData.eATBATRESULT.HOMERUN_LEFT:	// ホームラン左
            case cGameLotData.eATBATRESULT.HOMERUN_CENTER:	// ホームラン中
            case cGameLotData.eATBATRESULT.HOMERUN_RIGHT:	// ホームラン右
                bat.SetBonus_Home(1);
                resultstr += batstr + "HOMERUN!";
                if(_res.point > 0){
                    bat.SetBonus_Point(_res.point);
                    resultstr += "\n" + batstr + "point = " + _res.point;
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                break;

            case cGameLotData.eATBATRESULT.OUT_P_GROUNDER:	// 投ゴロアウト
            case cGameLotData.eATBATRESULT.OUT_1_LINERA:	// 一塁線ライナーアウト
            case cGameLotData.eATBATRESULT.OUT_1_GROUNDER:	// 一塁線ゴロアウト
            case cGameLotData.eATBATRESULT.OUT_2_LINERA:	// 二塁線ライナーアウト
            case cGameLotData.eATBATRESULT.OUT_3_GROUNDER:	// 三塁線ゴロアウト
            case cGameLotData.eATBATRESULT.OUT_S_LINERA:	// 通常ライナーアウト
                def.SetBonus_Out(1);
                resultstr += defstr + "OUT!";
                // A grounder or liner out that still let a run score is handled like a hit with
                // runs. Otherwise, if bufrunner shows a runner on second or third, the
                // scoring-position check below runs.
                if(_res.point > 0)
                {
                    bat.SetBonus_Point(_res.point);
                    resultstr += "\n" + batstr + "point = " + _res.point;
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                else if(( bufrunner & (int)cBaseBallMain.eRUNNER.SECOND) != 0 || ( bufrunner & (int)cBaseBallMain.eRUNNER.THIRD) != 0 )
                {
                    UnityEngine.Debug.Log("二塁または三塁にランナーがいる");

                    // The Run bonus is granted when outcount is 3 or more, or when ResultRunner
                    // did not set tokutenrunnerflg on this play.
                    if( m_GameStatus.outcount >= 3)
                    {
                        def.SetBonus_Run(1);
                        resultstr += "\n" + defstr + "3OUT 得点圏で進塁させない成功";
                        
                    }
                    else if( m_GameStatus.tokutenrunnerflg == false)
                    {
                        def.SetBonus_Run(1);
                        resultstr += "\n" + defstr + "得点圏で進塁させない成功";
                    }
                }
                break;
            // Fly outs give only an Out bonus, with no run or scoring-position check.
            case cGameLotData.eATBATRESULT.OUT_L_FLY:		// 左飛OUT
            case cGameLotData.eATBATRESULT.OUT_C_FLY:		// 中飛OUT
            case cGameLotData.eATBATRESULT.OUT_R_FLY:		// 右飛OUT
                resultstr += defstr + "OUT!";
                def.SetBonus_Out(1);
                break;

            case cGameLotData.eATBATRESULT.OUT_STRIKE:		// 三振アウト
                resultstr += defstr + "STRIKEOUT!";
                def.SetBonus_Strike(1);
                break;

            case cGameLotData.eATBATRESULT.OUT_DOUBLEPLAY:	// ダブルプレーアウト
                resultstr += defstr + "DOUBLEOUT!";
                // A double play counts as two Out bonuses.
                def.SetBonus_Out(2);
                break;

            case cGameLotData.eATBATRESULT.OUT_SACRIFICEBUNT://送りバント
            case cGameLotData.eATBATRESULT.OUT_SACRIFICEFLY://犠牲フライ
                // Sacrifices add bonuses only when a run scored: point for the batter and NoHit
                // for the pitcher.
                if(_res.point > 0)
                {
                    bat.SetBonus_Point(_res.point);
                    resultstr += "\n" + batstr + "point = " + _res.point;
                    def.SetBonus_NoHit(1);
                    resultstr += "\n" + defstr + "自責点失敗";
                }
                break;
        }

        m_GameMain.SetDebugVSResultText(resultstr);

    }

    /// <summary>
    /// Updates the batter's game records from batresult. Every hit counts an at-bat and a hit, and
    /// home runs also count a home run. Every out counts an at-bat only. Walks, sacrifice bunts and
    /// sacrifice flies count nothing.
    /// </summary>
    private void CheckVSResult(cGameLotData.HitLog _res, cCharactorData.Parameta chara)
    {
        switch(_res.batresult){
            case cGameLotData.eATBATRESULT.HIT_PITCHER:		// 投ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_CATCHER:		// 捕ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_FIRST:		// 一ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_SECOND:		// 二ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_THIRD:		// 三ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_SHORT:		// 遊ゴロ安打
            case cGameLotData.eATBATRESULT.HIT_LEFT:		// 左飛安打
            case cGameLotData.eATBATRESULT.HIT_CENTER:		// 中飛安打
            case cGameLotData.eATBATRESULT.HIT_RIGHT:		// 右飛安打
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                SetResultData(chara, cBaseBallMain.eRecode.REC_HIT, 1);
                break;
            
            case cGameLotData.eATBATRESULT.FOURBOLL:        // 四球
                break;

            case cGameLotData.eATBATRESULT.HIT2_LEFT:		// 二塁左飛安打
            case cGameLotData.eATBATRESULT.HIT2_CENTER:		// 二塁中飛安打
            case cGameLotData.eATBATRESULT.HIT2_RIGHT:		// 二塁右飛安打
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                SetResultData(chara, cBaseBallMain.eRecode.REC_HIT, 1);
                break;
            
            case cGameLotData.eATBATRESULT.HIT3_LEFT:		// 三塁左飛安打
            case cGameLotData.eATBATRESULT.HIT3_CENTER:		// 三塁中飛安打
            case cGameLotData.eATBATRESULT.HIT3_RIGHT:		// 三塁右飛安打
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                SetResultData(chara, cBaseBallMain.eRecode.REC_HIT, 1);
                break;

            case cGameLotData.eATBATRESULT.HOMERUN_LEFT:	// ホームラン左
            case cGameLotData.eATBATRESULT.HOMERUN_CENTER:	// ホームラン中
            case cGameLotData.eATBATRESULT.HOMERUN_RIGHT:	// ホームラン右
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                SetResultData(chara, cBaseBallMain.eRecode.REC_HIT, 1);
                SetResultData(chara, cBaseBallMain.eRecode.REC_HOMERUN, 1);
                break;

            case cGameLotData.eATBATRESULT.OUT_P_GROUNDER:	// 投ゴロアウト
            case cGameLotData.eATBATRESULT.OUT_1_LINERA:	// 一塁線ライナーアウト
            case cGameLotData.eATBATRESULT.OUT_1_GROUNDER:	// 一塁線ゴロアウト
            case cGameLotData.eATBATRESULT.OUT_2_LINERA:	// 二塁線ライナーアウト
            case cGameLotData.eATBATRESULT.OUT_3_GROUNDER:	// 三塁線ゴロアウト
            case cGameLotData.eATBATRESULT.OUT_S_LINERA:	// 通常ライナーアウト
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                break;

            case cGameLotData.eATBATRESULT.OUT_L_FLY:		// 左飛OUT
            case cGameLotData.eATBATRESULT.OUT_C_FLY:		// 中飛OUT
            case cGameLotData.eATBATRESULT.OUT_R_FLY:		// 右飛OUT
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                break;

            case cGameLotData.eATBATRESULT.OUT_STRIKE:		// 三振アウト
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                break;

            case cGameLotData.eATBATRESULT.OUT_DOUBLEPLAY:	//ダブルプレーアウト
                SetResultData(chara, cBaseBallMain.eRecode.REC_BATS, 1);
                break;

            case cGameLotData.eATBATRESULT.OUT_SACRIFICEBUNT://送りバント
                break;

            case cGameLotData.eATBATRESULT.OUT_SACRIFICEFLY://犠牲フライ
                break;
        }
    }

    /*****************************
     * @param team    0player 1cpu
	 *****************************/
    public cCharactorData.Parameta GetCharactorData(int team, int kind, int batter = 0)  // 現在の選手の情報
    {

        // kind 0 returns the team's current pitcher, kind 1 the batter at order index batter, and
        // any other value the catcher.
        if (kind == 0)
        {
            return cGlobalData.gameTeamData[team].SearchPicher();
        }
        else if (kind == 1)
        {
            return cGlobalData.gameTeamData[team].GetOrderMemberToBatter(batter);
        }

        return cGlobalData.gameTeamData[team].SearchCatcher();
    }

    // 打者がアウトになったとき
    public void SetBatterOut(cGameLotData.HitLog _result)
    {
        // ResultRunner runs first, so any extra out it adds (double plays, failed bunts) is
        // already in outcount before this out is added.
        m_GameStatus.runner = ResultRunner(_result.result);
        m_GameStatus.outcount++;
        // Credits one out to the fielding team's pitcher while outcount is at most 3.
        if (m_GameStatus.outcount <= 3)
        {
            SetResultData(NowDefence(), cBaseBallMain.eRecode.REC_PITCH, 1);
        }
        InitCount();
        // Defence gauge row 0 is added for every out while the player's team fields.
        AddKiaiGaugeDefence(0);
        // The order advances before the half-inning check. Each half keeps its own pointer, so
        // this team resumes with the next hitter in its following turn.
        NextBatter();
        if (m_GameStatus.outcount >= 3)
        {
            // On the third out, outcount resets, the half-inning advances and changflg tells the
            // caller to switch sides.
            m_GameStatus.outcount = 0;
            m_GameStatus.ining++;
            m_GameStatus.changflg = true;
            // Defence row 2 is added when a runner is left on second or third. The bitmask is read
            // here, before it is cleared.
            if ((m_GameStatus.runner & (int)cBaseBallMain.eRUNNER.SECOND)+(m_GameStatus.runner & (int)cBaseBallMain.eRUNNER.THIRD) > 0)
            {
                AddKiaiGaugeDefence(2);
            }
            m_GameStatus.runner = 0;

            // m_RunnerData holds the batting-order index of the runner on each base, with -1 for
            // an empty base.
            for (int i = 0; i < 3; i++)
            {
                m_GameMain.pGameData.m_RunnerData[i] = -1;
            }
        }
        else
        {
            // ホームインチェック
            CheckHomeIn(_result);
        }
    }

    // 次の打者に
    void NextBatter()
    {
        // Indices wrap at 9, so after the ninth hitter (index 8) the order restarts at 0.
        if (m_GameStatus.ining % 2 == 0)
        {
            m_GameStatus.topbatter = (m_GameStatus.topbatter + 1) % 9;
        }
        else
        {
            m_GameStatus.botbatter = (m_GameStatus.botbatter + 1) % 9;
        }

        // ChengeBatter is called here only in high-speed mode.
        if (m_GameMain.m_bHiSpeed)                  //早送り有効の時は打席は入れ替えに行かない
        {
            m_GameMain.ChengeBatter();                                  //バッター変更時の処理
        }

        // Signals the caller that a plate appearance has finished.
        m_bChangeAfter = true;
    }

    // 四球の場合
    private void SetTakeOneBase(cGameLotData.HitLog _result)
    {
        // On a walk a runner moves only when every base behind him is occupied. Example: runners
        // on first and third (5); first is taken and second is free, so second is filled and third
        // holds. After the batter is added below the result is 7, with no run.
        if ((m_GameStatus.runner & 1) != 0)
        {
            // 三塁潰す
            if ((m_GameStatus.runner & 2) != 0)
            {
                // With first and second occupied every runner shifts one base, and a runner on
                // third moves into bit 3, where CheckHomeIn scores him. Example: bases loaded, 7
                // << 1 = 14, then | 1 below = 15, one run.
                m_GameStatus.runner <<= 1;
                // The arrays are shifted from the top down so that no slot is overwritten before
                // it is copied.
                m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
            }
            // 二塁潰す
            else
            {
                m_GameStatus.runner |= 2;
                m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
            }

        }
        // The batter always takes first. runnerdata[0] gets his value and runnerFotPitchID[0] the
        // current pitcher's id, so a later run by this runner is charged to this pitcher.
        m_GameStatus.runner |= 1;
        m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
        m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
        // The batter's order index is read here, before NextBatter advances the pointer below.
        m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;


        // Runs are scored before the count is reset and the order advances.
        CheckHomeIn(_result);
        InitCount();

        NextBatter();

    }
    // 送りバントOut
    void SetBatterBunt(cGameLotData.HitLog _result)
    {
        // ResultRunner has already added the outs for both bunt kinds, so unlike SetBatterOut this
        // method does not increment outcount.
        m_GameStatus.runner = ResultRunner(_result.result);
        InitCount();
        NextBatter();
        if (m_GameStatus.outcount >= 3)
        {
            m_GameStatus.outcount = 0;
            m_GameStatus.ining++;
            m_GameStatus.changflg = true;
            // Same end-of-half handling as SetBatterOut: the stranded-runner gauge check comes
            // first, then the bases and displayed runner indices are cleared.
            if ((m_GameStatus.runner & (int)cBaseBallMain.eRUNNER.SECOND) + (m_GameStatus.runner & (int)cBaseBallMain.eRUNNER.THIRD) > 0)
            {
                AddKiaiGaugeDefence(2);
            }
            m_GameStatus.runner = 0;
            for (int i = 0; i < 3; i++)
            {
                m_GameMain.pGameData.m_RunnerData[i] = -1;
            }
        }
        else
        {
            // ホームインチェック
            CheckHomeIn(_result);
        }
    }

    // 打者がヒット
    void SetBatterHit(cGameLotData.HitLog _result)
    {
        // Hits are tallied per half-inning parity: index 0 for the team batting in even
        // half-innings, index 1 for odd.
        m_GameStatus.hitcount[m_GameStatus.ining % 2]++;

        // The gauge gain is decided from the result kind alone, before runners move. It applies
        // only to the player's team while batting.
        AddKiaiGaugeHit(_result.result);

        // ResultRunner reads the batter's order index and result.batterrun, so it must run before
        // NextBatter at the end.
        m_GameStatus.runner = ResultRunner(_result.result);

        // ホームインチェック
        CheckHomeIn(_result);

        InitCount();

        NextBatter();
    }

    // ヒットのゲージ増減
    // _result -> eBATTINGRESULT
    void AddKiaiGaugeHit(cGameLotData.eBATTINGRESULT _result)
    {
        // Only hits by the player's team fill the gauge.
        if (m_GameStatus.ining % 2 != cGlobalData.playerteam)
        {
            return;
        }

        int kiai = 0;

        // High-speed play reads the autoatack column and normal play the upatack column. Rows 4 to
        // 7 belong to single, double, triple and home run; any other result gains 0.
        if (m_GameMain.m_bHiSpeed)
        {
            if (_result == cGameLotData.eBATTINGRESULT.HIT1)
            {
                kiai = m_MasterData.KiaiTable.param[4].autoatack;
            }
            else if (_result == cGameLotData.eBATTINGRESULT.HIT2)
            {
                kiai = m_MasterData.KiaiTable.param[5].autoatack;
            }
            else if (_result == cGameLotData.eBATTINGRESULT.HIT3)
            {
                kiai = m_MasterData.KiaiTable.param[6].autoatack;
            }
            else if (_result == cGameLotData.eBATTINGRESULT.HOMERUN)
            {
                kiai = m_MasterData.KiaiTable.param[7].autoatack;
            }
        }
        else
        {
            if (_result == cGameLotData.eBATTINGRESULT.HIT1)
            {
                kiai = m_MasterData.KiaiTable.param[4].upatack;
            }
            else if (_result == cGameLotData.eBATTINGRESULT.HIT2)
            {
                kiai = m_MasterData.KiaiTable.param[5].upatack;
            }
            else if (_result == cGameLotData.eBATTINGRESULT.HIT3)
            {
                kiai = m_MasterData.KiaiTable.param[6].upatack;
            }
            else if (_result == cGameLotData.eBATTINGRESULT.HOMERUN)
            {
                kiai = m_MasterData.KiaiTable.param[7].upatack;
            }
        }
        int fGain = kiai;

        if (cGlobalData.nowplayGameType == (int)cGlobalData.ePLAY_GAMETYPE.SEASON)
        {
            // マネージャーのボーナス
            float managerhosei = cGlobalData.GetManagerHoseiKiai();
        }

        cGlobalData.AddKiaiGauge(fGain);
    }

    // 点数のゲージ増減
    // _point -> int
    void AddKiaiGaugePoint(int _point)
    {
        int kiai = 0;

        // When the opponent scores, only high-speed play changes the gauge, through defence row 3.
        // The per-run attack gain below applies only to the player's runs.
        if (m_GameStatus.ining % 2 != cGlobalData.playerteam)
        {
            if (m_GameMain.m_bHiSpeed)
            {
                AddKiaiGaugeDefence(3);
            }
            return;
        }
        if (m_GameMain.m_bHiSpeed)
        {

            // The gain scales linearly with runs: row 8 times _point. For example, two runs with a
            // table value of 5 add 10.
            kiai = m_MasterData.KiaiTable.param[8].autoatack * _point;
        }
        else
        {
            kiai = m_MasterData.KiaiTable.param[8].upatack * _point;
        }
        int fGain = kiai;

        if (cGlobalData.nowplayGameType == (int)cGlobalData.ePLAY_GAMETYPE.SEASON)
        {
            // マネージャーのボーナス
            float managerhosei = cGlobalData.GetManagerHoseiKiai();
        }

        cGlobalData.AddKiaiGauge(fGain);
    }

    // 守備のゲージ増減
    void AddKiaiGaugeDefence(int _kind)
    {
        // Returns without change while the player's team bats, so only fielding earns these gains.
        // _kind is the KiaiTable row. Callers pass 0 for any out, 1 for an out on a ball in play,
        // 2 for a strikeout or stranded runners, and 3 for opponent runs in high-speed mode.
        if (m_GameStatus.ining % 2 == cGlobalData.playerteam)
        {
            return;
        }

        int kiai = 0;
        if (m_GameMain.m_bHiSpeed)
        {
            kiai = m_MasterData.KiaiTable.param[_kind].autodefence;
        }
        else
        {
            kiai = m_MasterData.KiaiTable.param[_kind].updefence;
        }
        int fGain = kiai;

        if (cGlobalData.nowplayGameType == (int)cGlobalData.ePLAY_GAMETYPE.SEASON)
        {
            // マネージャーのボーナス
            float managerhosei = cGlobalData.GetManagerHoseiKiai();
            // In SEASON games the table value is scaled by the manager correction and floored.
            // Example: 7 × 1.5 = 10.5, which floors to 10.
            fGain = Mathf.FloorToInt(kiai * managerhosei);
        }

        cGlobalData.AddKiaiGauge(fGain);
    }

    /*****************************
	 *  @brief  外野かはじき
	 *****************************/
    public bool IsOutfield(cGameLotData.HitLog _hitLog)
    {
        // A ball at RIGHTAREA or later in the eBATTEDBALL order always counts as outfield. For
        // results other than OUT, a pitcher liner or a ball to first, second, third or short also
        // counts. Everything else, including any out below RIGHTAREA, does not.
        if((int)_hitLog.ball >= (int)cGameLotData.eBATTEDBALL.RIGHTAREA)
        {
            return true;
        }
        else if( _hitLog.result != cGameLotData.eBATTINGRESULT.OUT)
        {
            if( (int)_hitLog.ball == (int)cGameLotData.eBATTEDBALL.PITCHER && _hitLog.kind == cGameLotData.eBATTEDKIND.LINERA )
            {
                return true;
            }
            else if( _hitLog.ball == cGameLotData.eBATTEDBALL.FIRST || _hitLog.ball == cGameLotData.eBATTEDBALL.SECOND || _hitLog.ball == cGameLotData.eBATTEDBALL.THIRD || _hitLog.ball == cGameLotData.eBATTEDBALL.SHORT )
            {
                return true;
            }

        }
        return false;
    }



    // ランナーの状況を調べる
    public int ResultRunner(cGameLotData.eBATTINGRESULT _batting)
    {
        // Works on a copy of the bitmask and returns the new value for the caller to store. Bits
        // 0–2 are first, second and third; bit 3 and up are runners who crossed home on this play,
        // one bit per run, for CheckHomeIn to count. runnerdata, runnerFotPitchID and m_RunnerData
        // shift along with the bits, always copying higher slots first.
        int runner = m_GameStatus.runner;

		// outrunner is rebuilt with eRUNNER bits for the bases where outs were made. For example,
		// 1 means the batter was out at first and 8 means a runner was out at home.
		m_GameStatus.outrunner = 0;
        // Reads m_GameStatus.result, so SetBattingResult must have stored this pitch's HitLog
        // before any helper calls this method.
        bool outfield = IsOutfield(m_GameStatus.result);//外野フライまたは内野裏へ

        switch (_batting)
        {
		case cGameLotData.eBATTINGRESULT.OUT:
                // 少年野球的なマーキー
                if (m_GameStatus.outcount == 2)
                {
                    // With two outs the batter's out ends the half-inning, so runners are returned
                    // unchanged and SetBatterOut clears them.
                    m_GameStatus.outrunner |= 1;
                    return runner;
                }

                // ランナー1塁
                if (runner == 1)
                {
                    // With only a runner on first, an infield grounder forces the lead runner out
                    // at second (outrunner 2) and leaves the batter on first. If the batter's
                    // value is below the threshold he is doubled up too, leaving the bases empty
                    // and outrunner 3.
                    m_GameStatus.outrunner |= 1;
                    // 併殺
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER && m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA)
                    {
                        // Convert.ToInt32 with base 2 parses the binary string, so "001" is 1
                        // (first only). The strings here read third, second, first from the
                        // right-hand digits, and any digits beyond those are runs scored.
                        runner = System.Convert.ToInt32("001", 2);
                        m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                        m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                        m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                        m_GameStatus.outrunner = 2;

                        if (m_GameStatus.result.batterrun < RUNNER_RUN_THRESHOLD)
                        {
                            runner = 0;
                            m_GameStatus.outrunner |= 1;
                            // This extra out is added here, and SetBatterOut adds another
                            // afterwards, so a double play raises outcount by two. The branch is
                            // reached only with zero or one out.
                            m_GameStatus.outcount++;
                            if (m_GameStatus.outcount <= 3)
                            {
                                SetResultData(NowDefence(), cBaseBallMain.eRecode.REC_PITCH, 1);
                            }
                        }
                    }
                }
                //ランナー2塁
                else if (runner == 2)
                {
                    // 悪送球発生
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER && m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA && m_GameStatus.runnerdata[1] >= RUNNER_RUN_THRESHOLD)
                    {
                        // With only a runner on second, an infield grounder lets a runner at or
                        // above the threshold take third ("100") while the batter is out.
                        runner = System.Convert.ToInt32("100", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                        m_GameStatus.tokutenrunnerflg = true;
                    }
                    m_GameStatus.outrunner |= 1;
                }
                // ランナー3塁
                else if (runner == 4)
                {
                    // With only a runner on third, he scores ("1000", bit 3, one run) on an
                    // infield grounder or an outfield fly when at or above the threshold;
                    // otherwise he holds. The batter is out either way.
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER)     //kindtypeが0　ゴロの時の悪送球
                    {
                        if (m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA && m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("1000", 2);
                            m_GameStatus.tokutenrunnerflg = true;
                        }
                    }
                    else if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.FLY)       //kindタイプが3　フライの時の悪送球
                    {
                        if (m_GameStatus.result.ball >= cGameLotData.eBATTEDBALL.RIGHTAREA && m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("1000", 2);
                            m_GameStatus.tokutenrunnerflg = true;
                        }
                    }
                    m_GameStatus.outrunner |= 1;
                }
                // ランナー1,2塁
                else if (runner == 3)
                {
                    // With runners on first and second, on an infield grounder a fast runner on
                    // second lets both runners advance ("110") with only the batter out. Otherwise
                    // the runner from second is out at third (outrunner 4), the runner from first
                    // moves up and the batter reaches first ("011").
                    m_GameStatus.outrunner |= 1;
                    // 併殺
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER && m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA)
                    {
                        if (m_GameStatus.runnerdata[1] >= RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("110", 2);
                            m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                            m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                            m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                            m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                            m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                            m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                            m_GameStatus.outrunner |= 1;
                            m_GameStatus.tokutenrunnerflg = true;
                        }
                        else
                        {
                            runner = System.Convert.ToInt32("011", 2);
                            m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                            m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                            m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                            m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                            m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                            m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                            m_GameStatus.outrunner = 4;
                        }
                    }
                }
                // ランナー1,3塁
                else if (runner == 5)
                {
                    // With runners on first and third, on an infield grounder a fast third runner
                    // scores and first moves to second ("1010"). Otherwise he is out at home
                    // (outrunner 8), first moves to second and the batter reaches first ("011").
                    // On an outfield fly a fast third runner scores and first holds ("1001").
                    m_GameStatus.outrunner |= 1;
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER)     //kindtypeが0　ゴロの時の悪送球
                    {
                        if (m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA)
                        {
                            if (m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                            {
                                runner = System.Convert.ToInt32("1010", 2);
                                m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                                m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                                m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                                m_GameStatus.outrunner |= 1;

                                m_GameStatus.tokutenrunnerflg = true;
                            }
                            else
                            {
                                runner = System.Convert.ToInt32("011", 2);
                                m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                                m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                                m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                                m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                                m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                                m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                                m_GameStatus.outrunner = 8;
                            }
                        }
                    }
                    else if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.FLY)     //kindタイプが3　フライの時の悪送球
                    {
                        if (m_GameStatus.result.ball >= cGameLotData.eBATTEDBALL.RIGHTAREA && m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("1001", 2);
                            m_GameStatus.outrunner |= 1;

                            m_GameStatus.tokutenrunnerflg = true;
                        }
                    }
                }
                // ランナー2,3塁
                else if (runner == 6)
                {
                    // With runners on second and third, on an infield grounder a fast third runner
                    // scores and second moves to third ("1100"). Otherwise the runner from third
                    // is out at home, second moves up and the batter reaches first ("101"). On an
                    // outfield fly a fast third runner scores ("1010").
                    m_GameStatus.outrunner |= 1;
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER)     //kindtypeが0　ゴロの時の悪送球
                    {
                        //悪送球
                        if (m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA)
                        {
                            if (m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                            {
                                runner = System.Convert.ToInt32("1100", 2);
                                m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                                m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                                m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                                m_GameStatus.outrunner |= 1;

                                m_GameStatus.tokutenrunnerflg = true;
                            }
                            else
                            {
                                runner = System.Convert.ToInt32("101", 2);
                                m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                                m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                                m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                                m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                                m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                                m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                                m_GameStatus.outrunner = 8;
                            }
                        }
                    }
                    else if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.FLY)     //kindタイプが3　フライの時の悪送球
                    {
                        //悪送球
                        if (m_GameStatus.result.ball >= cGameLotData.eBATTEDBALL.RIGHTAREA)
                        {
                            if (m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                            {
                                runner = System.Convert.ToInt32("1010", 2);
                                m_GameStatus.tokutenrunnerflg = true;
                            }
                            m_GameStatus.outrunner |= 1;
                        }
                    }
                }
                // 満塁
                else if (runner == 7)
                {
                    // Bases loaded on an infield grounder always gives an out at home (outrunner
                    // 8). With a fast third runner the others shift, the batter takes first and
                    // the bitmask stays 7. Otherwise runners end on second and third ("0110"), the
                    // batter is also out and a second out is added here.
                    m_GameStatus.outrunner |= 1;
                    if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.GROUNDER)     //kindtypeが0　ゴロの時の悪送球
                    {
                        //悪送球
                        if (m_GameStatus.result.ball < cGameLotData.eBATTEDBALL.RIGHTAREA)
                        {
                            m_GameStatus.outrunner = 8;

                            if (m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                            {
                                m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                                m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                                m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                                m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                                m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                                m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                                m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                                m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                                m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                            }
                            else
                            {
                                m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                                m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                                m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                                m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                                m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                                m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                                runner = System.Convert.ToInt32("0110", 2);
                                m_GameStatus.outcount++;
                                if (m_GameStatus.outcount <= 3)
                                {
                                    SetResultData(NowDefence(), cBaseBallMain.eRecode.REC_PITCH, 1);
                                }
                                m_GameStatus.outrunner |= 1;
                            }
                        }
                    }
                    else if (m_GameStatus.result.kind == cGameLotData.eBATTEDKIND.FLY)     //kindタイプが3　フライの時の悪送球
                    {
                        //悪送球
                        if (m_GameStatus.result.ball >= cGameLotData.eBATTEDBALL.RIGHTAREA)
                        {
                            // On an outfield fly a fast third runner scores and the other two hold
                            // ("1011").
                            if (m_GameStatus.runnerdata[2] >= RUNNER_RUN_THRESHOLD)
                            {
                                runner = System.Convert.ToInt32("1011", 2);
                                m_GameStatus.tokutenrunnerflg = true;
                            }
                            m_GameStatus.outrunner |= 1;
                        }
                    }
                }
                // Runner states no branch matches, such as empty bases, keep the bitmask unchanged
                // on an out.
                break;
            // Single. The batter always ends on first (set after the branches), and every runner
            // moves at least one base. A runner on second takes two bases only when the hit is
            // outfield and he is at or above the threshold.
            case cGameLotData.eBATTINGRESULT.HIT1:
                // ランナー1塁
                if (runner == 1)
                {
                    // Example: a runner on first (1) becomes "011", on second, with the batter
                    // filling first below.
                    runner = System.Convert.ToInt32("011", 2);
                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                }
                // ランナー2塁
                else if (runner == 2)
                {
                    //悪送球
                    if (!outfield)
                    {
                        // When IsOutfield is false, the runner on second stops at third.
                        runner = System.Convert.ToInt32("101", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                    }
                    //通常ヒット
                    else
                    {
                        if (m_GameStatus.runnerdata[1] < RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("101", 2);
                            m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                            m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                            m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                        }
                        else
                        {
                            // A fast runner scores from second: "1001" is one run plus the batter
                            // on first.
                            runner = System.Convert.ToInt32("1001", 2);
                        }
                    }
                }
                // ランナー3塁
                else if (runner == 4)
                {
                    // A runner on third always scores on a single.
                    runner = System.Convert.ToInt32("1001", 2);
                }
                // ランナー1,2塁
                else if (runner == 3)
                {
                    //悪送球
                    if (!outfield)
                    {
                        runner = System.Convert.ToInt32("111", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                        m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                        m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                        m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                    }
                    //通常ヒット
                    else
                    {
                        if (m_GameStatus.runnerdata[1] < RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("111", 2);
                            m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                            m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                            m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                            m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                            m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                            m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                        }
                        else
                        {
                            // A fast runner on second scores and the runner from first takes
                            // second: "1011" is one run with first and second occupied.
                            runner = System.Convert.ToInt32("1011", 2);
                            m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                            m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                            m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                        }
                    }
                }
                //ランナー1,3塁
                else if (runner == 5)
                {
                    // With first and third, the third runner scores and the first runner takes
                    // second, wherever the ball went.
                    runner = System.Convert.ToInt32("1011", 2);
                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                }
                // ランナー2,3塁
                else if (runner == 6)
                {
                    if (!outfield)
                    {
                        runner = System.Convert.ToInt32("1101", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                    }
                    else
                    {
                        if (m_GameStatus.runnerdata[1] < RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("1101", 2);
                            m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                            m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                            m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                        }
                        else
                        {
                            // "11001" sets bits 3 and 4, so two runs, with only the batter on
                            // first.
                            runner = System.Convert.ToInt32("11001", 2);
                        }
                    }
                }
                // 満塁
                else if (runner == 7)
                {
                    if (!outfield)
                    {
                        // Bases loaded and not outfield: everyone moves up one and one run is
                        // forced in ("1111").
                        runner = System.Convert.ToInt32("1111", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                        m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                        m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                        m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                    }
                    else
                    {
                        if (m_GameStatus.runnerdata[1] < RUNNER_RUN_THRESHOLD)
                        {
                            runner = System.Convert.ToInt32("1111", 2);
                            m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                            m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                            m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                            m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                            m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                            m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                        }
                        else
                        {
                            // With a fast runner on second, "11011" scores two and leaves runners
                            // on first and second.
                            runner = System.Convert.ToInt32("11011", 2);
                            m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                            m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                            m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                        }
                    }
                }
                else
                {
                    // Covers empty bases: the batter alone on first.
                    runner = 1; //バグ防止
                }

                // Placed after the branches so every single puts the batter's value, the current
                // pitcher's id and the batter's order index in slot 0.
                m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;

                m_GameStatus.detail = cGameMain.eDetail.HIT1;
                return runner;

            // Double. Runners from second and third always score. A runner from first scores only
            // at or above the threshold and otherwise stops at third. The batter is placed on
            // second after the branches.
            case cGameLotData.eBATTINGRESULT.HIT2:
                // ランナー1塁
                if (runner == 1)
                {
                    if (m_GameStatus.runnerdata[0] < RUNNER_RUN_THRESHOLD)
                    {
                        // Slow runner from first: "110" means he is on third and the batter on
                        // second.
                        runner = System.Convert.ToInt32("110", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[0];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[0];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[0];
                    }
                    else
                    {
                        runner = System.Convert.ToInt32("1010", 2);
                    }
                }
                // ランナー2塁
                else if (runner == 2)
                {
                    runner = System.Convert.ToInt32("1010", 2);
                }
                // ランナー3塁
                else if (runner == 4)
                {
                    runner = System.Convert.ToInt32("1010", 2);
                }
                // ランナー1,2塁
                else if (runner == 3)
                {
                    if (m_GameStatus.runnerdata[0] < RUNNER_RUN_THRESHOLD)
                    {
                        // "1110": the runner from second scores, the runner from first takes
                        // third, and the batter is on second.
                        runner = System.Convert.ToInt32("1110", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[0];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[0];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[0];
                    }
                    else
                    {
                        // "11010": two runs and the batter on second.
                        runner = System.Convert.ToInt32("11010", 2);
                    }
                }
                // ランナー1,3塁
                else if (runner == 5)
                {
                    // First and third ends the same way as first and second: the third runner's
                    // run takes the place of the second runner's.
                    if (m_GameStatus.runnerdata[0] < RUNNER_RUN_THRESHOLD)
                    {
                        runner = System.Convert.ToInt32("1110", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[0];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[0];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[0];
                    }
                    else
                    {

                        runner = System.Convert.ToInt32("11010", 2);
                    }
                }
                // ランナー2,3塁
                else if (runner == 6)
                {
                    // Both runners score; only the batter remains, on second.
                    runner = System.Convert.ToInt32("11010", 2);
                }
                // 満塁
                else if (runner == 7)
                {
                    if (m_GameStatus.runnerdata[0] < RUNNER_RUN_THRESHOLD)
                    {
                        // "11110": two runs, the slow runner on third and the batter on second.
                        runner = System.Convert.ToInt32("11110", 2);
                        m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[0];
                        m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[0];
                        m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[0];
                    }
                    else
                    {
                        // "111010": three runs with only the batter on second.
                        runner = System.Convert.ToInt32("111010", 2);
                    }
                }
                else
                {
                    // Empty bases: the batter alone on second.
                    runner = 2; //バグ防止
                }

                m_GameStatus.runnerdata[1] = m_GameStatus.result.batterrun;
                m_GameStatus.runnerFotPitchID[1] = GetCharactorData(NowDefence(), 0).id;
                m_GameMain.pGameData.m_RunnerData[1] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;

                m_GameStatus.detail = cGameMain.eDetail.HIT2;
                return runner;

            case cGameLotData.eBATTINGRESULT.HIT3:
                // A triple shifts every runner three places into the run bits and puts the batter
                // on third. Example: runners on first and third (5) give 5 << 3 = 40, then | 4 =
                // 44. 44 >> 3 = 5 has two set bits, so two runs.
                runner <<= 3;
                runner |= 4;

                m_GameStatus.runnerdata[2] = m_GameStatus.result.batterrun;
                m_GameStatus.runnerFotPitchID[2] = GetCharactorData(NowDefence(), 0).id;
                m_GameMain.pGameData.m_RunnerData[2] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;

                m_GameStatus.detail = cGameMain.eDetail.HIT3;
                return runner;

            case cGameLotData.eBATTINGRESULT.HOMERUN:
                // A home run shifts every runner four places and sets bit 3 for the batter.
                // Example: bases loaded, 7 << 4 = 112, then | 8 = 120. 120 >> 3 = 15 gives four
                // runs, and clearing the run bits leaves 0.
                runner <<= 4;
                runner |= 8;

                m_GameStatus.detail = cGameMain.eDetail.HOMERUN;
                return runner;

            case cGameLotData.eBATTINGRESULT.BUNT:
                // Successful bunt with a runner on third: everyone advances one base, the third
                // runner scores and the batter is safe on first. Example: first and third (5)
                // gives 10 | 1 = 11, one run.
                if ((runner & 4) != 0)
                {
                    runner <<= 1;
                    runner |= 1;

                    m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                    m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                    m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                    m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                }
                else
                {
                    // Without a runner on third the bunt is a sacrifice: runners move up one, the
                    // batter is out and the out is counted here. Example: a runner on first (1)
                    // becomes 2.
                    runner <<= 1;

                    m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];

                    m_GameStatus.outrunner |= 1; //打者アウト
                    m_GameStatus.outcount++;

                    if (m_GameStatus.outcount <= 3)
                    {
                        SetResultData(NowDefence(), cBaseBallMain.eRecode.REC_PITCH, 1);
                    }
                }

                return runner;

            case cGameLotData.eBATTINGRESULT.BUNT_OUT:
                // Failed bunt: one out is always added here. The lead runner is put out (from
                // third at home, from second at third, or from first at second) and the batter
                // reaches first. With empty bases the batter himself is out (outrunner 1).
                ++m_GameStatus.outcount;
                if (m_GameStatus.outcount <= 3)
                {
                    SetResultData(NowDefence(), cBaseBallMain.eRecode.REC_PITCH, 1);
                }

                if ((runner & 4) != 0)
                {
                    runner <<= 1;
                    // Clearing bits 3–6 after the shift removes the runner who would have scored,
                    // since he is out at home. Example: a runner on third (4) becomes 8, then 0,
                    // then 1, with the batter on first.
                    runner &= ~0x78;
                    runner |= 1;
                    m_GameStatus.outrunner |= (int)cBaseBallMain.eRUNNER.HOME;

                    m_GameStatus.runnerdata[2] = m_GameStatus.runnerdata[1];
                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                    m_GameStatus.runnerFotPitchID[2] = m_GameStatus.runnerFotPitchID[1];
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                    m_GameMain.pGameData.m_RunnerData[2] = m_GameMain.pGameData.m_RunnerData[1];
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                    m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                }

                else if ((runner & (int)cBaseBallMain.eRUNNER.SECOND) != 0)
                {
                    // The runner on second is removed before the shift, so the remaining runners
                    // move up one. Example: first and second (3) becomes 1, then 2, then 3.
                    runner ^= (int)cBaseBallMain.eRUNNER.SECOND;
                    runner <<= 1;
                    runner |= 1;
                    m_GameStatus.outrunner |= (int)cBaseBallMain.eRUNNER.THIRD;

                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];
                    m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                }

                else if ((runner & (int)cBaseBallMain.eRUNNER.FIRST) != 0)
                {
                    // The bitmask is left unchanged: first stays occupied, now by the batter, and
                    // outrunner marks the out at second.
                    m_GameStatus.runnerdata[1] = m_GameStatus.runnerdata[0];
                    m_GameStatus.runnerFotPitchID[1] = m_GameStatus.runnerFotPitchID[0];
                    m_GameMain.pGameData.m_RunnerData[1] = m_GameMain.pGameData.m_RunnerData[0];


                    m_GameStatus.outrunner |= (int)cBaseBallMain.eRUNNER.SECOND;

                    m_GameStatus.runnerdata[0] = m_GameStatus.result.batterrun;
                    m_GameStatus.runnerFotPitchID[0] = GetCharactorData(NowDefence(), 0).id;
                    m_GameMain.pGameData.m_RunnerData[0] = m_GameStatus.ining % 2 != 0 ? m_GameStatus.botbatter : m_GameStatus.topbatter;
                }
                else
                {
                    m_GameStatus.outrunner |= (int)cBaseBallMain.eRUNNER.FIRST;
                }

                return runner;
        }
        // Results not handled above, such as strike, ball and foul, return the bitmask unchanged.
        return runner;
    }

    /*****************************
	 *  @brief  ホームインしたかどうかのチェック
	 *****************************/
    void CheckHomeIn( cGameLotData.HitLog _result)
    {
        // Reset first so that a call with no runs leaves the flag false.
        m_bHomeIn = false;
        // Bits 3 and above are the runners who crossed home on this play; BitCount turns them into
        // the run count.
        int homein = m_GameStatus.runner >> 3;

        int cnt = cGameLotData.BitCount(homein);
        if (cnt > 0)
        {
            // Home runs are never trimmed. Runs on other plays can be capped by the two rules
            // below.
            if( _result.result != cGameLotData.eBATTINGRESULT.HOMERUN)
            {
                // From ining 17, the bottom of the ninth, onward in bottom halves, runs beyond the
                // one that gives the bottom team a one-run lead are dropped. Example: tied 3–3
                // with three runs in, the lead goes 3, 2, 1, so one run counts.
                if ( m_GameStatus.ining >= 17 && m_GameStatus.ining % 2 == 1)
                {
                    if( m_GameStatus.scoreall[0] < m_GameStatus.scoreall[1] + cnt)
                    {
                        int sa = m_GameStatus.scoreall[1] + cnt - m_GameStatus.scoreall[0];
                        if( sa >= 2)
                        {
                            do
                            {
                                cnt--;
                                sa = m_GameStatus.scoreall[1] + cnt - m_GameStatus.scoreall[0];
                            }while( sa >= 2);
                        }
                    }
                }
                else if (m_GameMain.m_bCalled && m_GameStatus.ining >= 9 && m_GameStatus.ining % 2 == 1)
                {
                    // When cGameMain.m_bCalled is set, from ining 9 in bottom halves the lead is
                    // limited to 10 before ining 13 and 7 afterwards. Example: 0–8 with four runs
                    // and limit 10 gives a lead of 12, which drops to 11, 10 and 9, so one run
                    // counts.
                    int sa = m_GameStatus.scoreall[1] + cnt - m_GameStatus.scoreall[0];

                    int limit = m_GameStatus.ining < 13 ? 10 : 7;

                    if ( sa > limit)
                    {
                        do
                        {
                            cnt--;
                            sa = m_GameStatus.scoreall[1] + cnt - m_GameStatus.scoreall[0];
                        } while (sa >= limit && cnt > 0);
                    }
                }
            }

            // score holds 15 half-inning slots per team at index (ining % 2) * 15 + ining / 2.
            // Example: ining 17 gives 15 + 8 = 23, the bottom team's ninth inning.
            m_GameStatus.score[(m_GameStatus.ining % 2) * 15 + m_GameStatus.ining / 2] += cnt;

            m_GameStatus.scoreall[m_GameStatus.ining % 2] += cnt;

            // Earned runs are charged to the pitcher id stored with each scoring runner in
            // runnerFotPitchID and looked up on the fielding team. Which slot is read depends on
            // how the play shifted the arrays.
            int def = NowDefence();
            switch (_result.result)
            {
            case cGameLotData.eBATTINGRESULT.BALL:
                if (m_GameStatus.detail == cGameMain.eDetail.FOURBOLL)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, cnt, m_GameStatus.runnerFotPitchID[2]);
                }
                break;
            case cGameLotData.eBATTINGRESULT.HIT1:
            case cGameLotData.eBATTINGRESULT.BUNT:
                // On a single or a bunt, all cnt runs go to the id in slot 2 when bit 3 is set.
                if ((homein & 1) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, cnt, m_GameStatus.runnerFotPitchID[2]);
                }
                break;
            case cGameLotData.eBATTINGRESULT.HIT2:
                if ((homein & 2) != 0)
                {
                    // Doubles and triples charge one run per set bit, with the highest bit read
                    // from the highest slot.
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[2]);
                }
                if ((homein & 1) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[1]);
                }
                break;
            case cGameLotData.eBATTINGRESULT.HIT3:
                if ((homein & 4) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[2]);
                }
                if ((homein & 2) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[1]);
                }
                if ((homein & 1) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[0]);
                }
                break;
            case cGameLotData.eBATTINGRESULT.HOMERUN:
                if ((homein & 8) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[2]);
                }
                if ((homein & 4) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[1]);
                }
                if ((homein & 2) != 0)
                {
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, m_GameStatus.runnerFotPitchID[0]);
                }
                if ((homein & 1) != 0)
                {
                    // The batter's own run on a home run is charged to the current pitcher.
                    SetResultData(def, cBaseBallMain.eRecode.REC_EARNEDRUN, 1, GetCharactorData(def, 0).id);
                }
                break;
            default:
                // Other results, such as outs, score their runs without an earned-run record.
                UnityEngine.Debug.Log("CheckHomeIn :: result = " + m_GameStatus.result.result);
                break;
            }

            // m_bHomeIn is read by SetHitPitcherStamina after the play, so it must be set here
            // before GameMain charges stamina. It is reset at every pitch and every CheckHomeIn call.
            m_bHomeIn = true;
            // The gauge gain and the point written back both use the count after any trimming
            // above.
            AddKiaiGaugePoint(cnt);
            _result.point = cnt;
            Debug.Log("CheckHomeIn :: point = " + _result.point);
        }
        // Run bits 3–6 are cleared even when no run scored, leaving only bases 1–3. The mask
        // covers every run bit ResultRunner sets; a grand slam reaches bit 6.
        m_GameStatus.runner &= ~0x78;//ホームインしたランナーのフラグを消す
    }

    #region callFuncCPU

    public cGameLotData.eBATTINGCOMMAND SetectBatterCommandCPU()
    {
        // Weighted draw; the thresholds come from the CPU constants above.
        int rand = cSystem.GetRandom(0, cGameLotData.DENOMINATOR);
        int point = CPU_BATTER_FULLSWING;

        // The DUEL special check uses its own random number, independent of rand.
        if (  cGlobalData.nowplayGameType == (int)cGlobalData.ePLAY_GAMETYPE.DUEL && CPU_SPECIALSKILL > cSystem.GetRandom(0, cGameLotData.DENOMINATOR) )      //デュエル時のCPUの打者スキル発動
        {
            return cGameLotData.eBATTINGCOMMAND.SPECIAL;
        }
        else if (point > rand )
        {
            return cGameLotData.eBATTINGCOMMAND.FULL;
        }

        // Thresholds are cumulative, so MEET covers draws from 5000 up to below 8000.
        point += CPU_BATTER_MEETSWING;
        if (point > rand)
        {
            return cGameLotData.eBATTINGCOMMAND.MEET;
        }

        // Draws from 8000 upward return WAIT.
        return cGameLotData.eBATTINGCOMMAND.WAIT;
    }

    public cGameLotData.ePITCHERCOMMAND SetectPicherCommandCPU()
    {
        // Same scheme as the batter: fastball below 6000, breaking ball below 9000, otherwise a
        // ball.
        int rand = cSystem.GetRandom(0, cGameLotData.DENOMINATOR);
        int point = CPU_BATTER_FASTBALL;

        if (cGlobalData.nowplayGameType == (int)cGlobalData.ePLAY_GAMETYPE.DUEL && CPU_SPECIALSKILL > cSystem.GetRandom(0, cGameLotData.DENOMINATOR) )      //デュエル時のCPUの投手スキル発動
        {
            return cGameLotData.ePITCHERCOMMAND.SPECIAL;
        }
        else if (point > rand)
        {
            return cGameLotData.ePITCHERCOMMAND.FAST;
        }

        point += CPU_BATTER_BRAKINGBALL;
        if (point > rand)
        {
            return cGameLotData.ePITCHERCOMMAND.BREAKING;
        }

        // ボール球
        return cGameLotData.ePITCHERCOMMAND.BALL;
    }

    #endregion callFuncCPU

    // ピッチャーのフラグのセット
    public void SetPitcherChengeFlag(bool _flag)
	{
		// Lets the caller set or clear the flag that NextBatter raises.
		m_bChangeAfter   = _flag;
	}

	public void SetBatterChengeFlag( bool _flag)
	{
		// Only writer of m_bChangeBatter.
		m_bChangeBatter	 = _flag;
	}

    public bool GetSpcialUse()
    {
        // Checks the gauge against the current cost through cGlobalData.SpecialCheck. Call this
        // before SpcialUse, which spends the same cost.
        if( cGlobalData.SpecialCheck(SpcialUsePoint()))
        {
            return true;
        }
        return false;
    }

    public void SpcialUse()
    {
        // The cost is computed again here, so it matches what GetSpcialUse checked only if the
        // batter, pitcher and SkillPlay have not changed in between.
        cGlobalData.KiaiUse(SpcialUsePoint());
    }
    
    public int SpcialUsePoint()
    {
        // Computes the gauge cost of the finisher always from the player's team 0: its current
        // batter while the player bats, its pitcher while the player fields.
        cServerConnectManager.cMasterFinisherInfo finisherData = null;
        int charaid = 0;
        int skillid = 0;
        int lvfinisher = 0;


        if (m_GameStatus.ining % 2 == cGlobalData.playerteam)
        {
            // プレイヤーの攻撃
            cCharactorData.Parameta chara = cGlobalData.gameTeamData[0].GetOrderMemberToBatter(m_GameStatus.ining % 2 == 0 ? m_GameStatus.topbatter : m_GameStatus.botbatter);
            finisherData = cSystem.DatabaseMgr.GetFinisher(chara.finisher);
            // While batting, only finishers of type 2 count; other types fall back to the base
            // cost.
            if (finisherData != null && finisherData.type != 2)
            {
                finisherData = null;
            }
            charaid = chara.id;
            skillid = chara.skill;
            lvfinisher = chara.lvfinisher;
        }
        else
        {
            // プレイヤーの守備( CPUの攻撃 )
            cCharactorData.Parameta chara = cGlobalData.gameTeamData[0].SearchPicher();
            finisherData = cSystem.DatabaseMgr.GetFinisher(chara.finisher);
            // While fielding, only finishers of type 1 count.
            if (finisherData != null && finisherData.type != 1)
            {
                finisherData = null;
            }
            charaid = chara.id;
            skillid = chara.skill;
            lvfinisher = chara.lvfinisher;
        }

        // The base cost is 20 unless the scene define FINISHER_BASE_POINT parses as an integer.
        float usePoint = 20f;
        int tempuse;
        string strpoint = cSystem.SceneDefine.GetValue("FINISHER_BASE_POINT");
        if (int.TryParse(strpoint, out tempuse))
        {
            usePoint = tempuse;
        }
        if (finisherData != null)
        {
            // A matching finisher's own cost replaces the base and is cut by 0.5% per finisher
            // level. Example: use 40 at level 10 gives 40 × 0.95 = 38.
            usePoint = finisherData.use;

            usePoint *= (1f - (lvfinisher * 0.5f) * 0.01f);
        }

        // If SkillPlay marks this character's skill active, its upuse percentage reduces the cost
        // further. Example: 38 × (1 − 0.20) = 30.4, floored to 30.
        if (SkillPlay.ContainsKey(charaid) && SkillPlay[charaid])
        {
            cServerConnectManager.cMasterSkillInfo skillParamData = cSystem.DatabaseMgr.GetSkill(skillid);
            if (skillParamData != null && skillParamData.upuse != 0)
            {
                usePoint *= (1f - (float)skillParamData.upuse * 0.01f);
            }
        }
        
        // Large discounts can push the cost below zero, so it is clamped to 0.
        if( usePoint<0 )
        {
            usePoint = 0;
        }
        
        return Mathf.FloorToInt(usePoint);
    }

    /// <summary>
    /// Record update by team index. Batting records use the character at the top-order pointer, the
    /// pitch record the team's current pitcher, and earned runs the character found by id.
    /// </summary>
    public void SetResultData(int team, eRecode _recode, int value, int id = -1)
    {
        cCharactorData.Parameta chara = null;
        switch (_recode)
        {
            case eRecode.REC_BATS:
                chara = GetCharactorData(team, 1, m_GameStatus.topbatter);
                chara.SetNowBatsCount(value);
                break;
            case eRecode.REC_PITCH:
                chara = GetCharactorData(team, 0, 0);
                chara.SetNowPitchCount(value);
                break;
            case eRecode.REC_HIT:
                chara = GetCharactorData(team, 1, m_GameStatus.topbatter);
                chara.SetNowHitCount(value);
                break;
            case eRecode.REC_EARNEDRUN:
                // When GetCheckID finds no character for the id, nothing is recorded.
                chara = cGlobalData.gameTeamData[team].GetCheckID(id);
                if (chara != null)
                {
                    chara.SetNowEarnedrunCount(value);
                }
                break;
            case eRecode.REC_HOMERUN:
                chara = GetCharactorData(team, 1, m_GameStatus.topbatter);
                chara.SetNowHomerunCount(value);
                break;
        }
    }

    /// <summary>
    /// Overload for a known character. REC_EARNEDRUN has no case here and is ignored.
    /// </summary>
    public void SetResultData(cCharactorData.Parameta chara, eRecode _recode, int value)
    {
        switch (_recode)
        {
            case eRecode.REC_BATS:
                chara.SetNowBatsCount(value);
                break;
            case eRecode.REC_PITCH:
                chara.SetNowPitchCount(value);
                break;
            case eRecode.REC_HIT:
                chara.SetNowHitCount(value);
                break;
            case eRecode.REC_HOMERUN:
                chara.SetNowHomerunCount(value);
                break;
        }
    }

    // 攻撃側のチーム 0player 1cpu
    public int NowOffence()
    {
        // Returns 0 when the player's team bats and 1 otherwise, and logs on every call.
        if (m_GameStatus.ining % 2 == cGlobalData.playerteam)
        {
            Debug.Log("プレイヤーチームが攻撃側");
            return 0;
        }
        Debug.Log("相手チームが攻撃側");
        return 1;
    }

    // 守備側のチーム 0player 1cpu
    public int NowDefence()
    {
        // Mirror of NowOffence: 1 while the player's team bats and 0 while it fields. Callers use
        // it as the gameTeamData index of the fielding side.
        if (m_GameStatus.ining % 2 == cGlobalData.playerteam)
        {
            Debug.Log("相手チームが守備側");
            return 1;
        }
        Debug.Log("プレイヤーチームが守備側");
        return 0;
    }

    public void SetBeforePitcherID(int _id)
    {
        // The stored id is handed to LotResult on each later pitch.
        m_BeforePitcherID = _id;
    }

    /// <summary>
    /// Base bits used by Count.runner and Count.outrunner; HOME marks the plate and is also the
    /// lowest run bit in the runner mask.
    /// </summary>
    public enum eRUNNER
    {
        FIRST = 1,
        SECOND = 2,
        THIRD = 4,
        HOME = 8
    };

    /// <summary>
    /// Full game state shared by this class and its callers. Clone uses MemberwiseClone, a shallow
    /// copy, so array members such as runnerdata and score are the same arrays in the clone and the
    /// original.
    /// </summary>
    public class Count : System.ICloneable
    {
        public Count()
        {
            strike = 0;
            ball = 0;
            outcount = 0;
            ining = 0;
            changflg = false;
            runner = 0;
            // The three runner arrays are indexed by base: 0 for first, 1 for second and 2 for
            // third.
            runnerdata = new int[3];
            runnerFotPitchID = new int[3];
            outrunner = 0;
            tokutenrunnerflg = false;
            result = new cGameLotData.HitLog();
            hitcount = new int[2];
            // 30 slots: 15 half-inning scores per team, indexed as in CheckHomeIn.
            score = new int[30];
            scoreall = new int[2];
            balldata = cGameMain.eBallData.NONE;
            detail = cGameMain.eDetail.NONE;
            
        }

        public int strike { get; set; }        
        public int ball { get; set; }
        public int outcount { get; set; }
        /// <summary>
        /// Half-innings counted from 0: even is the top and odd the bottom, and ining / 2 is the
        /// zero-based inning.
        /// </summary>
        public int ining { get; set; }
        public bool changflg { get; set; }
        /// <summary>
        /// topbatter and botbatter are not set in the constructor and start at the int default of
        /// 0.
        /// </summary>
        public int topbatter { get; set; }
        public int botbatter { get; set; }
        /// <summary>
        /// Bitmask of eRUNNER bases. Once CheckHomeIn has run, only bits 0–2 remain.
        /// </summary>
        public int runner { get; set; }
        public int[] runnerdata { get; set; }
        public int[] runnerFotPitchID { get; set; }
        /// <summary>
        /// eRUNNER bits for the bases where outs were made on the last play.
        /// </summary>
        public int outrunner { get; set; }
        public bool tokutenrunnerflg { get; set; }
        public int[] score { get; set; }
        public int[] scoreall { get; set; }
        public int[] hitcount { get; set; }
        public cGameLotData.HitLog result { get; set; }
        public cGameMain.eBallData balldata { get; set; }
        public cGameMain.eDetail detail { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    // 試合結果
    public class GameResult
    {
        /// <summary>
        /// Each array holds one entry per team; playerbat starts at 0.
        /// </summary>
        public GameResult()
        {
            teamname = new string[2];
            prefectures = new int[2];
            scoreall = new int[2];
            playerbat = 0;
        }

        public string[] teamname { get; set; }
        public int[] prefectures { get; set; }
        public int[] scoreall { get; set; }
        public int playerbat { get; set; }
    }

    /// <summary>
    /// Record kinds dispatched by both SetResultData overloads; only the team-index overload
    /// handles REC_EARNEDRUN.
    /// </summary>
    public enum eRecode
    {
        REC_BATS,
        REC_PITCH,
        REC_HIT,
        REC_EARNEDRUN,
        REC_HOMERUN
    };

}
