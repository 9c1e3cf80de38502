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
    /// アクセス:FriendRemove(フレンド-解除)
    /// </summary>
    public sealed class cReceiveFriendRemove : cReceiveItem
    {
        /// <summary>
        /// 結果 true:成功 false:失敗
        /// </summary>
        public bool result { get; private set; }
    }
}
