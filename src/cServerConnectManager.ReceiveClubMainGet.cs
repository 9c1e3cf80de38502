/*
 * Declares the data shape of the club screen reply: club level and experience, money, kiai,
 * stamina (KP) details, the current action and its KP cost, an event list, several integer flags
 * and the captain player id. The nested cKpInfo turns its raw last_update_at string into a
 * DateTime through LastUpdateAt, and uses the server's current date when that string is missing or
 * is the all-zero placeholder. Every property in this file has a private setter except
 * last_update_at, which is publicly settable, so it can be replaced after the object is built.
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
    /// アクセス:ClubMainGet(クラブ画面取得)
    /// </summary>
    public sealed partial class cReceiveClubMainGet : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public sealed partial class cResultInfo
        {
            /// <summary>
            /// 体力情報
            /// </summary>
            public sealed class cKpInfo
            {
                /// <summary>
                /// 最大KP
                /// </summary>
                public int max_kp { get; private set; }
                
                /// <summary>
                /// 自動回復後のKP
                /// </summary>
                public int last_kp { get; private set; }
                
                /// <summary>
                /// 最終更新日
                /// </summary>
                public string last_update_at { get; set; }
                
                /// <summary>
                /// Converts last_update_at on every read and caches nothing, so a value assigned
                /// through the public setter shows up on the next read. The fallback branches call
                /// cSystem.GetServerDate() again each time, so two reads of a missing timestamp can
                /// return different moments.
                /// </summary>
                public DateTime LastUpdateAt
                {
                    get
                    {
                        // The null test must come first, because calling Equals on a null string
                        // throws NullReferenceException. A missing timestamp is treated as the
                        // current server date.
                        if (last_update_at == null) return cSystem.GetServerDate();
                        // Only this exact all-zero text is caught here. Any other unusable form,
                        // such as an empty string or a date without its time part, falls through
                        // to the conversion below.
                        if (last_update_at.Equals("0000-00-00 00:00:00")) return cSystem.GetServerDate();

                        // A real timestamp is passed to cUnixTimeUtility.ConvertToDateTime. There
                        // is no try block here, so any exception the converter raises on
                        // unexpected text reaches the caller of LastUpdateAt.
                        return cUnixTimeUtility.ConvertToDateTime(last_update_at);
                    }
                }
            }
            
            /// <summary>
            /// アクション情報
            /// </summary>
            public sealed class cActionInfo
            {
                /// <summary>
                /// アクションコード
                /// </summary>
                public telvarenDefine.eActionCodeType code { get; private set; }

                /// <summary>
                /// 消費KP
                /// </summary>
                public int kp { get; private set; }
            }

            /// <summary>
            /// イベント情報
            /// </summary>
            public sealed class cEventInfo
            {
                /// <summary>
                /// イベントタイプ
                /// </summary>
                public telvarenDefine.eEventType type { get; private set; }

                /// <summary>
                /// イベントタイトル
                /// </summary>
                public string title { get; private set; }

                /// <summary>
                /// イベントストーリー
                /// </summary>
                public string script { get; private set; }
            }

            /// <summary>
            /// 球団レベル
            /// </summary>
            public int lv { get; private set; }

            /// <summary>
            /// 経験値
            /// </summary>
            public int exp { get; private set; }
            
            /// <summary>
            /// 次の経験値
            /// </summary>
            public int next_exp { get; private set; }
            
            /// <summary>
            /// 体力情報
            /// </summary>
            public cKpInfo kp { get; private set; }
            
            /// <summary>
            /// 所持金
            /// </summary>
            public int money { get; private set; }

            /// <summary>
            /// 所持おもい
            /// </summary>
            public int kiai { get; private set; }
            
            /// <summary>
            /// 年間プレイ日数
            /// </summary>
            public int play_years { get; private set; }

            /// <summary>
            /// クラブ画面説明時日付
            /// </summary>
            public string date { get; private set; }

            /// <summary>
            /// クラブ画面説明時ストーリー
            /// </summary>
            public string script { get; private set; }

            /// <summary>
            /// アクション情報
            /// </summary>
            public cActionInfo action { get; private set; }

            /// <summary>
            /// イベント情報
            /// </summary>
            public cEventInfo[] events { get; private set; }

            /// <summary>
            /// 入学ビデオ再生フラグ
            /// </summary>
            public int nyugaku_flag { get; private set; }

            /// <summary>
            /// 名門ビデオ初回再生フラグ
            /// </summary>
            public int meimonfirst_flag { get; private set; }

            /// <summary>
            /// 本日の県変更フラグ
            /// </summary>
            public int prefecturechange_flag { get; private set; }

            /// <summary>
            /// 必殺技所持数制限解除フラグ
            /// </summary>
            public int hissatu_multi_flag { get; private set; }

            /// <summary>
            /// 保有可能フレンド数
            /// </summary>
            public int max_friend { get; private set; }

            /// <summary>
            /// プレイヤー情報
            /// </summary>
            public int captain_ballplayer_id { get; private set; }
        }
    }
}
