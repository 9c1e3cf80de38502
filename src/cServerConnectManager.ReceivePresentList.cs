/*
 * Describes the pending present list reply: a presents array plus total_count. Each entry carries
 * raw posted_at and limit_date strings, both publicly settable, and the PostedAt and LimitDate
 * getters turn them into DateTime values. When either string is null or the all-zero placeholder,
 * its getter uses its own fixed fallback instead. PostedAt uses an early fallback and LimitDate a
 * late one, so a missing limit compares as later than the present time.
 */
using UnityEngine;
using System;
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
    /// アクセス:PresentList(プレゼント-リスト)
    /// </summary>
    public sealed class cReceivePresentList : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        public sealed class cResultInfo
        {
            /// <summary>
            /// プレゼント情報
            /// </summary>
            public sealed class cPresentsInfo : cIdNameNum
            {
                /// <summary>
                /// プレゼント贈呈日時
                /// </summary>
                public DateTime PostedAt
                {
                    // Recomputed on every read, so a new posted_at assigned through the public
                    // setter is seen on the next read.
                    get
                    {
                        // Null is checked before Equals, because Equals would throw on a null
                        // reference.
                        if( posted_at == null ) return cUnixTimeUtility.ConvertToDateTime("1992/2/16 00:00:00");
                        // Only the exact all-zero text is caught here. An empty string still
                        // reaches the converter.
                        if( posted_at.Equals("0000-00-00 00:00:00") ) return cUnixTimeUtility.ConvertToDateTime("1992/2/16 00:00:00");
                        return cUnixTimeUtility.ConvertToDateTime(posted_at);
                    }
                }

                /// <summary>
                /// 受領期限
                /// </summary>
                public DateTime LimitDate
                {
                    // Follows the same pattern as PostedAt, but limit_date has its own, much later
                    // fallback value.
                    get
                    {
                        // A missing limit gets the late fallback, so any check of LimitDate
                        // against the current time finds the limit still ahead.
                        if( limit_date == null ) return cUnixTimeUtility.ConvertToDateTime("2200/1/1 00:00:00");
                        // The all-zero placeholder is treated the same as null. Every other string
                        // is converted as it is.
                        if( limit_date.Equals("0000-00-00 00:00:00") ) return cUnixTimeUtility.ConvertToDateTime("2200/1/1 00:00:00");
                        return cUnixTimeUtility.ConvertToDateTime(limit_date);
                    }
                }

                /// <summary>
                /// 説明文
                /// </summary>
                public string description { get; private set; }

                /// <summary>
                /// 受領期限
                /// </summary>
                public string limit_date { get; set; }

                /// <summary>
                /// プレゼント贈呈日時
                /// </summary>
                public string posted_at { get; set; }
                
                /// <summary>
                /// プレゼントアイコン
                /// </summary>
                public cResourceInfo icon_resource { get; set; }
                
                /// <summary>
                /// キャラクター外見
                /// </summary>
                public cBallPlayerInfo ballplayer_appearance { get; set; }
                
                /// <summary>
                /// マネージャー外見
                /// </summary>
                public cManagerInfo manager_appearance { get; set; }
            }

            /// <summary>
            /// プレゼント情報
            /// </summary>
            public cPresentsInfo[] presents { get; private set; }
            
            /// <summary>
            /// プレゼント総数
            /// </summary>
            public int total_count { get; set; }
        }
    }
}
