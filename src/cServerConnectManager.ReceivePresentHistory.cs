/*
 * Describes the present history reply: a list of presents, each extending cIdNameNum with a
 * description, a raw date string, an icon resource and player or manager appearance data.
 * ReceiveDate converts the date string into a DateTime, and uses a fixed fallback timestamp when
 * the string is missing or is the all-zero placeholder.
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
    /// アクセス:PresentHistory(プレゼント-履歴)
    /// </summary>
    public sealed class cReceivePresentHistory : cReceiveItem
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
                /// 受領日
                /// </summary>
                public DateTime ReceiveDate
                {
                    // Parses date again on every read and caches nothing.
                    get
                    {
                        // Null has to be tested before Equals, which would otherwise throw. A
                        // missing date becomes the fixed fallback, and that fallback is itself
                        // parsed through the same converter.
                        if( date == null ) return cUnixTimeUtility.ConvertToDateTime("2016/1/1 00:00:00");
                        // The exact all-zero placeholder gets the same fallback. Any other text,
                        // including an empty string, goes on to the conversion.
                        if( date.Equals("0000-00-00 00:00:00") ) return cUnixTimeUtility.ConvertToDateTime("2016/1/1 00:00:00");
                        return cUnixTimeUtility.ConvertToDateTime(date);
                    }
                }

                /// <summary>
                /// 説明文
                /// </summary>
                public string description { get; private set; }

                /// <summary>
                /// 受領日
                /// </summary>
                public string date { get; private set; }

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
        }
    }
}
