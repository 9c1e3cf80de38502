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
    /// アクセス:ClubGameStart(クラブ画面-練習試合-開始)
    /// </summary>
    public sealed class cReceiveClubGameStart : cReceiveItem
    {
        /// <summary>
        /// 受信品
        /// </summary>
        public cResultInfo results { get; private set; }

        /// <summary>
        /// Reply body of ClubGameStart. order and teammember are typed cOrderInfo and
        /// cTeammemberInfo, not the nested cOrder and cTeammember declared here, so the nested
        /// classes are not what these arrays deserialize into. Per its comment, colordata arrives
        /// already split on "^".
        /// </summary>
        public sealed class cResultInfo
        {
            /// <summary>
            /// イベント情報
            /// </summary>
            public sealed class cEventsInfo
            {
                /// <summary>
                /// イベント種別
                /// </summary>
                public int type { get; private set; }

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
            /// オーダー情報
            /// </summary>
            public sealed class cOrder
            {
                /// <summary>
                /// キャラクター番号
                /// </summary>
                public int charactorid { get; private set; }

                /// <summary>
                /// 打順
                /// </summary>
                public int battingorder { get; private set; }

                /// <summary>
                /// 希望ポジション
                /// </summary>
                public int mainposition { get; private set; }
            }
            
            /// <summary>
            /// 色情報
            /// </summary>
            public sealed class cEditStatus
            {
                /// <summary>
                /// 配色データ(16進数)
                /// 「^」区切り
                /// </summary>
                public string[] colordata { get; private set; }

                /// <summary>
                /// 帽子ロゴ
                /// </summary>
                public string headlogo { get; private set; }

                /// <summary>
                /// 胸ロゴ
                /// </summary>
                public string chestlogo { get; private set; }

                /// <summary>
                /// ユニフォーム袖のライン
                /// </summary>
                public int uniformlinetype { get; private set; }

                /// <summary>
                /// パンツのライン
                /// </summary>
                public int pantslinetype { get; private set; }
                
                /// <summary>
                /// 配色データの初期化
                /// </summary>
                public void ColorDataInit()
                {
                }
            }
            
            /// <summary>
            /// チームメンバー情報
            /// </summary>
            public sealed class cTeammember : cIdName
            {
                /// <summary>
                /// Copies every field of this team member into a new cCharactorDataJson.Parameta
                /// and returns it, so changes to the result do not touch this object. sotaiId is
                /// always 0. All Now* in-match counters and Bonus* tallies start at 0, so the
                /// returned data begins a match with empty match statistics. When a field is added
                /// to this class, it must also be added here or it is silently dropped.
                /// </summary>
                public cCharactorDataJson.Parameta SetJsonParameta()
                {
                    // Each call builds a fresh object, so calling it twice gives two independent
                    // copies.
                    cCharactorDataJson.Parameta parameta = new cCharactorDataJson.Parameta();
                    parameta.Id = this.id;
                    // sotaiId has no source field in this reply and is fixed at 0.
                    parameta.sotaiId = 0;
                    parameta.Familyname = this.familyname;
                    parameta.Name = this.name;
                    parameta.FamilynameY = this.familynamey;
                    parameta.NameY = this.namey;
                    parameta.Rare = this.rare;
                    parameta.Number = this.number;
                    parameta.Strength = this.strength;
                    parameta.Tension = this.tension;
                    parameta.Year = this.year;
                    parameta.Injury = this.injury;
                    parameta.InjuryWeek = this.injuryweek;
                    parameta.Pittingdominant = this.pittingdominant;
                    parameta.Battingdominant = this.battingdominant;
                    parameta.Pitchingmotion = this.pitchingmotion;
                    parameta.Battingmotion = this.battingmotion;
                    parameta.Mainposition = this.mainposition;
                    parameta.Pitchtype = this.pitchtype;
                    parameta.Basepow = this.basepow;
                    parameta.Basetec = this.basetec;
                    parameta.Baserun = this.baserun;
                    parameta.Basefst = this.basefst;
                    parameta.Basebrk = this.basebrk;
                    parameta.Basesta = this.basesta;
                    parameta.Maxpow = this.maxpow;
                    parameta.Maxtec = this.maxtec;
                    parameta.Maxrun = this.maxrun;
                    parameta.Maxfst = this.maxfst;
                    parameta.Maxbrk = this.maxbrk;
                    parameta.Maxsta = this.maxsta;
                    parameta.Typeblk1 = this.typeblk1;
                    parameta.Typeblk2 = this.typeblk2;
                    parameta.Typeblk3 = this.typeblk3;
                    parameta.Skill = this.skill;
                    parameta.Finisher = this.finisher;
                    parameta.Body = this.body;
                    parameta.Eye = this.eye;
                    parameta.Eyebro = this.eyebro;
                    parameta.Nose = this.nose;
                    parameta.Mouth = this.mouth;
                    parameta.Ear = this.ear;
                    parameta.Hair = this.hair;
                    parameta.Skin = this.skin;
                    parameta.Grab = this.grab;
                    parameta.Equip = this.equip;
                    parameta.Lvunit = this.lvunit;
                    parameta.Lvpow = this.lvpow;
                    parameta.Lvtec = this.lvtec;
                    parameta.Lvrun = this.lvrun;
                    parameta.Lvfst = this.lvfst;
                    parameta.Lvbrk = this.lvbrk;
                    parameta.Lvsta = this.lvsta;
                    parameta.Lvblk1 = this.lvblk1;
                    parameta.Lvblk2 = this.lvblk2;
                    parameta.Lvblk3 = this.lvblk3;
                    parameta.Lvstart = this.lvstart;
                    parameta.Lvskill = this.lvskill;
                    parameta.Lvfinisher = this.lvfinisher;
                    parameta.Exppow = this.exppow;
                    parameta.Exprun = this.exprun;
                    parameta.Exptec = this.exptec;
                    parameta.Expfst = this.expfst;
                    parameta.Expbrk = this.expbrk;
                    parameta.Expsta = this.expsta;
                    parameta.Recbats = this.recbats;
                    parameta.Rechit = this.rechit;
                    parameta.Rechomerun = this.rechomerun;
                    parameta.Recaverage = this.recaverage;
                    parameta.Recpitchcount = this.recpitchcount;
                    parameta.Recearnedrun = this.recearnedrun;
                    // From here on, the per-match counters are reset rather than copied. Only the
                    // season record fields, rec*, carry over from the server.
                    parameta.Nowbatscount = 0;
                    parameta.Nowpitchcount = 0;
                    parameta.Nowhitcount = 0;
                    parameta.Nowearnedrun = 0;
                    parameta.Nowhomeruncount = 0;
                    parameta.Bonushit = 0;
                    parameta.Bonus2hit = 0;
                    parameta.Bonus3hit = 0;
                    parameta.Bonushome = 0;
                    parameta.Bonuspoint = 0;
                    parameta.Bonusout = 0;
                    parameta.Bonusstrike = 0;
                    parameta.Bonusrun = 0;
                    parameta.Bonusnohit = 0;
                    // npc and charlock are copied last, after the zeroed counters. Their order
                    // does not matter because every assignment sets a distinct field.
                    parameta.Npc = this.npc;
                    parameta.CharLock = this.charlock;
                    return parameta;
                }

                /// <summary>
                /// チームメンバー状態
                /// </summary>
                public int id { get; private set; }

                /// <summary>
                /// 選手姓
                /// </summary>
                public string familyname { get; private set; }

                /// <summary>
                /// 選手名
                /// </summary>
                public string name { get; private set; }

                /// <summary>
                /// 選手フリガナ姓
                /// </summary>
                public string familynamey { get; private set; }

                /// <summary>
                /// 選手フリガナ名
                /// </summary>
                public string namey { get; private set; }

                /// <summary>
                /// レアリティ
                /// </summary>
                public string rare { get; private set; }

                /// <summary>
                /// 選手背番号
                /// </summary>
                public int number { get; private set; }

                /// <summary>
                /// プレイヤーの状態 体力
                /// </summary>
                public int strength { get; private set; }

                /// <summary>
                /// プレイヤーの状態 テンション
                /// </summary>
                public int tension { get; private set; }

                /// <summary>
                /// プレイヤーの状態 練習時の効率アップ値
                /// </summary>
                public int year { get; private set; }

                /// <summary>
                /// プレイヤーの状態 負傷中フラグ
                /// </summary>
                public bool injury { get; private set; }

                /// <summary>
                /// プレイヤーの状態 負傷予定週
                /// </summary>
                public int injuryweek { get; private set; }

                /// <summary>
                /// 能力値 打撃力左右
                /// </summary>
                public int battingdominant { get; private set; }

                /// <summary>
                /// 能力値 投手左右
                /// </summary>
                public int pittingdominant { get; private set; }

                /// <summary>
                /// モーション エースマーク表示(2が投げ方中腰専用)
                /// </summary>
                public int[] pitchingmotion { get; private set; }

                /// <summary>
                /// モーション エースマーク表示
                /// </summary>
                public int[] battingmotion { get; private set; }

                /// <summary>
                /// プレイヤーの状態 希望ポジション
                /// </summary>
                public int mainposition { get; private set; }

                /// <summary>
                /// 球種 投球スタイル
                /// </summary>
                public int pitchtype { get; private set; }

                /// <summary>
                /// 能力値 初期素質 パワー
                /// </summary>
                public int basepow { get; private set; }

                /// <summary>
                /// 能力値 初期素質 テクニック
                /// </summary>
                public int basetec { get; private set; }

                /// <summary>
                /// 能力値 初期素質 走力
                /// </summary>
                public int baserun { get; private set; }

                /// <summary>
                /// 能力値 初期素質 守備力
                /// </summary>
                public int basefst { get; private set; }

                /// <summary>
                /// 能力値 初期素質 ブレイク
                /// </summary>
                public int basebrk { get; private set; }

                /// <summary>
                /// 能力値 初期素質 スタミナ
                /// </summary>
                public int basesta { get; private set; }

                /// <summary>
                /// 能力値 パワー上限
                /// </summary>
                public int maxpow { get; private set; }

                /// <summary>
                /// 能力値 テクニック上限
                /// </summary>
                public int maxtec { get; private set; }

                /// <summary>
                /// 能力値 走力上限
                /// </summary>
                public int maxrun { get; private set; }

                /// <summary>
                /// 能力値 守備力上限
                /// </summary>
                public int maxfst { get; private set; }

                /// <summary>
                /// 能力値 ブレイク上限
                /// </summary>
                public int maxbrk { get; private set; }

                /// <summary>
                /// 能力値 スタミナ上限
                /// </summary>
                public int maxsta { get; private set; }

                /// <summary>
                /// 球種 ブロック球種1の種別 272種類 IDエディタに基づく
                /// </summary>
                public int typeblk1 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種2の球種情報
                /// </summary>
                public int typeblk2 { get; private set; }

                /// <summary>
                /// 球種 ブロック球種3の球種情報
                /// </summary>
                public int typeblk3 { get; private set; }

                /// <summary>
                /// 必殺技 特殊能力ID(スキルその他)
                /// </summary>
                public int skill { get; private set; }

                /// <summary>
                /// 必殺技 フィニッシュ技ID
                /// </summary>
                public int finisher { get; private set; }

                /// <summary>
                /// カスタム外見 ボディタイプ
                /// </summary>
                public int body { get; private set; }

                /// <summary>
                /// カスタム外見 目タイプ
                /// </summary>
                public int eye { get; private set; }

                /// <summary>
                /// カスタム外見 眉タイプ
                /// </summary>
                public int eyebro { get; private set; }

                /// <summary>
                /// カスタム外見 鼻タイプ
                /// </summary>
                public int nose { get; private set; }

                /// <summary>
                /// カスタム外見 口タイプ
                /// </summary>
                public int mouth { get; private set; }

                /// <summary>
                /// カスタム外見 耳タイプ
                /// </summary>
                public int ear { get; private set; }

                /// <summary>
                /// カスタム外見 髪タイプ
                /// </summary>
                public int hair { get; private set; }

                /// <summary>
                /// カスタム外見 肌色タイプ
                /// </summary>
                public int skin { get; private set; }

                /// <summary>
                /// カスタム外見 技を構える
                /// </summary>
                public int grab { get; private set; }

                /// <summary>
                /// カスタム外見 アイテム
                /// </summary>
                public int equip { get; private set; }

                /// <summary>
                /// 経験値 試合での保持 選手レベル経験値
                /// </summary>
                public int lvunit { get; private set; }

                /// <summary>
                /// 選手レベル パワー
                /// </summary>
                public int lvpow { get; private set; }

                /// <summary>
                /// 選手レベル テクニック
                /// </summary>
                public int lvtec { get; private set; }

                /// <summary>
                /// 選手レベル 走力
                /// </summary>
                public int lvrun { get; private set; }

                /// <summary>
                /// 選手レベル 守備力
                /// </summary>
                public int lvfst { get; private set; }

                /// <summary>
                /// 選手レベル ブレイク
                /// </summary>
                public int lvbrk { get; private set; }

                /// <summary>
                /// 選手レベル スタミナ
                /// </summary>
                public int lvsta { get; private set; }

                /// <summary>
                /// 選手レベル 球種1
                /// </summary>
                public int lvblk1 { get; private set; }

                /// <summary>
                /// 選手レベル 球種2
                /// </summary>
                public int lvblk2 { get; private set; }

                /// <summary>
                /// 選手レベル 球種3
                /// </summary>
                public int lvblk3 { get; private set; }

                /// <summary>
                /// 選手レベル 必殺技
                /// </summary>
                public int lvstart { get; private set; }

                /// <summary>
                /// 選手レベル 特殊能力
                /// </summary>
                public int lvskill { get; private set; }

                /// <summary>
                /// 選手レベル フィニッシュ
                /// </summary>
                public int lvfinisher { get; private set; }

                /// <summary>
                /// 試合での保持 パワー経験値
                /// </summary>
                public int exppow { get; private set; }

                /// <summary>
                /// 試合での保持 テクニック経験値
                /// </summary>
                public int exptec { get; private set; }

                /// <summary>
                /// 試合での保持 走力経験値
                /// </summary>
                public int exprun { get; private set; }

                /// <summary>
                /// 試合での保持 守備力経験値
                /// </summary>
                public int expfst { get; private set; }

                /// <summary>
                /// 試合での保持 ブレイク経験値
                /// </summary>
                public int expbrk { get; private set; }

                /// <summary>
                /// 試合での保持 スタミナ経験値
                /// </summary>
                public int expsta { get; private set; }

                /// <summary>
                /// 成績 打席数
                /// </summary>
                public int recbats { get; private set; }

                /// <summary>
                /// 成績 安打
                /// </summary>
                public int rechit { get; private set; }

                /// <summary>
                /// 成績 本塁打
                /// </summary>
                public int rechomerun { get; private set; }

                /// <summary>
                /// 成績 打率
                /// </summary>
                public int recaverage { get; private set; }

                /// <summary>
                /// 成績 投球数
                /// </summary>
                public int recpitchcount { get; private set; }

                /// <summary>
                /// 成績 自責点
                /// </summary>
                public int recearnedrun { get; private set; }

                /// <summary>
                /// NPCフラグ
                /// </summary>
                public bool npc { get; private set; }
                
                /// <summary>
                /// キャラ固定フラグ
                /// </summary>
                public bool charlock { get; private set; }
            }
            
            /// <summary>
            /// 相手ユーザーの県
            /// </summary>
            public int opponentprefectures { get; private set; }

            /// <summary>
            /// 相手ユーザー選手名
            /// </summary>
            public string opponentname { get; private set; }

            /// <summary>
            /// 相手ユーザーのランク
            /// </summary>
            public int opponentrank { get; private set; }

            /// <summary>
            /// イベント情報配列
            /// </summary>
            public cEventsInfo[] events { get; private set; }

            /// <summary>
            /// オーダー情報
            /// </summary>
            public cOrderInfo[] order { get; private set; }

            /// <summary>
            /// チームメンバー情報
            /// </summary>
            public cTeammemberInfo[] teammember { get; private set; }

            /// <summary>
            /// プレイヤーチーム情報（1=GAIA/2=STAR）
            /// </summary>
            public int playerteam { get; private set; }
            
            /// <summary>
            /// 色情報
            /// </summary>
            public cEditStatus editstatus { get; private set; }

            /// <summary>
            /// 相手ユーザーの強さ
            /// </summary>
            public int cpulevel { get; private set; }
        }
    }
}
