using UnityEngine;

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:FriendRequest(フレンド-要求)
    /// </summary>
    public sealed class cReceiveFriendRequest : cReceiveItem
    {
        /// <summary>
        /// 結果 true:成功 false:失敗
        /// </summary>
        public bool result { get; private set; }
    }
}
