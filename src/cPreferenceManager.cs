/*
 * Holds the game's persistent state in one singleton component: general save data, the player's
 * in-memory user values, pending purchase receipts, asset bundle checksums and per-file sound
 * versions. Each container except the user and game data has its own binary file in the persistent
 * directory. Whole-save loading, saving and receipt settlement are not run directly; they are
 * queued as coroutines in m_ReserveEvent, and Action_Scheduler, started in Start, runs them one at
 * a time through the thread manager. Receipt settlement walks the stored receipts one by one and
 * waits on m_OrderID, which Notify clears when the purchase or server manager reports an outcome.
 * Awake must run before any accessor is used, because it creates every container.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CielaSpike;
using Library;
using Library.Common;
using Library.DesignPattern;
using HutongGames.PlayMaker;

// 永続的に保存しておきたいデータを一元管理するクラス
// ex. ユーザーデータ、レシートデータ、保存データ
[AddComponentMenu("Scripts/Manager/PreferenceManager")]
public sealed class cPreferenceManager : cSingleton<cPreferenceManager>
{

#region クラス

    /********************
     * データクラス定義 *
     ********************/
#region クラス

    // 保存データ
    public sealed class cSaveDataInfo
    {
        public int AgeType;

        public cSaveDataInfo()
        {
        }

        /// <summary>
        /// Written from the SAVE_DATA_VERSION define by Initialize and again by every Action_Save,
        /// then compared with that define in Action_Load.
        /// </summary>
        public int Version { get; set; }                    // バージョン

        /// <summary>
        /// Initialize stores the Init bit of eFlag here; Action_Load only checks the hash for data
        /// carrying that bit and re-saves data without it.
        /// </summary>
        public uint ManageFlag { get; set; }                // 管理フラグ

        /// <summary>
        /// Replaced with a random int on every save, just before the hash is computed, so the
        /// hashed object differs between saves.
        /// </summary>
        public int ManageValue { get; set; }                // 管理フラグ用の値

        /// <summary>
        /// Computed by GetHash in Action_Save and recomputed in Action_Load; a mismatch makes the
        /// loader discard the data and rebuild defaults.
        /// </summary>
        public string Hash { get; set; }                    // ハッシュ値

        /// <summary>
        /// Initialize limits this to Japanese or English.
        /// </summary>
        public SystemLanguage Language { get; set; }        // 言語設定

        /// <summary>
        /// The five volume values come from the DEFAULT_*_VOLUME defines in Initialize, and only
        /// when the define parses as a float.
        /// </summary>
        public float VolumeBGM { get; set; }                // BGMボリューム

        public float VolumeSE { get; set; }                 // SEボリューム

        public float VolumeVoice { get; set; }              // ボイスボリューム

        public float VolumeJingle { get; set; }             // ジングルボリューム

        public float VolumeJingleSP { get; set; }           // ジングルサウンドプールボリューム

        public UInt64 UserNumber { get; set; }              // 会員番号

        public int UserID { get; set; }                     // ユーザーID

        public string DeviceID { get; set; }                // DeviceID

        public cServerConnectManager.cReceiveMasterVersion Master { get; set; }                 // マスターデータのバージョン

        public telvarenDefine.eTutorialType TutorialStep { get; set; }           // チュートリアルの進行フラグ

        public bool IsFinishedInit { get; set; }                            // 各種初期化処理が完了したか

        public uint PlayingQuestID{ get; set; }                            // 現在プレイ中のクエスト

        public bool QuestClear{ get; set; }                                 // クエストをクリアしたか
        
        public bool IsTeamCreate { get; set; }                              // クエストの編成をしたか
        
        public bool IsUseLobiRecord { get; set; }                           // 録画コメントの機能を使うか
        
        public string LobiUserName { get; set; }                            // ロビーの名前
        
        /// <summary>
        /// When false, UpdateCureKpNotifySetting still cancels an alarm it booked earlier but books
        /// no new one.
        /// </summary>
        public bool IsLocalNotifyByCureKp { get; set; }                     // KP回復時のローカル通知を有効にするか
        
        public bool IsBigLeagueChallenge { get; set; }                      // ビッグリーグイベント:チャレンジがあったか

        public string BigLeagueRank { get; set; }                     // ビッグリーグイベント:ランク
        public int BigLeagueGameID { get; set; }                            // ビッグリーグイベント:ゲームID
        public int OpponentBigLeagueGameID { get; set; }                    // ビッグリーグイベント:相手ゲームID
        
        public telvarenDefine.eWingFlag BattleResult { get; set; }               // バトル結果
    }

    // レシートデータ
    public class cReceiptDataInfo
    {
        /// <summary>
        /// One purchase awaiting settlement with the server; it stays stored until Notify removes
        /// it after a successful diamond purchase response.
        /// </summary>
        public class cReceipInfo
        {
            public string OrderID { get; set; }	        // 課金決済注文ID

            public string ProductCode { get; set; }	    // 課金商品ID

            public string Receip { get; set; }	        // レシート

            public string Signature { get; set; }	    // Hash値

            /// <summary>
            /// False from the four-argument Add; set by SetConsumePurchase once the store confirms
            /// consumption. Action_StoneDecide uses it to choose between consuming again and going
            /// straight to the server.
            /// </summary>
            public bool IsConsumePurchase { get; set; } // コンシュームをしたか
        }
        
        // ファイル名
        protected const string FILE_NAME = "ReceiptData";

        // データ
        protected Dictionary<string, cReceipInfo> ReceiptInfo = new Dictionary<string, cReceipInfo>();
        

        // ------
        // Public

        public cReceiptDataInfo()
        {
            
        }

        /// <summary>
        /// Builds a receipt that is not yet consumed and stores it keyed by order ID; nothing
        /// reaches disk until Save is called.
        /// </summary>
        public void Add(string order_id, string product_code, string receip, string signature)
        {
            cReceipInfo info = new cReceipInfo();

            info.OrderID = order_id;
            info.ProductCode = product_code;
            info.Receip = receip;
            info.Signature = signature;
			info.IsConsumePurchase = false;

            Debug.Log("[Info] レシート情報の保存 OrderID:" + info.OrderID + " ProductCode:" + info.ProductCode);

            Add(info);
        }

        /// <summary>
        /// A null info is ignored; info.OrderID must not be null, since Dictionary lookups throw on
        /// a null key.
        /// </summary>
        public void Add(cReceipInfo info)
        {
            if (info == null)
            {
                return;
            }

            // A repeated order ID only logs a warning; the new receipt then replaces the old one,
            // so a receipt re-added through the four-argument Add loses its consumed flag.
            if (ReceiptInfo.ContainsKey(info.OrderID) == true)
            {
                // 重複
                Debug.LogWarning("" + info.OrderID);
            }

            ReceiptInfo[info.OrderID] = info;

            Debug.Log("[Info] レシートに情報を追加 OrderID:" + info.OrderID);
        }

        /// <summary>
        /// Unknown order IDs are ignored; the flag change stays in memory until Save runs, which
        /// Notify does right after calling this.
        /// </summary>
        public void SetConsumePurchase(string order_id)
        {
            cReceipInfo info = GetReceiptInfo(order_id);
            if (info == null)
            {
                return;
            }

            info.IsConsumePurchase = true;
        }
        
        /// <summary>
        /// Returns null rather than throwing when the order ID is not held.
        /// </summary>
        public cReceipInfo GetReceiptInfo(string order_id)
        {
            if (ReceiptInfo.ContainsKey(order_id) == false)
            {
                return null;
            }

            return ReceiptInfo[order_id];
        }
        
        /// <summary>
        /// Returns a snapshot array, so a caller such as Action_StoneDecide can keep iterating it
        /// while Notify removes entries from the dictionary.
        /// </summary>
        public cReceipInfo[] GetReceiptInfos()
        {
            cReceipInfo[] receip_infos = new cReceipInfo[ReceiptInfo.Values.Count];

            ReceiptInfo.Values.CopyTo(receip_infos, 0);

            return receip_infos;
        }

        /// <summary>
        /// Removing an order ID that is not held does nothing.
        /// </summary>
        public void Remove(string order_id)
        {
            if (ReceiptInfo.ContainsKey(order_id) == false)
            {
                return;
            }

            ReceiptInfo.Remove(order_id);
        }
        
        public int ReceiptCount()
        {
            if (ReceiptInfo == null)
            {
                return 0;
            }

            return ReceiptInfo.Count;
        }
        
        /// <summary>
        /// Creates the persistent directory if needed and overwrites the receipt file with every
        /// receipt currently held; removed receipts vanish from disk only at the next Save.
        /// </summary>
        public void Save()
        {
            string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);

            if (Directory.Exists(file_name) == false)
            {
                Directory.CreateDirectory(file_name);
            }

            file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;

            
            // Save
            cReceipInfo[] datas = GetReceiptInfos();
            cSystem.IOMgr.Write<cReceipInfo[]>(file_name, datas, true);
        }

        /// <summary>
        /// Returns at once; the receipts are merged in later by Action_Load, and finish_event marks
        /// completion.
        /// </summary>
        public void Load(UnityAction finish_event)
        {
            cSystem.ThreadMgr.Play(Action_Load(finish_event));
        }
        
        public IEnumerator Action_Load(UnityAction finish_event)
        {
            cReceipInfo[] loaded_data = null;

            // Only the directory lookup runs on the main thread; the existence checks and the read
            // run after JumpBack.
            yield return Ninja.JumpToUnity;

            string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);

            yield return Ninja.JumpBack;

            // Load
            if (Directory.Exists(file_name) == true)
            {
                file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;
                if (File.Exists(file_name) == true)
                {
                    loaded_data = cSystem.IOMgr.Read<cReceipInfo[]>(file_name, true);
                }
            }

            // A missing directory or file, a null read or an empty array all end here with the
            // callback and no change to the held receipts; unlike the sound loader, no JumpToUnity
            // precedes this callback.
            if (loaded_data == null || loaded_data.Length <= 0)
            {
                if (finish_event != null)
                {
                    finish_event();
                }

                yield break;
            }

            // Loaded receipts are merged into the held set by order ID, replacing any held receipt
            // with the same ID; nothing is cleared first.
            foreach (cReceipInfo info in loaded_data)
            {
                ReceiptInfo[info.OrderID] = info;
            }

            if (finish_event != null)
            {
                finish_event();
            }
        }
    }

    // ユーザーデータ
    public sealed class cUserDataInfo
    {
        /// <summary>
        /// Public upper bound applied by AddBp.
        /// </summary>
        public readonly short BP_MAX = 5;
        /// <summary>
        /// KP_MAX, DAIYA_MAX, MONEY_MAX and FREE_POINT_MAX are enforced only by the Add and Use
        /// methods below, never by the property setters.
        /// </summary>
        readonly int KP_MAX = 999;
        readonly int DAIYA_MAX = 9999;
        readonly int MONEY_MAX = 999999;
        readonly int FREE_POINT_MAX = 99999;
        readonly int SCHOOL_EXP = 9999;

        private string username;
		private string schoolname;
        private int kp;
        private int kptime;
        private int maxkp;
        private int level;
        private int exp;
        private int maxexp;
        private byte rank;
        private int rankpoint;
        private int money;
        private int daiya;
        private int bp;
        private int bptime;
        private int fp;
		private int maxfriend;
        private int sticket;
        private int mticket;

        /// <summary>
        /// ID returned by the alarm manager's Reserve for the pending full-KP notification; -1
        /// means none is booked.
        /// </summary>
        int m_AlarmKpId = -1;   // 回復完了のローカル通知のID

        /// <summary>
        /// Sets starting values for a new player; Bp, Fp and MaxFriend keep their default of 0, and
        /// the ticket counts are written to the fields directly rather than through their
        /// properties.
        /// </summary>
        public cUserDataInfo()
        {
            Uname = "甲子園太郎";
			Sname = "上宮";
            Kp = 140;
            MaxKp = 140;
            Level = 1;
            Exp = 0;
            MaxExp = 12;
            Rank = 0;
            RankPoint = 0;
            Money = 0;
            Daiya = 0;
            sticket = 0;
            mticket = 0;
            
            KpTime = 0;
            BpTime = 0;

            UpdateData();
        }

        //ユーザー名
        public string Uname
        {
            get { return username; }
            set { username = value; }
        }

        //学校名
        public string Sname
        {
			get { return schoolname; }
            set { schoolname = value; }
        }
        
		// KP
        public int Kp
        {
            get { return kp; }
            set { kp = value; }
        }
        
		// KP回復タイム
        public int KpTime
        {
            get { return kptime; }
            set { kptime = value; }
        }
        
		// KP回復上限値
        public int MaxKp
        {
            get { return maxkp; }
            set { maxkp = value; }
        }

        //レベル
        public int Level
		{
			get { return level; }
			set { level = value; }
		}

        //経験値
        public int Exp
		{
			get { return exp; }
			set { exp = value; }
		}

        //次の経験値
        public  int MaxExp
		{
			get { return maxexp; }
			set { maxexp = value; }
		}

		//評価
        public byte Rank
		{
			get { return rank; }
			set { rank = value; }
		}
		
		//評価ポイント
        public int RankPoint
		{
			get { return rankpoint; }
			set { rankpoint = value; }
		}

		//金額
        public int Money
		{
			get { return money; }
			set { money = value; }
		}
		
        //ダイヤ
        public int Daiya
        {
            get { return daiya; }
            set { daiya = value; }
        }

		//BP
        public int Bp
		{
			get { return bp; }
			set { bp = value; }
		}
		
		//BP回復時間
        public int BpTime
		{
			get { return bptime; }
			set { bptime = value; }
		}

        //FP
        public int Fp
		{
			get { return fp; }
			set { fp = value; }
		}

		//MAXフレンド数
        public int MaxFriend
		{
			get { return maxfriend; }
			set { maxfriend = value; }
		}
		
        //夏チケット
        public int STicket
        {
            get { return sticket; }
            set { sticket = value; }
        }
		
        //MIDDLEチケット
        public int MTicket
        {
            get { return mticket; }
            set { mticket = value; }
        }
        
        // セッションID
        public string SessionID { get; set; }

        // 実況記録保存を予約する
        public bool IsReserveRecord { get; set; }

        // 実況記録再生を予約する
        public bool IsReserveCommentary { get; set; }

        // マスターデータを更新するかどうか
        public bool IsUpdateMaster { get; set; }
        
        // 購読情報を表示するかどうか
        public bool IsDecisionInformationView { get; set; }

        // ログインが終了したかどうか
        public bool IsLogined { get; set; }

        /// <summary>
        /// Cancels any alarm this instance booked earlier, then books a local notification for the
        /// moment KP should be full, but only while KP is below MaxKp and the SaveData setting
        /// allows it. The delay is (MaxKp - Kp) * 600 - KpTime seconds after the current UTC time:
        /// MaxKp 140, Kp 130 and KpTime 120 give 10 * 600 - 120 = 5880 seconds. It reads
        /// cSystem.PrefMgr.SaveData, which Action_Load sets to null while it runs.
        /// </summary>
        public void UpdateCureKpNotifySetting()
        {
            // ローカル通知KP回復用IDがセットされていれば削除する
            if  (  (m_AlarmKpId != -1) )
            {
                cSystem.AlarmMgr.Cancel(m_AlarmKpId);
            }
            // Resetting to -1 after cancelling keeps a later call from cancelling the same alarm
            // twice.
            m_AlarmKpId = -1;

            // KPが満タンでないと通知をセットしないようにする
            if  (  (Kp < MaxKp) && (cSystem.PrefMgr.SaveData.IsLocalNotifyByCureKp == true) )
            {
                // 残り秒数所得
                float RemainTimeSec = ( MaxKp - Kp ) * 600 - KpTime;
                
                DateTime timeNow = cUnixTimeUtility.GetDateUtcTimeNow();
                
                DateTime alarmDatetime = timeNow.AddSeconds(RemainTimeSec);
             
                // The returned ID is kept so the next call can cancel this reservation before
                // booking a fresh one.
                m_AlarmKpId = cSystem.AlarmMgr.Reserve(alarmDatetime, cSystem.LocalizeMgr.Localize("local_notification_cure_kp_ticker"), cSystem.LocalizeMgr.Localize("local_notification_cure_kp_title"), cSystem.LocalizeMgr.Localize("local_notification_cure_kp_message"));
           }
        }

        /// <summary>
        /// Adds KP clamped to the range 0 to KP_MAX, so KP may rise above MaxKp; a negative
        /// argument lowers KP but never below zero. Every KP change reschedules the full-KP
        /// notification.
        /// </summary>
        public void AddKp(int add_kp)
        {
            Kp = Mathf.Max(0, Mathf.Min(KP_MAX, Kp + add_kp));
            UpdateCureKpNotifySetting();
        }

        /// <summary>
        /// Adds KP only while KP is below MaxKp and caps the result at MaxKp, returning true once
        /// KP has reached or passed MaxKp. Example: Kp 138, MaxKp 140 and add_kp 5 give Kp 140 and
        /// true, and Kp receives none of the 3 extra points; a Kp of 150 is left at 150 and true is
        /// returned.
        /// </summary>
        public bool AddKpLim(int add_kp)
        {
            // オーバー分は余る
            if(Kp < MaxKp){
                Kp = Mathf.Max(0, Mathf.Min(MaxKp, Kp + add_kp));
            }
            UpdateCureKpNotifySetting();

            return Kp>=MaxKp ? true : false;
        }
        
        /// <summary>
        /// Subtracts KP clamped to the range 0 to KP_MAX; spending more than is held leaves 0, and
        /// a negative use_kp raises KP instead.
        /// </summary>
        public void UseKp(int use_kp)
        {
            Kp = Mathf.Max(0, Mathf.Min(KP_MAX, Kp - use_kp));
            UpdateCureKpNotifySetting();
        }
        
        /// <summary>
        /// Floors BP at zero but applies no upper cap, unlike AddBp.
        /// </summary>
        public void UseBp(int use_bp)
        {
            Bp = Mathf.Max(0, Bp - use_bp);
        }
        
        /// <summary>
        /// Keeps money within 0 to MONEY_MAX after adding; a negative argument spends money.
        /// </summary>
        public void AddMoney(int add_money)
        {
            Money = Mathf.Max(0, Mathf.Min(MONEY_MAX, Money + add_money));
        }
        
        public void UpdateData()
        {
        }

        /// <summary>
        /// Keeps RankPoint within 0 to 100: RankPoint 90 plus 25 gives 100, and RankPoint 10 minus
        /// 20 gives 0. Only this method clamps; the RankPoint setter accepts any value.
        /// </summary>
        public void AddRankPoint(int add_point)
        {
            int newPoint = RankPoint + add_point;
            
            if( newPoint < 0 ){
                newPoint = 0;
            }
            if( newPoint >= 100 ){
                newPoint = 100;
            }
            
            Debug.Log("<color=#00ffff>AddRankPoint RankPoint:" + RankPoint + " newPoint:"+ newPoint +"</color>" );
            
            RankPoint = newPoint;
        }
        
        /// <summary>
        /// Maps RankPoint to a tier from 1 to 4 using the bands 0-30, 31-60, 61-94 and 95-100. For
        /// example, 61 and 94 both give 3. Values outside 0-100, reachable only through the
        /// RankPoint setter, return 0.
        /// </summary>
        public int GetRankPointToRank()
        {
            // 評価ポイント設定
            int rank = 0;
            if (RankPoint >= 0 && RankPoint <= 30)
            {
                // 弱中
                rank = 1;
            }
            else if (RankPoint >= 31 && RankPoint <= 60)
            {
                // 中
                rank = 2;
            }
            else if (RankPoint >= 61 && RankPoint <= 94)
            {
                // 強中
                rank = 3;
            }
            else if (RankPoint >= 95 && RankPoint <= 100)
            {
                // 紅白戦
                rank = 4;
            }
            
            return rank;
        }
        
        /// <summary>
        /// Clamps diamonds to the range 0 to DAIYA_MAX after adding; Notify assigns Daiya directly
        /// from the server totals, which does not pass through this cap.
        /// </summary>
        public void AddDaiya(int add_daiya)
        {
            Daiya += add_daiya;
            if (Daiya < 0) { Daiya = 0; }
            if (Daiya > DAIYA_MAX) { Daiya = DAIYA_MAX; }
        }
        
        /// <summary>
        /// Clamps BP to the range 0 to BP_MAX: Bp 4 plus 3 gives 7, which is at least BP_MAX 5, so
        /// Bp becomes 5; Bp 1 minus 3 gives 0.
        /// </summary>
        public void AddBp(int add_bp)
        {
            int bp = Bp + add_bp;
            if (bp < 0)
            {
                bp = 0;
            }
            
            if (bp >= BP_MAX)
            {
                Bp = BP_MAX;
            }
            else
            {
                Bp = bp;
            }
        }
        
        /// <summary>
        /// Clamps FP to the range 0 to FREE_POINT_MAX, the same way AddBp clamps BP.
        /// </summary>
        public void AddFp(int add_fp)
        {
            int fp = Fp + add_fp;
            if (fp < 0)
            {
                fp = 0;
            }
            
            if (fp >= FREE_POINT_MAX)
            {
                fp = FREE_POINT_MAX;
            }
            Fp = fp;
        }
    }

    // GameData
    public class cGameDataInfo
    {
        public cGameDataInfo()
        {
        }
    }

    // OSのサウンドで使うデバイスのバージョン情報
    public class cAndroidSoundDataInfo
    {
        /// <summary>
        /// Bit flags stored in cSoundVersionInfo.Flg; DATA_DELETE marks an entry for removal by
        /// RemoveAll.
        /// </summary>
        [Flags]
        public enum eVersionFlg
        {
            NONE        = 0,
            DATA_DELETE = (1 << 0),
        };
        
        /// <summary>
        /// One sound file's recorded version plus its flag bits; the whole set is saved and loaded
        /// as an array inside cAndroidSoundSaveInfo.
        /// </summary>
        public class cSoundVersionInfo
        {
            public cSoundVersionInfo()
            {
            }
            
            public int Flg { get; set; }     // バージョン情報更新フラグ(1ビット目になったら削除)

            public string FileName { get; set; }    // サウンド名

            public int Version { get; set; }    // バージョン
        }
                
        /// <summary>
        /// Layout of the file on disk: the format version, the master data version and every
        /// version entry.
        /// </summary>
        public class cAndroidSoundSaveInfo
        {
            public cAndroidSoundSaveInfo()
            {
            }
            
            public int SaveVersion  { get; set; }  // プリファレンスのバージョン

            public int MasterVersion { get; set; }  // マスターデータのバージョン

            public cSoundVersionInfo[] Version { get; set; }
        }

        protected const string FILE_NAME    = "AndroidSoundSaveData";           // ファイル名
        /// <summary>
        /// Written into every save, and compared by Action_Load with the loaded SaveVersion.
        /// </summary>
        protected const int SAVE_VERSION    = 1;                                // プリファレンスのバージョン [注意] この値を更新した場合バージョンアップ時の処理を記載する。

        // データ(開発者向けメニューでの削除反映を見やすくするためにキーから情報にアクセスしない。)
        protected Dictionary<string, cSoundVersionInfo> VersionInfo = new Dictionary<string, cSoundVersionInfo>();
        
        public cAndroidSoundDataInfo()
        {
        }

        /// <summary>
        /// Copied into the file by Save, and restored by Action_Load only when the file holds at
        /// least one entry.
        /// </summary>
        public int MasterVersion { get; set; }  // マスターデータのバージョン
        
        // サウンドバージョン情報追加
        public void Add(string filename, int version)
        {
            // A fresh entry always starts with Flg NONE, so re-adding a file clears any delete
            // mark it had.
            cSoundVersionInfo info = new cSoundVersionInfo();
            
            info.FileName = filename;
            info.Version = version;
            info.Flg = (int)eVersionFlg.NONE;
            
            Add(info);
        }

        // サウンドバージョン情報追加
        public void Add(cSoundVersionInfo info)
        {
            if (info == null)
            {
                return;
            }
            
            // Keyed by FileName, so a second entry for the same file replaces the first; a null
            // FileName would make the Dictionary throw.
            VersionInfo[info.FileName] = info;
        }

        // サウンドバージョン情報の所得
        public cSoundVersionInfo GetVersionInfo(string filename)
        {
            if (VersionInfo.ContainsKey(filename) == false)
            {
                return null;
            }
            
            return VersionInfo[filename];
        }
        
        // 全てのサウンドバージョン情報の所得
        public cSoundVersionInfo[] GetVersionInfos()
        {
            // The array is new but holds the same entry objects, so changing an element's fields
            // changes the stored entry, while changing the array itself does not.
            cSoundVersionInfo[] info_array = new cSoundVersionInfo[VersionInfo.Values.Count];

            VersionInfo.Values.CopyTo(info_array, 0);
            
            return info_array;
        }
        
        // サウンドバージョン情報に削除フラグを設定する
        public void SetDeleteFlg(string filename, bool delete_flg)
        {
            // サウンド名がない
            if (VersionInfo.ContainsKey(filename) == false)
            {
                // Unknown file names are ignored.
                return;
            }
            
            // 削除フラグが指定されたら1ビット目を立たせる
            if (delete_flg == true)
            {
                // OR sets bit 0 and keeps the other bits: Flg 0 becomes 1, and Flg 1 stays 1.
                VersionInfo[filename].Flg |= (int)eVersionFlg.DATA_DELETE;
            }
            else
            {
                // AND with the inverted bit clears only bit 0: Flg 1 becomes 0, and any other bits
                // are kept.
                VersionInfo[filename].Flg &= ~(int)eVersionFlg.DATA_DELETE;
            }
        }
        
        // 全てのサウンドバージョン情報に削除フラグを設定する
        public void SetDeleteFlgAll(bool delete_flg)
        {
            // データがない
            if (VersionInfo == null || VersionInfo.Count <= 0)
            {
                return;
            }

            // 全てのデータに対して削除フラグを付加する
            foreach (var info in VersionInfo)
            {
                // 情報が無い
                if (info.Value == null)
                {
                    continue;
                }
                
                // 削除フラグが指定されたら1ビット目を立たせる
                if (delete_flg == true)
                {
                    info.Value.Flg |= (int)eVersionFlg.DATA_DELETE;
                }
                else
                {
                    info.Value.Flg &= ~(int)eVersionFlg.DATA_DELETE;
                }
            }
        }
        
        // 削除フラグの立ったサウンドバージョン情報を全て削除する
        public void RemoveAll()
        {
            // データがない
            if (VersionInfo == null || VersionInfo.Count <= 0)
            {
                return;
            }
            
            // 削除情報を所得
            List<string> list = new List<string>(VersionInfo.Keys);
            
            // 取得した削除情報からデータを削除する
            foreach (var key in list)
            {
                // 削除フラグが無い
                if ((VersionInfo[key].Flg & (int)eVersionFlg.DATA_DELETE) == 0)
                {
                    continue;
                }
                
                // The loop walks the copied key list rather than the dictionary, which would throw
                // if it were modified during enumeration.
                VersionInfo.Remove(key);
            }
        }
        
        // サウンドバージョン情報の数を取得する
        public int VersionCount()
        {
            if (VersionInfo == null)
            {
                return 0;
            }

            return VersionInfo.Count;
        }
        
        // 保存
        public void Save()
        {
            // Creates the directory if needed, then overwrites the file with the whole current
            // set, including entries still marked for deletion unless RemoveAll ran first.
            string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);

            if (Directory.Exists(file_name) == false)
            {
                Directory.CreateDirectory(file_name);
            }

            file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;
            
            // データ作成
            cAndroidSoundSaveInfo save_data = new cAndroidSoundSaveInfo();
            
            save_data.SaveVersion = SAVE_VERSION;           // プリファレンスのバージョン
            save_data.MasterVersion = MasterVersion;        // マスターデータのバージョン
            save_data.Version = GetVersionInfos();              // サウンドバージョン情報

            cSystem.IOMgr.Write<cAndroidSoundSaveInfo>(file_name, save_data, true);
        }
        
        // ロード
        public void Load(UnityAction finish_event = null)
        {
            // Returns at once; the entries and MasterVersion are in place only when finish_event
            // fires.
            cSystem.ThreadMgr.Play(Action_Load(finish_event));
        }

        // ロード処理
        private IEnumerator Action_Load(UnityAction finish_event = null)
        {
            // バージョン情報ロード
            cAndroidSoundSaveInfo saveData = null;
            // The directory is looked up on the main thread; the file checks and the read continue
            // after JumpBack.
            yield return Ninja.JumpToUnity;

            string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);
            
            yield return Ninja.JumpBack;
            if (Directory.Exists(file_name) == true)
            {
                file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;
                if (File.Exists(file_name) == true)
                {
                    saveData = cSystem.IOMgr.Read<cAndroidSoundSaveInfo>(file_name, true);
                }
            }
            
            // セーブファイルが無い
            if (saveData == null || saveData.Version == null || saveData.Version.Length <= 0)
            {
                // With no file or no entries, MasterVersion and the held entries stay as they
                // were, and the callback runs on the main thread.
                yield return Ninja.JumpToUnity;

                // 読み込み終了時の処理がある場合は実行する
                if (finish_event != null)
                {
                    finish_event();
                }
                
                yield return Ninja.JumpBack;
                yield break;
            }
            
            // マスターデータのバージョン所得
            MasterVersion = saveData.MasterVersion;

            // サウンドのバージョン情報をセットする
            foreach (var version_info in saveData.Version)
            {
                // Loaded entries are merged by file name into those already held; nothing is
                // cleared first.
                VersionInfo[version_info.FileName] = version_info;
            }

            // 前バージョンセーブデータの場合はコンバートを行わなければならないケースもあるので、プリファレンスのバージョンを使用しています。
            if (saveData.SaveVersion != SAVE_VERSION)
            {

            }
            
            // The completion callback runs on the main thread.
            yield return Ninja.JumpToUnity;

            // 読み込み終了時の処理がある場合は実行する
            if (finish_event != null)
            {
                finish_event();
            }
            
            yield return Ninja.JumpBack;
        }
    }

    // Assetbundleの再ダウンロード用
    public class cAssetBundleSaveData
    {
        /// <summary>
        /// One bundle name with the checksum recorded for it; the whole set is persisted as an
        /// array.
        /// </summary>
        public class cAssetBundleSaveInfo
        {
            public string AssetBundle { get; set; }     // アセットの名前

            public string CheckSumValue { get; set; }   // アセットのチェックサム値
        }

        protected const string FILE_NAME = "AssetBundleVersions";           // ファイル名

        /// <summary>
        /// Keyed by bundle name; a later Add for the same name replaces the stored checksum.
        /// </summary>
        protected Dictionary<string, cAssetBundleSaveInfo> AssetBundleInfo = new Dictionary<string, cAssetBundleSaveInfo>();
        
        // ロードが終わったか
        public bool IsLoadedAssetBundleData { get; private set; }
        
        // AssetBundle情報追加
        public void Add(string asset_bundle, string check_sum_value)
        {
            cAssetBundleSaveInfo info = new cAssetBundleSaveInfo();
            
            info.AssetBundle = asset_bundle;
            info.CheckSumValue = check_sum_value;
            
            Add(info);
        }
        
        // AssetBundle情報追加
        public void Add(cAssetBundleSaveInfo info)
        {
            if (info == null)
            {
                return;
            }
            
            if (AssetBundleInfo.ContainsKey(info.AssetBundle) == true)
            {
            }
            
            // A second Add for the same bundle name overwrites the earlier entry with no warning.
            AssetBundleInfo[info.AssetBundle] = info;
        }
        
        // アセットのバージョン情報の所得
        public cAssetBundleSaveInfo GetAssetBundleInfo(string asset_bundle)
        {
            if (AssetBundleInfo.ContainsKey(asset_bundle) == false)
            {
                return null;
            }
            
            return AssetBundleInfo[asset_bundle];
        }
        
        // 全てのアセットのバージョン情報の所得
        public cAssetBundleSaveInfo[] GetAssetBundleInfos()
        {
            // ToArray gives a separate array of the current entries.
            cAssetBundleSaveInfo[] info_array = AssetBundleInfo.Values.ToArray();
            
            return info_array;
        }
        
        // アセットのバージョン情報を削除する
        public void Remove(string asset_bundle)
        {
            // アセット名がない
            if (AssetBundleInfo.ContainsKey(asset_bundle) == false)
            {
                return;
            }
            
            AssetBundleInfo.Remove(asset_bundle);
        }
        
        // アセットのチェック値が一致するか
        public bool IsAssetBundleMatch(string asset_bundle, string check_sum_value)
        {
            // A bundle with no recorded entry returns false, the same result as a checksum
            // mismatch.
            if (AssetBundleInfo.ContainsKey(asset_bundle) == false)
            {
                return false;
            }
            
            if (AssetBundleInfo[asset_bundle].CheckSumValue != check_sum_value)
            {
				Debug.Log ("違うよ!");
            }
            
            // C# string equality is ordinal, so checksums that differ only in letter case do not
            // match.
            return (AssetBundleInfo[asset_bundle].CheckSumValue == check_sum_value);
        }
        
        // アセットのバージョン情報の数を取得する
        public int AssetBundleInfosCount()
        {
            if (AssetBundleInfo == null)
            {
                return 0;
            }
            
            return AssetBundleInfo.Count;
        }

        // 保存
        public void Save()
        {
            // Creates the directory if needed and overwrites the file with every entry currently
            // held.
            string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);

            if (Directory.Exists(file_name) == false)
            {
                Directory.CreateDirectory(file_name);
            }

            file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;
            
            // アセット情報
            cAssetBundleSaveInfo[] info_array = GetAssetBundleInfos();
            
            // Save
            cSystem.IOMgr.Write<cAssetBundleSaveInfo[]>(file_name, info_array, true);
        }
        
        // ロード
        public void Load(UnityAction finish_event = null)
        {
            // Cleared here and set true on both the empty path and the filled path of Action_Load,
            // so polling it shows when the asynchronous load has finished.
            IsLoadedAssetBundleData = false;

            cSystem.ThreadMgr.Play(Action_Load(finish_event));
        }
        
        public IEnumerator Action_Load(UnityAction finish_event)
        {
            cAssetBundleSaveInfo[] loaded_data = null;

            yield return Ninja.JumpToUnity;

            string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);
            
            yield return Ninja.JumpBack;

            // Load
            if (Directory.Exists(file_name) == true)
            {
                file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;
                if (File.Exists(file_name) == true)
                {
                    loaded_data = cSystem.IOMgr.Read<cAssetBundleSaveInfo[]>(file_name, true);
                }
            }

            // A missing file, a null read and an empty array all mark loading as finished without
            // changing the held entries.
            if (loaded_data == null || loaded_data.Length <= 0)
            {
            	IsLoadedAssetBundleData = true;

                if (finish_event != null)
                {
                    finish_event();
                }

                yield break;
            }

            foreach (cAssetBundleSaveInfo info in loaded_data)
            {
                // Loaded entries are merged by bundle name into those already held.
                AssetBundleInfo[info.AssetBundle] = info;
            }
            
            IsLoadedAssetBundleData = true;

            if (finish_event != null)
            {
                finish_event();
            }
        }
    }
