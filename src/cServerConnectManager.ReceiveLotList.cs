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
    /// アクセス:LotList(くじ-リスト)
    /// </summary>
    public sealed partial class cReceiveLotList : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// 受信品
        /// </summary>
        public sealed partial class cResultInfo
        {
            /// <summary>
            /// くじ情報
            /// </summary>
            public sealed partial class cGachasInfo
            {
                /// <summary>
                /// くじID
                /// </summary>
                public int id { get; private set; }    
                
                /// <summary>
                /// ガシャタイプ
                /// </summary>
                public int type { get; private set; }        
                
                /// <summary>
                /// ガシャ画面の煽り文
                /// </summary>
                public string aori { get; private set; }        
                
                /// <summary>
                /// ガシャ画面の文字色
                /// </summary>
                public string text_color { get; private set; }        
                
                /// <summary>
                /// ガシャ開始時間
                /// </summary>
                public string kikan_start { get; set; }
                
                /// <summary>
                /// ガシャ終了時間 
                /// </summary>
                public string kikan_end { get; set; }          
                
                /// <summary>
                /// おもい
                /// </summary>
                public cUseItemInfo use_daiya { get; private set; }
                
                /// <summary>
                /// ライブチケット
                /// </summary>
                public cUseItemInfo use_sticket { get; private set; }
                
                /// <summary>
                /// マスターチケット
                /// </summary>
                public cUseItemInfo use_mticket { get; private set; }
                
                /// <summary>
                /// スキルポイント
                /// </summary>
                public cUseItemInfo use_fp { get; private set; }
                
                /// <summary>
                /// くじバナー画像DLとリソースファイル
                /// </summary>
                public cResourceInfo banner_resource { get; private set; }    
            }
            
            /// <summary>
            /// ガシャ情報
            /// </summary>
            public cGachasInfo[] gacha_data { get; private set; }
            
            /// <summary>
            /// 現在のユーザー使用しているダイヤ所持数
            /// </summary>
            public int diamond { get; private set; }
            
            /// <summary>
            /// 現在使用しているライブチケット所持数
            /// </summary>
            public int stickets { get; private set; }
            
            /// <summary>
            /// 現在使用してるマスターチケット所持数
            /// </summary>
            public int mtickets { get; private set; }
            
            /// <summary>
            /// 現在のスキルポイント所持数
            /// </summary>
            public int fp { get; private set; }            
            
        }
    }
}
