/*
 * Describes the reply to starting training at a club facility: a results object that carries an
 * integer event_id and a ckind flag, which is kept as a string.
 */
using UnityEngine;

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:ClubTrainingStart(クラブ画面-各練習場-開始)
    /// </summary>
    public sealed class cReceiveClubTrainingStart : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Holds the two reply values, and both have private setters.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// イベントID
            /// </summary>
            public int event_id { get; private set; }

            /// <summary>
            /// アシストキャンセルフラグ
            /// </summary>
            public string ckind { get; private set; }
        }
    }
}