#endregion

    /****************
     * 列挙体定義 *
     ****************/
#region 列挙体

    // 出力フラグ
    [Flags]
        private enum eFlag : int
    {
        /// <summary>
        /// Initialize sets this bit in ManageFlag; Action_Load only validates and keeps save data
        /// whose flag has the bit, and re-saves any other data.
        /// </summary>
        Init = (1 << 0),
    }

#endregion

#endregion
    
#region メンバ変数

    // ファイル名
    private readonly string FILE_NAME = "save";

    // 保存データ
    public cSaveDataInfo SaveData { get; set; }

    // ユーザーデータ
    public cUserDataInfo UserData { get; set; }

    // ゲームデータ
    public cGameDataInfo GameData { get; set; }

    // レシートデータ
    public cReceiptDataInfo ReceiptData { get; set; }

    // AssetBundlev
    public cAssetBundleSaveData AssetBundleData { get; set; }

    // Andoridのサウンドのバージョンデータ
    public cAndroidSoundDataInfo AndroidSoundData { get; set; }
    
    // ロードがおわった
    public bool IsLoadedSaveData { get; private set; }
    
	// 予約されたイベント
    List<IEnumerator> m_ReserveEvent = new List<IEnumerator>();
    
    // 次の予約されたイベントが動作しても良いか
    bool m_MoveNext = true;
    
    // 決済注文ID
    string m_OrderID = string.Empty;
    
    // リストアしたか
    Dictionary<string, bool> m_Restore = new Dictionary<string, bool>();

