/*
 * Describes the reply to an item question event: results give the item kind as an integer item_id
 * and the quantity as num.
 */
using UnityEngine;

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:EventItemGet(イベント-アイテム問答)
    /// </summary>
    public sealed class cReceiveEventItemGet : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }
        
        /// <summary>
        /// Both values are integers with private setters.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// アイテムの種類
            /// </summary>
            public int item_id { get; private set; }

            /// <summary>
            /// アイテム個数
            /// </summary>
            public int num { get; private set; }
        }
    }
}
