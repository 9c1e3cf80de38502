/*
 * Describes the reply to a friend search. Unlike the random search, each found user is a
 * cUserInfo, which extends cFriendUserInfo with a state value of type
 * telvarenDefine.eFriendApplyType.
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
    /// アクセス:FriendSearch(フレンド-検索)
    /// </summary>
    public sealed class cReceiveFriendSearch : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Nesting cUserInfo here keeps the extra state field local to this reply. A cUserInfo can
        /// still be passed anywhere a cFriendUserInfo is expected.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// 検索結果ユーザー情報
            /// </summary>
            public sealed class cUserInfo : cFriendUserInfo
            {
                /// <summary>
                /// フレンド状態
                /// </summary>
                public telvarenDefine.eFriendApplyType state { get; private set; }
            }

            /// <summary>
            /// ユーザー情報
            /// </summary>
            public cUserInfo[] users { get; private set; }
        }
    }
}