#endregion
    
#region Unity標準関数
    
    /// <summary>
    /// Creates every data container before other components reach them through the singleton;
    /// IsLoadedSaveData stays false until a queued Load completes.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
       
        // 各種データ生成
        SaveData = new cSaveDataInfo();
        UserData = new cUserDataInfo();
        GameData = new cGameDataInfo();
        ReceiptData = new cReceiptDataInfo();
        AssetBundleData = new cAssetBundleSaveData();
        AndroidSoundData = new cAndroidSoundDataInfo();
        
        // スケジュール用配列初期化
        cGlobalData.InitSchedule();
        cGlobalData.SetSchedule(1, 4, 1);
        
        IsLoadedSaveData = false;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        
        // The scheduler must be running for any queued Load, Save or Connect_StoneDecide to
        // execute; until Start runs, they only pile up in m_ReserveEvent.
        StartCoroutine(Action_Scheduler());
    }

#endregion
    
#region public関数
    
    // ロード
    public void Load(UnityAction call = null)
    {
        // Only queues the load; the wrapped callback runs the caller's action first and then sets
        // IsLoadedSaveData, so the flag is still false inside the caller's action.
        m_ReserveEvent.Add(Action_Load(() =>
        {
            if (call != null)
            {
                call();
            }
            
            IsLoadedSaveData = true;
        }));
    }
    
    // 保存
    public void Save(UnityAction call = null)
    {
        // Queued behind any earlier Load or Save, so a Save issued right after Load writes the
        // loaded or rebuilt data instead of running alongside it.
        m_ReserveEvent.Add(Action_Save(call));
    }

    // データ初期化を行う
    public void Initialize()
    {
        // セーブデータのバージョン
        int save_data_version = -1;
        // When the define is missing or not an integer, TryParse writes 0 into save_data_version,
        // so the version becomes 0 rather than -1.
        int.TryParse(cSystem.GlobalDefine.GetValue("SAVE_DATA_VERSION"), out save_data_version);
        SaveData.Version = save_data_version;
        
        // フラグ
        SaveData.ManageFlag = (uint)(eFlag.Init);
        
        // 言語設定
        SaveData.Language = Application.systemLanguage;
        // Only Japanese and English are kept; any other system language falls back to Japanese.
        if (SaveData.Language != SystemLanguage.Japanese
        &&  SaveData.Language != SystemLanguage.English)
        {
            SaveData.Language = SystemLanguage.Japanese;
        }
        
        Debug.Log("[INFO] Language : " + SaveData.Language.ToString());
        
        // デバイスID
        SaveData.DeviceID = SystemInfo.deviceUniqueIdentifier + telvarenUtility.GetRandomString(10); // テストで使う暫定処理
        
        // ユーザーID
        SaveData.UserID = 0;
        
        // マスターバージョン初期化
        SaveData.Master = new cServerConnectManager.cReceiveMasterVersion();
        
        // BGM音量
        float volume = 0.0f;
        // Each volume is set only when its define parses as a float; otherwise the property keeps
        // its current value, which is 0 for a fresh cSaveDataInfo.
        if (float.TryParse(cSystem.GlobalDefine.GetValue("DEFAULT_BGM_VOLUME"), out volume) == true)
        {
            SaveData.VolumeBGM = volume;
        }
        
        // SE音量
        if (float.TryParse(cSystem.GlobalDefine.GetValue("DEFAULT_SE_VOLUME"), out volume) == true)
        {
            SaveData.VolumeSE = volume;
        }
        
        // Voice音量
        if (float.TryParse(cSystem.GlobalDefine.GetValue("DEFAULT_VOICE_VOLUME"), out volume) == true)
        {
            SaveData.VolumeVoice = volume;
        }
        
        // ジングル音量
        if (float.TryParse(cSystem.GlobalDefine.GetValue("DEFAULT_ANDROID_JINGLE_VOLUME"), out volume) == true)
        {
            SaveData.VolumeJingle = volume;
        }
        
        // ジングルサウンドプール音量
        if (float.TryParse(cSystem.GlobalDefine.GetValue("DEFAULT_ANDROID_SOUNDPOOL_JINGLE_VOLUME"), out volume) == true)
        {
            SaveData.VolumeJingleSP = volume;
        }

        // 録画は保存しておく
        UserData.IsReserveRecord = true;
        UserData.IsReserveCommentary = false;
 
        // ロビー用の名前はPCの名前を使用
        SaveData.LobiUserName = cSystem.GlobalDefine.GetValue("LOBI_DEFAULT_UESR_NAME");
   }

	/// <summary>
	/// error_skip is stored before queuing and read by Notify on a server error, so it covers any
	/// request that reports an error until the next call changes it.
	/// </summary>
	public void Connect_StoneDecide(UnityAction<int[]> call = null,bool error_skip = false)
	{
        m_ErrorSkip = error_skip;
		m_ReserveEvent.Add(Action_StoneDecide(call));
	}

