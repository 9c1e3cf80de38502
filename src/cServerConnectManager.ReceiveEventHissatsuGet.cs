/*
 * Describes the reply to a special-move question event, whose results hold a single integer
 * success flag.
 */
using UnityEngine;

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:EventHissatsuGet(イベント-必殺技問答)
    /// </summary>
    public sealed class cReceiveEventHissatsuGet : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }
        
        /// <summary>
        /// success_flag is stored as an int rather than a bool.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// 必殺技取得成功フラグ
            /// </summary>
            public int success_flag { get; private set; }
        }
    }
}
