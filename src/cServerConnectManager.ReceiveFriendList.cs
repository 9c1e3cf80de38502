/*
 * Describes the friend list reply, whose results group users into three arrays of the shared
 * cFriendUserInfo type: friends, request_friends and requested_friends.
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
    /// アクセス:FriendList(フレンド-リスト)
    /// </summary>
    public sealed class cReceiveFriendList : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// All three arrays share one element type, so code that reads a cFriendUserInfo works on
        /// entries taken from any of them.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// フレンド情報
            /// </summary>
            public cFriendUserInfo[] friends { get; private set; }
            
            /// <summary>
            /// フレンド申請情報
            /// </summary>
            public cFriendUserInfo[] request_friends { get; private set; }
            
            /// <summary>
            /// フレンド要求情報
            /// </summary>
            public cFriendUserInfo[] requested_friends { get; private set; }
        }
    }
}