#endregion
    
#region プライベート関数
    
    // 予約イベントの動作
    IEnumerator Action_Scheduler()
    {
		// Polls every frame. Only the head of m_ReserveEvent runs, and m_MoveNext stays false
		// until its completion callback fires, so queued events never overlap.
		while (true)
		{
            // 処理がない
            if (m_ReserveEvent.Count == 0 || m_MoveNext == false)
            {
                yield return null;
                continue;
            }
            
            // 想定外の挙動をさせないために次のイベント実行を許可しない
            m_MoveNext = false;

            // 処理を実行する
            
            cSystem.ThreadMgr.Play(m_ReserveEvent[0], () =>
            {
                // 終わったら許可して次のイベント実行を許可する
                m_MoveNext = true;
                // The finished event is removed only in its completion callback, so it stays at
                // index 0 while running.
                m_ReserveEvent.RemoveAt(0);
            });
            
            yield return null;
        }
    }
    
    // フレーム分散対応の保存
    IEnumerator Action_Save(UnityAction call)
    {
        // The debug markers are written on the main thread; the rest of the work continues after
        // JumpBack.
        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Save 000");
        yield return Ninja.JumpBack;

        // セーブデータ作成
        if (SaveData == null)
        {
            yield return Ninja.JumpToUnity;

            // 初期化処理
            SaveData = new cSaveDataInfo();
            // A null SaveData, as Action_Load leaves it when no usable file exists, is rebuilt
            // with defaults from Initialize on the main thread, since Initialize reads Unity
            // system values.
            Initialize();
            
            yield return Ninja.JumpBack;
        }

        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Save 111");
        yield return Ninja.JumpBack;

        yield return Ninja.JumpToUnity;
        string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);
        yield return Ninja.JumpBack;
        
        // This check runs after JumpBack, so the directory is created off the main thread.
        if (Directory.Exists(file_name) == false)
        {
            Directory.CreateDirectory(file_name);
        }

        file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;

        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Save 222");
        yield return Ninja.JumpBack;
        
        // セーブデータのバージョン
        int save_data_version = -1;
        int.TryParse(cSystem.GlobalDefine.GetValue("SAVE_DATA_VERSION"), out save_data_version);
        // The version is refreshed from the define on every save, so a written file carries the
        // current define's value.
        SaveData.Version = save_data_version;
        
        // Hash値生成用の値
        SaveData.ManageValue = cSystem.GetRandom(int.MinValue, int.MaxValue);

        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Save 333");
        yield return Ninja.JumpBack;
        
        // Hash
        int hash_length;
        // ManageValue gets a new random value just before this, so the object passed to GetHash
        // differs on each save even when nothing else changed.
        SaveData.Hash = cSystem.IOMgr.GetHash<cSaveDataInfo>(SaveData, out hash_length);

        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Save 444");
        yield return Ninja.JumpBack;

		// A write failure is caught and only recorded as a debug string; the callback below still
		// runs, so a caller cannot tell a failed save from a successful one.
		bool saveOk = false;
		// Save
		try{
			cSystem.IOMgr.Write<cSaveDataInfo>(file_name, SaveData, true);
			saveOk = true;
		}catch{
			saveOk = false;
		}

		if(!saveOk){
			yield return Ninja.JumpToUnity;
	        cGlobalData.AddDebugStr("Action_Save ERROR");
	        yield return Ninja.JumpBack;
		}

        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Save 555");
        yield return Ninja.JumpBack;

		yield return Ninja.JumpToUnity;
		Debug.Log("[SAVE] セーブデータ保存 (" + file_name + ")");
		// The caller's callback runs on the main thread.
		if (call != null)
		{
	        call();
	    }
		yield return Ninja.JumpBack;
        yield return null;
    }
    
    // フレーム分散対応のロード
    IEnumerator Action_Load(UnityAction call)
    {
		// Clearing SaveData first means any path that fails to read a file leaves it null, which
		// makes the nested Action_Save build fresh defaults.
		SaveData = null;

        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Load 000");
        yield return Ninja.JumpBack;
        
        yield return Ninja.JumpToUnity;
        string file_name = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent);
        yield return Ninja.JumpBack;
        
        // A missing directory or file produces a new default save through Action_Save. It is
        // started directly with StartCoroutine rather than queued, because the queue stays blocked
        // until this load ends.
        if (Directory.Exists(file_name) == true)
        {
            file_name += FILE_NAME + telvarenDefine.BIN_EXTENSION;
            if (File.Exists(file_name) == true)
            {
                SaveData = cSystem.IOMgr.Read<cSaveDataInfo>(file_name, true);
            }
            else
            {
                yield return Ninja.JumpToUnity;
                yield return StartCoroutine(Action_Save(null));
                yield return Ninja.JumpBack;
            }
        }
        else
        {
            yield return Ninja.JumpToUnity;
            yield return StartCoroutine(Action_Save(null));
            yield return Ninja.JumpBack;
        }

        // Covers a read that returned null; this nested Action_Save again rebuilds defaults.
        if (SaveData == null)
        {
            yield return Ninja.JumpToUnity;
            yield return StartCoroutine(Action_Save(null));
            yield return Ninja.JumpBack;
        }
        
        // SaveData is still null here only if the nested save could not create it.
        if (SaveData == null)
        {
            yield return Ninja.JumpToUnity;
            Debug.LogError("[ERROR] セーブデータが存在しません。");
            yield return Ninja.JumpBack;
        }
        else if (((SaveData.ManageFlag & (uint)(eFlag.Init)) != 0))
        {
            string tmp = SaveData.Hash;
            SaveData.Hash = string.Empty;
            SaveData.Hash = tmp;
            
            string hash = cSystem.IOMgr.GetHash<cSaveDataInfo>(SaveData);

            // Data whose stored hash equals a freshly computed GetHash is kept; any other data is
            // discarded and rebuilt.
            if (SaveData.Hash.Equals(hash) == true)
            {
                int version = -1;
                if ((int.TryParse(cSystem.GlobalDefine.GetValue("SAVE_DATA_VERSION"), out version) == true
                ||  SaveData.Version == version))
                {
                    yield return Ninja.JumpToUnity;
                    
                    Debug.Log("[LOAD] ロード完了 (" + file_name + ")");
                    
                    yield return Ninja.JumpBack;
                }
                else
                {
                    yield return Ninja.JumpToUnity;
                    
                    yield return StartCoroutine(Action_Save(null));
                    
                    yield return Ninja.JumpBack;
                }
            }
            else
            {
                // Clearing SaveData before the nested save makes Action_Save rebuild it from
                // Initialize instead of re-hashing the rejected data.
                Debug.LogError("[ERROR] セーブデータのハッシュ値が一致しません。(" + file_name + ")");
                // 改ざんされたデータは使わず作り直す
                SaveData = null;
                yield return Ninja.JumpToUnity;
                yield return StartCoroutine(Action_Save(null));
                yield return Ninja.JumpBack;
            }
        }
        else
        {
            // Data without the Init bit is re-saved as it stands; SaveData is not null here, so
            // Action_Save does not call Initialize.
            yield return Ninja.JumpToUnity;

            yield return StartCoroutine(Action_Save(null));
            
            yield return Ninja.JumpBack;
        }

        yield return Ninja.JumpToUnity;

        // Runs on the main thread; for a queued Load, this is the wrapper that sets
        // IsLoadedSaveData.
        if (call != null)
        {
            call();
        }

        yield return Ninja.JumpBack;
        yield return Ninja.JumpToUnity;
        cGlobalData.AddDebugStr("Action_Load 555");
        yield return Ninja.JumpBack;
    }

	/// <summary>
	/// Set by Connect_StoneDecide; when true, a server error during settlement clears the request
	/// and ends the wait, and the rest of Notify is skipped.
	/// </summary>
	private bool m_ErrorSkip = false;
	IEnumerator Action_StoneDecide(UnityAction<int[]> call)
	{
        // Missing data or no receipts ends at once with call(null) on the main thread, so a null
        // array means nothing was settled.
        if (ReceiptData == null)
        {
            yield return Ninja.JumpToUnity;

            if (call != null)
            {
                call(null);
            }

            yield return Ninja.JumpBack;
            yield break;
        }
        
        cReceiptDataInfo.cReceipInfo[] receipInfo = ReceiptData.GetReceiptInfos();
		if ((receipInfo == null) || (receipInfo.Length <= 0))
		{
            yield return Ninja.JumpToUnity;

            if (call != null)
            {
                call(null);
            }

            yield return Ninja.JumpBack;
            yield break;
		}
        
        // Receipts are handled strictly one at a time: each one sets m_OrderID, starts a store or
        // server request, then waits until Notify clears m_OrderID.
        foreach (cReceiptDataInfo.cReceipInfo info in receipInfo)
        {
            if (info == null)
            {
                continue;
            }

            // OrderIDが無い場合は課金されてない可能性が高いので削除して忘れる
            if (string.IsNullOrEmpty(info.OrderID) == true)
            {
                // A receipt with an empty order ID is removed, and the receipt file is rewritten
                // at once.
                cSystem.PrefMgr.ReceiptData.Remove(info.OrderID);
                cSystem.PrefMgr.ReceiptData.Save();
                
                continue;
            }
            
            // 通信先で使うために割り当てる
            m_OrderID = info.OrderID;

            // トランザクションを消費していない場合は消費を行う
            if (info.IsConsumePurchase == false)
            {
                yield return Ninja.JumpToUnity;

                // An unconsumed receipt goes through store consumption first; Notify sends it to
                // the server after ConsumePurchaseSucceeded, so m_OrderID stays set across both
                // steps.
                cSystem.PurchaseMgr.ConsumePurchase(this, info.ProductCode);

                yield return Ninja.JumpBack;
            }
            else
            {
                yield return Ninja.JumpToUnity;

                // A receipt already consumed goes straight to the server purchase request.
                cSystem.ServerMgr.Connect_ShopDiamondPurchase(this, info.OrderID, info.Receip, info.Signature);

                yield return Ninja.JumpBack;
            }
            
            // Waits one frame per iteration until Notify clears m_OrderID. That happens on a
            // finished connection, a store failure after any restore, a failed restore or a
            // skipped server error; no timeout applies here.
            while (string.IsNullOrEmpty(m_OrderID) == false)
            {
                yield return null;
            }
        }

        yield return Ninja.JumpToUnity;

        // ダイヤの設定を更新する
        int[] daiya = new int[2] { m_UserCashDaiya, m_UserFreeDaiya };
        // The array is cash then free diamonds from the most recent server purchase response in
        // this component's lifetime, or zeros if none arrived.
        if (call != null)
        {
            call(daiya);
        }

        yield return Ninja.JumpBack;
        yield return null;
    }
	
    /// <summary>
    /// Filled by Notify from each ShopDiamondPurchase response and reported by Action_StoneDecide.
    /// </summary>
    int m_UserCashDaiya = 0;
    int m_UserFreeDaiya = 0;
