/*
 * Describes the reply to a random friend search: results hold a users array of cFriendUserInfo,
 * the same element type the friend list reply uses.
 */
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
    /// アクセス:FriendRandomSearch(フレンド-検索ランダム)
    /// </summary>
    public sealed class cReceiveFriendRandomSearch : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Holds only the users array, and its setter is private.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// ユーザー情報
            /// </summary>
            public cFriendUserInfo[] users { get; private set; }
        }
    }
}
