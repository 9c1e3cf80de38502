/*
 * Describes the reply to receiving presents. The results object wraps a single cResultInfoInfo in
 * its result property. That object holds the received and failed presents, counts of successes,
 * overflows and expirations, the diamond and money values, the jidou_ballplayers, jidou_managers
 * and jidou_moneys arrays, and two overflow flags stored as integers. cErrorPresentsInfo extends
 * cReceivedPresentsInfo with an error_code, so entries in both present arrays share the
 * description, icon and appearance fields.
 */
using UnityEngine;

public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
    /// <summary>
    /// アクセス:PresentReceive(プレゼント-受領)
    /// </summary>
    public sealed class cReceivePresentReceive : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Because of the extra cResultInfoInfo layer, callers must read results.result to reach
        /// any field. cReceivedPresentsInfo is not sealed and its description setter is protected,
        /// which lets cErrorPresentsInfo derive from it and set description. Every entry in
        /// error_presents is also a cReceivedPresentsInfo, so code that takes the base type accepts
        /// either kind. Reading error_code requires an entry typed as cErrorPresentsInfo.
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// 受信品
            /// </summary>
            public sealed class cResultInfoInfo
            {
                /// <summary>
                /// プレゼント情報
                /// </summary>
                public class cReceivedPresentsInfo : cIdNameNum
                {
                    /// <summary>
                    /// 説明文
                    /// </summary>
                    public string description { get; protected set; }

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
                /// エラープレゼント情報
                /// </summary>
                public sealed class cErrorPresentsInfo : cReceivedPresentsInfo
                {
                    /// <summary>
                    /// エラーコード
                    /// </summary>
                    public int error_code { get; private set; }
                }

                /// <summary>
                /// 受領状態情報
                /// </summary>
                public class cReceiveStatusInfo
                {
                    /// <summary>
                    /// 受領成功数
                    /// </summary>
                    public int success { get; private set; }

                    /// <summary>
                    /// オーバーフロー数
                    /// </summary>
                    public int overflow { get; private set; }
                    
                    /// <summary>
                    /// 期限切れ数
                    /// </summary>
                    public int expiration { get; private set; }
                }

                /// <summary>
                /// 受領プレゼント情報
                /// </summary>
                public cReceivedPresentsInfo[] received_presents { get; private set; }

                /// <summary>
                /// エラープレゼント情報
                /// </summary>
                public cErrorPresentsInfo[] error_presents { get; private set; }

                /// <summary>
                /// 受領状態情報
                /// </summary>
                public cReceiveStatusInfo receive_status { get; private set; }
                
                /// <summary>
                /// 所持おもい
                /// </summary>
                public int diamond { get; private set; }

                /// <summary>
                /// 所持金
                /// </summary>
                public int money { get; private set; }
                
                /// <summary>
                /// 更新：自動生成で所持したプレイヤー情報
                /// </summary>
                public cJidouPlayerInfo[] jidou_ballplayers { get; private set; }
                
                /// <summary>
                /// 更新：自動生成で所持したマネージャー情報
                /// </summary>
                public cJidouManagerInfo[] jidou_managers { get; private set; }
                
                /// <summary>
                /// 更新：自動転換お金情報
                /// </summary>
                public cMoneyInfo[] jidou_moneys { get; private set; }

                /// <summary>
                /// 指導選手オーバーフローフラグ
                /// </summary>
                public int ballplayer_over_flag { get; private set; }
                
                /// <summary>
                /// マネージャーオーバーフローフラグ
                /// </summary>
                public int manager_over_flag { get; private set; }
            }

            /// <summary>
            /// 受信品
            /// </summary>
            public cResultInfoInfo result { get; private set; }
        }
    }
}