#endregion
    
#region 通知処理
    
    // 通知用
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // 通知主のデータがある
        if (subject != null && subject.SubjectData != null)
		{
            // サーバー接続管理からの通知
            if (subject is cServerConnectManager)
            {
                // Every SubjectData entry is handled in order, so one notification can carry
                // several commands.
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
				    telvarenDefine.eSendType command = subject.SubjectData[i].Command;
				    switch (command)
				    {
					    case telvarenDefine.eSendType.ConnectFinished:
                            {
                                // Argument[0] carries the connection type; for
                                // ShopDiamondPurchase, Argument[1] carries the response.
                                cServerConnectManager.eConnectType eType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                    		    switch (eType)
                                {
                                   // ショップでダイヤを購入
                                    case cServerConnectManager.eConnectType.ShopDiamondPurchase:
                                    {
                                            cServerConnectManager.cReceiveShopDiamondPurchase result = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveShopDiamondPurchase;
                                            if (result != null)
                                            {
                                                m_UserCashDaiya = result.results.cash_daiya;
                                                m_UserFreeDaiya = result.results.free_daiya;
                                                // The player's diamonds are replaced by the server's
                                                // cash plus free totals, so 100 cash and 20 free
                                                // give 120; the settled receipt is then removed and
                                                // the file rewritten.
                                                cSystem.PrefMgr.UserData.Daiya = m_UserCashDaiya + m_UserFreeDaiya;
                                                
                                                // レシートデータ削除
                                                cSystem.PrefMgr.ReceiptData.Remove(m_OrderID);
                                                cSystem.PrefMgr.ReceiptData.Save();
                                            }
                                            break;
                                    }
                                }
                                
                                // Any finished connection clears m_OrderID, even one of another
                                // type or one with no usable result, which ends the wait in
                                // Action_StoneDecide.
                                m_OrderID = string.Empty;
                                break;
                            }

					    // 通信エラー
					    case telvarenDefine.eSendType.ConnectError:
						    break;
					    
					    // タイムアウトリトライ
					    case telvarenDefine.eSendType.ConnectTimeOut:
						    break;
					    
					    // サーバーのエラー
					    case telvarenDefine.eSendType.ServerError:
                            // This happens only when Connect_StoneDecide asked to skip errors: the
                            // pending request is cleared, the network is unpaused and the
                            // settlement wait is released.
                            if (m_ErrorSkip)
                            {
                                cSystem.ServerMgr.ClearRequest();
                                cSystem.ConnectMgr.PauseNetwork = false;
                                m_OrderID = string.Empty;
                                // Returning false here skips the connection-error check and
                                // base.Notify for this notification.
                                return false;
                            }
						    break;
					    
					    // マスターデータを更新
					    case telvarenDefine.eSendType.MasterUpdate:
						    break;
				    }
                }
            }

            // 購入管理からの通知
            if (subject is cPurchaseManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
				    telvarenDefine.eSendType command = subject.SubjectData[i].Command;
				    switch (command)
				    {
					    case telvarenDefine.eSendType.ConsumePurchaseSucceeded:
                        {
                            // 商品消費成功後の通知
                            
                            // コンシュームした物はフラグを立てておく
                            ReceiptData.SetConsumePurchase(m_OrderID);
                            // The consumed flag is saved before the server request, so a later
                            // settlement of this receipt goes straight to the server instead of
                            // consuming it again.
                            ReceiptData.Save();

                            // レシート情報
						    cReceiptDataInfo.cReceipInfo info = ReceiptData.GetReceiptInfo(m_OrderID);
                            // m_OrderID stays set while the server request runs; the
                            // ConnectFinished case clears it.
                            if (info != null)
                            {
                                //商品受け渡し
                                cSystem.ServerMgr.Connect_ShopDiamondPurchase(this, info.OrderID, info.Receip, info.Signature);
                            }
                            else
                            {
                                // 注文IDのクリア
                                m_OrderID = string.Empty;
                            }
                            
                            Debug.Log("[Info] 消費通知成功 (And)");
                            break;
                        }
					    // A matching error text triggers one restore per product code. The code is
					    // recorded in m_Restore, and the next failure for that product clears
					    // m_OrderID instead: consume fails, restore runs, consume is retried, and
					    // a second failure ends the wait. m_Restore is never cleared, so this
					    // lasts for the component's lifetime.
					    case telvarenDefine.eSendType.ConsumePurchaseFailed:
                        {
                            // 商品消費失敗後の通知 
                            string message = subject.SubjectData[i].Argument[0] as string; // 何のエラーか
                            Debug.Log("[Info] 消費通知失敗 (And/iOS) : " + message);
                            
                            // レシート情報
						    cReceiptDataInfo.cReceipInfo info = ReceiptData.GetReceiptInfo(m_OrderID);
                            
                            // 未購入エラーが入っていたら、その商品はもう一度リストアして
                            // 購入処理まで行うように指示をする。
                            if (m_Restore.ContainsKey(info.ProductCode) == false &&
							    message.Contains("you cannot consume a project that has not been purchased or if you have not first queried your inventory to retreive the purchases.") == true)
                            {
                                // すでにリストアしたよフラグを立てる
                                m_Restore[info.ProductCode] = true;
                                
                                // リストア
                                cSystem.PurchaseMgr.Restore(this, new string[]{info.ProductCode});
                            }
                            else
                            {
                                // 注文IDのクリア
                                m_OrderID = string.Empty;
                            }
                            break;
                        }
                        // After a restore, consumption is retried for the current order's product,
                        // which leads back to ConsumePurchaseSucceeded or ConsumePurchaseFailed.
                        case telvarenDefine.eSendType.RestoreFinished:
                        {
                            // リストアが終了した場合
                            
                            // 商品消費のリクエストを送る
                            Debug.Log("[Info] リストア成功 (And/iOS)");
                            
                            // レシート情報
						    cReceiptDataInfo.cReceipInfo info = ReceiptData.GetReceiptInfo(m_OrderID);
                            
                            // 商品消費
                            cSystem.PurchaseMgr.ConsumePurchase(this, info.ProductCode);
                            break;
                        }
					    // A failed restore gives up on the current receipt, which stays stored for
					    // the next settlement run.
					    case telvarenDefine.eSendType.RestoreFailed:
                        {
                            // リストアが失敗した場合
                            
                            // 注文IDのクリア
                            m_OrderID = string.Empty;
                            break;
                        }
				    }
                }
            }
        }

        // 通信エラーの通知処理
        if (Library.Common.telvarenUtility.CheckNotifyConnectError(subject) == false)
        {
            // 通知中断
            return false;
        }
        
        // 処理継続
        return base.Notify(subject);
    }

#endregion
}
