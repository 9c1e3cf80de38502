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
    /// アクセス:ClubGameEnd(クラブ画面-練習試合-終了)
    /// </summary>
    public sealed class cReceiveClubGameEnd : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Reply body of ClubGameEnd. recaverage is a float here, while ClubGameStart holds it as
        /// an int, so it must not be copied across without converting. typeblk1 to typeblk3 are int
        /// in this reply. money is the amount earned in this game, not the new total.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// クラブプレイヤー情報
            /// </summary>
            public sealed class cBallPlayers
            {
                /// <summary>
                /// プレイヤーID
                /// </summary>
                public int id { get; private set; }

                /// <summary>
                /// 能力値 パワー レベル
                /// </summary>
                public int lvpow { get; private set; }

                /// <summary>
                /// 能力値 パワー 経験値
                /// </summary>
                public int exppow { get; private set; }

                /// <summary>
                /// 能力値 テクニック レベル
                /// </summary>
                public int lvtec { get; private set; }

                /// <summary>
                /// 能力値 テクニック 経験値
                /// </summary>
                public int exptec { get; private set; }

                /// <summary>
                /// 能力値 走力 レベル
                /// </summary>
                public int lvrun { get; private set; }

                /// <summary>
                /// 能力値 走力 経験値
                /// </summary>
                public int exprun { get; private set; }

                /// <summary>
                /// 能力値 守備力 レベル
                /// </summary>
                public int lvfst { get; private set; }

                /// <summary>
                /// 能力値 守備力 経験値
                /// </summary>
                public int expfst { get; private set; }

                /// <summary>
                /// 能力値 ブレイク レベル
                /// </summary>
                public int lvbrk { get; private set; }

                /// <summary>
                /// 能力値 ブレイク 経験値
                /// </summary>
                public int expbrk { get; private set; }

                /// <summary>
                /// 能力値 スタミナ レベル
                /// </summary>
                public int lvsta { get; private set; }

                /// <summary>
                /// 能力値 スタミナ 経験値
                /// </summary>
                public int expsta { get; private set; }

                /// <summary>
                /// 球種 ブロック球種1の球種情報
                /// </summary>
                public int typeblk1 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種1の球種レベル
                /// </summary>
                public int lvblk1 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種2の球種情報
                /// </summary>
                public int typeblk2 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種2の球種レベル
                /// </summary>
                public int lvblk2 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種3の球種情報
                /// </summary>
                public int typeblk3 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種3の球種レベル
                /// </summary>
                public int lvblk3 { get; private set; }
                
                /// <summary>
                /// 成績 打席数
                /// </summary>
                public int recbats { get; private set; }

                /// <summary>
                /// 成績 安打
                /// </summary>
                public int rechit { get; private set; }

                /// <summary>
                /// 成績 本塁打
                /// </summary>
                public int rechomerun { get; private set; }

                /// <summary>
                /// 成績 打率
                /// </summary>
                public float recaverage { get; private set; }

                /// <summary>
                /// 成績 投球数
                /// </summary>
                public int recpitchcount { get; private set; }

                /// <summary>
                /// 成績 自責点
                /// </summary>
                public int recearnedrun { get; private set; }
            }

            /// <summary>
            /// クラブマネージャー情報
            /// </summary>
            public sealed class cManagers
            {
                /// <summary>
                /// マネージャーID
                /// </summary>
                public int id { get; private set; }

                /// <summary>
                /// 能力値 井屋 レベル
                /// </summary>
                public int lviya { get; private set; }

                /// <summary>
                /// 能力値 井屋 経験値
                /// </summary>
                public int expiya { get; private set; }

                /// <summary>
                /// 能力値 大上 レベル
                /// </summary>
                public int lvoue { get; private set; }

                /// <summary>
                /// 能力値 大上 経験値
                /// </summary>
                public int expoue { get; private set; }

                /// <summary>
                /// 能力値 佐伯 レベル
                /// </summary>
                public int lvsid { get; private set; }

                /// <summary>
                /// 能力値 佐伯 経験値
                /// </summary>
                public int expsid { get; private set; }

                /// <summary>
                /// 能力値 貴崎 レベル
                /// </summary>
                public int lvkia { get; private set; }

                /// <summary>
                /// 能力値 貴崎 経験値
                /// </summary>
                public int expkia { get; private set; }

                /// <summary>
                /// 能力値 財前 レベル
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
            public sealed class cEventsInfo
            {
                /// <summary>
                /// イベント種別
                /// </summary>
                public int type { get; private set; }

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
            /// クラブプレイヤー情報
            /// </summary>
            public cBallPlayers[] club_ballplayers { get; private set; }

            /// <summary>
            /// クラブマネージャー情報
            /// </summary>
            public cManagers[] club_managers { get; private set; }

            /// <summary>
            /// 庭球補正値（赤）
            /// </summary>
            public int redvalue { get; private set; }

            /// <summary>
            /// 庭球補正値（桃）
            /// </summary>
            public int pinkvalue { get; private set; }

            /// <summary>
            /// 対戦NPCレベル判定結果
            /// </summary>
            public int cpulevelresult { get; private set; }

            /// <summary>
            /// 大上補正
            /// </summary>
            public int oue_hosei { get; private set; }

            /// <summary>
            /// 財前補正
            /// </summary>
            public int zai_hosei { get; private set; }

            /// <summary>
            /// 獲得金額
            /// </summary>
            public int money { get; private set; }
        }
    }
}
