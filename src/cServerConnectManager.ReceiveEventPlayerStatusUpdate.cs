using UnityEngine;

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:EventPlayerStatusUpdate(イベント-選手状態更新)
    /// </summary>
    public sealed class cReceiveEventPlayerStatusUpdate : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Reply body of EventPlayerStatusUpdate. It has the same player layout as the
        /// ClubTrainingEnd entries, with typeblk as object, but without injury or strength fields,
        /// so a status update does not report injury state.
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
            }

            /// <summary>
            /// クラブプレイヤー情報
            /// </summary>
            public cClubBallPlayerInfo[] club_ballplayers { get; private set; }

            /// <summary>
            /// 庭球補正値（赤）
            /// </summary>
            public int redvalue { get; private set; }

            /// <summary>
            /// 庭球補正値（桃）
            /// </summary>
            public int pinkvalue { get; private set; }
        }
    }
}
