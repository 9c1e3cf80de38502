using UnityEngine;
using MiniJSON;
using LitJson;
using Library;
using Library.Net;
using Library.System;
using Library.Common;
using Library.DesignPattern;
using Library.Xml;

public partial class cServerConnectManager : cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:ClubTrainingEnd(クラブ画面-各練習場-終了)
    /// </summary>
    public sealed class cReceiveClubTrainingEnd : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Reply body of ClubTrainingEnd. Each player or manager entry carries a level and
        /// experience value per ability, with the same field names used in other replies. typeblk1
        /// to typeblk3 are object here but int in ClubGameEnd, so their JSON type can differ
        /// between replies. injury_players and break_machines are separate lists keyed by id and
        /// machine_id, independent of club_ballplayers.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// クラブプレイヤー情報
            /// </summary>
            public sealed class cClubBallPlayerInfo
            {
                /// <summary>
                /// キャラクターID
                /// </summary>
                public int id { get; private set; }

                /// <summary>
                /// 能力値 パワー Lv
                /// </summary>
                public int lvpow { get; private set; }

                /// <summary>
                /// 能力値 パワー 経験値
                /// </summary>
                public int exppow { get; private set; }

                /// <summary>
                /// 能力値 テクニック Lv
                /// </summary>
                public int lvtec { get; private set; }

                /// <summary>
                /// 能力値 テクニック 経験値
                /// </summary>
                public int exptec { get; private set; }

                /// <summary>
                /// 能力値 走力 Lv
                /// </summary>
                public int lvrun { get; private set; }

                /// <summary>
                /// 能力値 走力 経験値
                /// </summary>
                public int exprun { get; private set; }

                /// <summary>
                /// 能力値 守備力 Lv
                /// </summary>
                public int lvfst { get; private set; }

                /// <summary>
                /// 能力値 守備力 経験値
                /// </summary>
                public int expfst { get; private set; }

                /// <summary>
                /// 能力値 ブレイク Lv
                /// </summary>
                public int lvbrk { get; private set; }

                /// <summary>
                /// 能力値 ブレイク 経験値
                /// </summary>
                public int expbrk { get; private set; }

                /// <summary>
                /// 能力値 スタミナ Lv
                /// </summary>
                public int lvsta { get; private set; }

                /// <summary>
                /// 能力値 スタミナ 経験値
                /// </summary>
                public int expsta { get; private set; }

                /// <summary>
                /// 球種 ブロック球種1の球種情報
                /// </summary>
                public object typeblk1 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種1レベル
                /// </summary>
                public int lvblk1 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種2の球種情報
                /// </summary>
                public object typeblk2 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種2レベル
                /// </summary>
                public int lvblk2 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種3の球種情報
                /// </summary>
                public object typeblk3 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種3レベル
                /// </summary>
                public int lvblk3 { get; private set; }

                /// <summary>
                /// プレイヤーの状態 負傷フラグ
                /// </summary>
                public bool injury { get; private set; }

                /// <summary>
                /// プレイヤーの状態 負傷予定週
                /// </summary>
                public int injuryweek { get; private set; }

                /// <summary>
                /// プレイヤーの状態 体力
                /// </summary>
                public int strength { get; private set; }
            }

            /// <summary>
            /// クラブマネージャー情報
            /// </summary>
            public sealed class cClubManagerInfo
            {
                /// <summary>
                /// マネージャー固有番号
                /// </summary>
                public int id { get; private set; }

                /// <summary>
                /// 能力値 井屋 Lv
                /// </summary>
                public int lviya { get; private set; }

                /// <summary>
                /// 能力値 井屋 経験値
                /// </summary>
                public int expiya { get; private set; }

                /// <summary>
                /// 能力値 大上 Lv
                /// </summary>
                public int lvoue { get; private set; }

                /// <summary>
                /// 能力値 大上 経験値
                /// </summary>
                public int expoue { get; private set; }

                /// <summary>
                /// 能力値 佐伯 Lv
                /// </summary>
                public int lvsid { get; private set; }

                /// <summary>
                /// 能力値 佐伯 経験値
                /// </summary>
                public int expsid { get; private set; }

                /// <summary>
                /// 能力値 貴崎 Lv
                /// </summary>
                public int lvkia { get; private set; }

                /// <summary>
                /// 能力値 貴崎 経験値
                /// </summary>
                public int expkia { get; private set; }

                /// <summary>
                /// 能力値 財前 Lv
                /// </summary>
                public int lvzai { get; private set; }

                /// <summary>
                /// 能力値 財前 経験値
                /// </summary>
                public int expzai { get; private set; }
            }

            /// <summary>
            /// イベント情報
            /// </summary>
            public sealed class cEventInfo
            {
                /// <summary>
                /// イベントタイプ
                /// </summary>
                public telvarenDefine.eEventType type { get; private set; }

                /// <summary>
                /// イベントタイトル
                /// </summary>
                public string title { get; private set; }

                /// <summary>
                /// イベントストーリー
                /// </summary>
                public string script { get; private set; }
            }

            /// <summary>
            /// クラブプレイヤー状態情報
            /// </summary>
            public sealed class cInjuryInfo
            {
                /// <summary>
                /// 選手ID
                /// </summary>
                public int id { get; private set; }

                /// <summary>
                /// プレイヤーの状態 負傷フラグ
                /// </summary>
                public bool injury { get; private set; }

                /// <summary>
                /// プレイヤーの状態 負傷予定週
                /// </summary>
                public int injury_week { get; private set; }
            }
            
            /// <summary>
            /// 学校施設状態情報
            /// </summary>
            public sealed class cBreakMachineInfo
            {
                /// <summary>
                /// 破壊情報ID
                /// </summary>
                public int machine_id { get; private set; }

                /// <summary>
                /// 強化効果タイプ
                /// </summary>
                public int effect_type { get; private set; }
            }

            /// <summary>
            /// クラブプレイヤー情報
            /// </summary>
            public cClubBallPlayerInfo[] club_ballplayers { get; private set; }

            /// <summary>
            /// クラブマネージャー情報
            /// </summary>
            public cClubManagerInfo[] club_managers { get; private set; }

            /// <summary>
            /// イベント情報
            /// </summary>
            public cEventInfo[] events { get; private set; }

            /// <summary>
            /// 指導補正名将番号
            /// </summary>
            public int sid_hosei { get; private set; }

            /// <summary>
            /// 庭球補正値（赤）
            /// </summary>
            public int redvalue { get; private set; }

            /// <summary>
            /// 庭球補正値（桃）
            /// </summary>
            public int pinkvalue { get; private set; }
            
            /// <summary>
            /// プレイヤーの状態 負傷情報
            /// </summary>
            public cInjuryInfo[] injury_players { get; private set; }
            
            /// <summary>
            /// 学校施設状態情報
            /// </summary>
            public cBreakMachineInfo[] break_machines { get; private set; }
        }
    }
}
