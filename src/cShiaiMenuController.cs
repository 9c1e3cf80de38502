/*
 * Runs the pre-match menu in the lobby: it requests an opponent from the server, stores the
 * opponent's team, order and uniform in cGlobalData, plays pre-match scenario scripts, then loads
 * the Main scene. GameStartConnectStart sends the request, optionally after a LobiConfirmPopup;
 * Notify routes the ClubGameStart reply to ConnectSuccess, which fills the opponent data and asks
 * the lobby to transition. OnOpponentDecision then starts a scenario and sets startFlg, after
 * which Update polls the script player, chains any follow-up event and finishes through
 * OnShiaiMenuEventEnd.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;
using Library.Common;

public class cShiaiMenuController : cActor
{
    /// <summary>
    /// Fetches the lobby scene from the scene controller only while the cached reference is null.
    /// </summary>
    private cSceneLobby pSceneLobby { get { if (m_SceneLobby == null) { m_SceneLobby = cSystem.SceneCtrl.GetScene<cSceneLobby>(); } return m_SceneLobby; } }
    [SerializeField]
    private cSceneLobby m_SceneLobby;
    [SerializeField]
    GameObject GotoOrderButton;

    [SerializeField]
    private GameObject menuTitleObj;
    private cMenuTitle menuTitle;
   

    private cAdvScriptPlayer scriptPlayer;
    
    /// <summary>
    /// startFlg 1 lets Update poll the script player; endFlg 1 stops polling until
    /// OnOpponentDecision resets it. Awake sets both to 0.
    /// </summary>
    private int startFlg;
    private int endFlg;

    /// <summary> 大会 </summary>
    private readonly int SCHEDULE_TUKISHU = 0;
    private readonly int SCHEDULE_TREORGAME = 1;
    private readonly int SCHEDULE_EVENT = 2;


    void Awake()
    {
        //---演出用スクリプト取得
        if (scriptPlayer == null)
        {
            scriptPlayer = this.transform.GetComponent<cAdvScriptPlayer>();
        }

        endFlg = 0;
        startFlg = 0;
    }

    void Update()
    {
        // Nothing is polled until OnOpponentDecision sets startFlg.
        if (startFlg == 0)
            return;

        // Exceptions thrown while polling are logged through AddDebugStr and swallowed, so Update
        // keeps running on later frames.
        try {
            //---演出用スクリプト終了検知
            if (endFlg == 0)
            {
                if (scriptPlayer != null)
                {
                    // When the running scenario ends, GetEventNameShiaimaeAnemori supplies the
                    // next event; an empty name ends the sequence and leaves for Main, otherwise
                    // that event starts and eventName is cleared, so each finished script is
                    // checked again on a later frame.
                    if (scriptPlayer.IsScriptEnd())
                    {
                        //イベント名の取得
                        cGlobalData.eventName = cGlobalData.GetEventNameShiaimaeAnemori();
                        if (cGlobalData.eventName == string.Empty)
                        {
                            OnShiaiMenuEventEnd();
                        }
                        else
                        {
                            scriptPlayer.OnSetEventFileName(cGlobalData.eventName, 0);
                            scriptPlayer.OnScriptStart(false, true);
                            cGlobalData.eventName = string.Empty;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            cGlobalData.AddDebugStr("cShiaiMenuController:" + e.Message );
        }
    }

    // メイン画面へ遷移ボタン
    public void OnGotoMainScene()
    {
        if (scriptPlayer != null)
        {
            // While the script player's debug display is up, the transition is refused.
            if (scriptPlayer.IsDebugDisp())
            {
                return;
            }
        }

        if (cSystem.SceneCtrl != null)
        {
            // A playBgmId other than -1 is stopped, and the id and name are reset to their empty
            // values before the scene change.
            if (cSceneLobby.playBgmId != -1)
            {
                cSystem.AudioMgr.Stop(cSceneLobby.playBgmId);
                cSceneLobby.playBgmId = -1;
                cSceneLobby.playBgmName = "";
            }
            // The backlog is saved first; then actionKp is deducted through UseKp, and
            // nowplayGameType and kousienShiaiChuFlg are set before Main is loaded.
            OnAddBackLog();

            cGlobalData.AddDebugStr("cGlobalData.usedShiaiKp:" + cGlobalData.actionKp );
            cSystem.PrefMgr.UserData.UseKp(cGlobalData.actionKp);

            cGlobalData.nowplayGameType = 0;
            cGlobalData.kousienShiaiChuFlg = true;
            cSystem.SceneCtrl.LoadScene("Main", true);
        }
    }

    // 試合相手決定の報告
    public void OnOpponentDecision()
    {
        endFlg = 0;
        if (scriptPlayer != null)
        {
            // In the TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH step the fixed event tutorial_2 plays and
            // eventName keeps that value; otherwise the header switches to its main UI only, the
            // event from GetEventNameShiaimae plays and eventName is cleared.
            if(cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH)
            {   // チュートリアルで強制対戦の場合
                cGlobalData.eventName = "tutorial_2";
                scriptPlayer.OnSetEventFileName(cGlobalData.eventName, 0);
                scriptPlayer.OnScriptStart(false, true);
            }
            else
            {
                pSceneLobby.pHeaderUi.OnDispUIMainOnly();
                cGlobalData.eventName = cGlobalData.GetEventNameShiaimae();
                scriptPlayer.OnSetEventFileName(cGlobalData.eventName, 0);
                scriptPlayer.OnScriptStart(false, true);
                cGlobalData.eventName = string.Empty;
            }
        }

        // Hides the order button and starts Update's polling whether or not a script was started.
        GotoOrderButton.SetActive(false);
        startFlg = 1;
    }

    // 演出用バックログに追加
    public void OnAddBackLog()
    {
        if (scriptPlayer != null)
        {
            scriptPlayer.OnAddBackLogElement();
        }
    }

    // 演出用シナリオ終了報告
    public void OnShiaiMenuEventEnd()
    {
        cGlobalData.AddDebugStr("cTrainingEvent OnTrainingEventEnd");

        // 演出が終わったらメイン画面へ自動遷移
        OnGotoMainScene();

        // These flags are set after OnGotoMainScene returns, so polling stops even when that call
        // returned early on the debug display.
        endFlg=1;
        startFlg = 0;
    }

    //接続成功
    public void ConnectSuccess(object resData)
    {
        // Only a cReceiveClubGameStart whose common.status is exactly "OK" counts as success; a
        // null, wrong-typed or non-OK reply goes to ConnectFailed and no transition happens.
        bool isSuccess = false;
        // データ受け取り
        var data = resData as cServerConnectManager.cReceiveClubGameStart;
        
        //返ってきたステータスで処理わける
        if (data != null)
        {
            if (data.common.status == "OK")
            {
                isSuccess = true;
                // user データ
                OpponentTeamDataSet(data);
                if (pSceneLobby != null)
                {
                    pSceneLobby.OnTransition("TRANSITION");
                }
            }
        }
        //ダメだったら
        if (!isSuccess)
        {
            ConnectFailed();
        }
    }
    //接続失敗
    public void ConnectFailed()
    {
    }

    // 通信で持ってきた相手のデータセット
    public void OpponentTeamDataSet(cServerConnectManager.cReceiveClubGameStart gameData)
    {
        // Opponent data always goes into teamdata[1]; the slot is created when empty and its
        // member list is cleared, so earlier opponents' members do not remain.
        if (cGlobalData.teamdata[1] == null)
        {
            cGlobalData.teamdata[1] = new cTeamData();
        }

        //相手情報書き込んで
        cTeamData opponentTeam = cGlobalData.teamdata[1];

        if (gameData.results != null)
        {
            opponentTeam.teamname = cGlobalData.opponentname = gameData.results.opponentname;
            opponentTeam.areaId = cGlobalData.opponentprefectures = gameData.results.opponentprefectures;
            cGlobalData.opponentrank = gameData.results.opponentrank;

            opponentTeam.teammember.Clear();
            for (int i = 0; i < gameData.results.teammember.Length; i++)
            {
                // Each server member becomes a Parameta through SetJsonParameta and is appended in
                // reply order.
                cCharactorData.Parameta opponentCha = new cCharactorData.Parameta(gameData.results.teammember[i].SetJsonParameta());
                if (opponentCha != null)
                {
                    opponentTeam.teammember.Add(opponentCha);
                }
            }

            //----------オーダー決めとく
            for (int i = 0; i < opponentTeam.order.Length; i++)
            {
                // Slots past the end of the received order are zeroed; for example, with 9 slots
                // and 7 received entries, slots 7 and 8 get charactorid 0, battingorder 0,
                // mainposition 0 and changeflg false.
                if (i < gameData.results.order.Length)
                {
                    opponentTeam.order[i].SetOrderFormDataJson(gameData.results.order[i]);
                }
                //ここ無いと回線切り替えでデータ渡ってこない事がある
                else
                {
                    opponentTeam.order[i].charactorid = 0;
                    opponentTeam.order[i].battingorder = 0;
                    opponentTeam.order[i].mainposition = 0;
                    opponentTeam.order[i].changeflg = false;
                }
            }
            // GetOrderRelySet rebuilds the order array, and the numbering loop below works on that
            // result.
            opponentTeam.order = opponentTeam.GetOrderRelySet();

            //守備位置を加算かつ対応に変更
			for( var i = 0; i < opponentTeam.order.Length; i ++ )
			{
				// Members not found by charactorid are skipped. Entries with battingorder up to 8
				// take mainposition as their number; higher ones take battingorder + 1, so
				// battingorder 9 gives number 10.
				cCharactorData.Parameta cha = opponentTeam.GetCheckID( opponentTeam.order[i].charactorid );
				if ( cha == null )
				{
					continue;
				}
				if ( opponentTeam.order[i].battingorder <= 8 )
				{
					cha.SetNumber(opponentTeam.order[i].mainposition);
				}
				else
				{
					cha.SetNumber(opponentTeam.order[i].battingorder + 1);
				}
				Debug.Log("対戦相手[" + opponentTeam.order[i].battingorder + "] : number = " + cha.number);
			}
			
			cGlobalData.playerteam = gameData.results.playerteam;
			cGlobalData.cpuLv = gameData.results.cpulevel;
			var status = gameData.results.editstatus;
			if (cGlobalData.opponentUniform == null)
			{
				cGlobalData.opponentUniform = new cUniformEdit.EditStatus();
			}
			// Exactly 12 color entries are read from editstatus.colordata; a null entry becomes
			// the colour parsed from "000000", and null logos become empty strings.
			for ( int i = 0; i < 12; i++ )
			{
				if (status.colordata[i] != null)
				{
					cGlobalData.opponentUniform.colorData[i] = telvarenUtility.StringToRGB(status.colordata[i]);
				}
				else
				{
					cGlobalData.opponentUniform.colorData[i] = telvarenUtility.StringToRGB("000000");
				}
			}
			if(status.headlogo != null)
			{
				cGlobalData.opponentUniform.headLogo = status.headlogo;
			}
			else {
				cGlobalData.opponentUniform.headLogo = string.Empty;
			}
			if(status.chestlogo != null)
			{
				cGlobalData.opponentUniform.chestLogo = status.chestlogo;
			}
			else {
				cGlobalData.opponentUniform.chestLogo = string.Empty;
			}
			cGlobalData.opponentUniform.uniformLineType = status.uniformlinetype;
			cGlobalData.opponentUniform.pantsLineType = status.pantslinetype;
        }
    }

    public void GameStartConnectStart()
    {
        // 試合直前のLobi録画確認ポップアップ
        if ( cSystem.PrefMgr.SaveData.IsUseLobiRecord && cSystem.LobiMgr.Record.CanRecording )
        {
            // When recording is enabled and possible, the request waits for the popup: the prefab
            // loads asynchronously, and if it contains a cPopup a copy is placed in the popup
            // area, with the request sent from its Right button's close callback.
            GameObject loader = new GameObject( "LobiConfirmPopup" );
            var binder = cModelAutoBind.Create( loader, "prefab/lobi_confirm_popup", "LobiConfirmPopup" );
            binder.OnLoadFinished = () => {
                cPopup popup = binder.GetComponentInChildren< cPopup >();
                if ( popup )
                {
                    popup = Instantiate( popup );
                    Library.Common.telvarenUtility.ReattachGraphicShader( popup, true, true );
                    cSystem.SceneCtrl.Scene.AttachObjectToPopupArea( popup );
                    popup.SetEventClickedClose( cPopup.eButtonType.Right, () => {
                        // 送る
                        cSystem.ServerMgr.Connect_ClubGameStart( this );
                    } );
                    popup.Open();
                }
            };
        }
        else
        {
            // 対戦相手を決める
            cSystem.ServerMgr.Connect_ClubGameStart( this );
        }
    }

    /// <summary>
    /// 通知受け取るための関数
    /// </summary>
    /// <returns></returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // ClubGameStart completions pass Argument[1] to ConnectSuccess; ClubGameStart errors match
        // a case here but take no action in it.
        if (subject && subject.SubjectData != null)
        {
            //送られた奴すべてに対応するように
            //通信関係の処理
            if (subject is cServerConnectManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    telvarenDefine.eSendType type = subject.SubjectData[i].Command;
                    switch (type)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:
                            {
                                var connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                                object sData = subject.SubjectData[i].Argument[1];
                                switch (connectType)
                                {
                                    case cServerConnectManager.eConnectType.ClubGameStart:
                                        ConnectSuccess(sData);
                                        break;
                                }
                            }
                            break;
                        case telvarenDefine.eSendType.ConnectError:
                            {
                                var connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                                switch (connectType)
                                {
                                    case cServerConnectManager.eConnectType.ClubGameStart:
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            // AssetBundle読み込み管理
            else if ( subject is cAssetBundleManager )
            {
                // A loaded object whose components include cLobiConfirmPopup is handled as in
                // GameStartConnectStart: its cPopup is instantiated, shaders reattached, placed in
                // the popup area, and closing with the Right button sends ClubGameStart.
                for ( int i = 0; i < subject.SubjectData.Count(); i++ )
                {
                    var data = subject.SubjectData[ i ];
                    var type = data.Command;
                    switch ( type )
                    {
                        case telvarenDefine.eSendType.GetAssetBundle:
                            if ( data.Argument[ 0 ] is GameObject )
                            {
                                GameObject obj = data.Argument[ 0 ] as GameObject;
                                if ( obj )
                                {
                                    // Lobiコンファーム画面の読み込みが完了したら
                                    Component[] components = obj.GetComponents<Component>();
                                    if ( Library.Common.telvarenUtility.HasComponent( components, typeof( cLobiConfirmPopup ) ) )
                                    {
                                        var popup = obj.GetComponent<cPopup>();
                                        if ( popup )
                                        {
                                            popup = UnityEngine.Object.Instantiate( popup );
                                            Library.Common.telvarenUtility.ReattachGraphicShader( popup, true, true );
                                            cSystem.SceneCtrl.Scene.AttachObjectToPopupArea( popup );
                                            // 閉じた時のコールバックを設定
                                            popup.SetEventClickedClose( cPopup.eButtonType.Right, () => {
                                                // 送る
                                                cSystem.ServerMgr.Connect_ClubGameStart( this );
                                            } ); 
                                            popup.Open();
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        // 通信失敗
        if ( !telvarenUtility.CheckNotifyConnectError( subject ) )
        {
            // Returns false without calling the base Notify when CheckNotifyConnectError returns
            // false.
            return false;
        }

        return base.Notify(subject);
    }
}
