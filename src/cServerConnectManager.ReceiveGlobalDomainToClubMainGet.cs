/*
 * Declares the response shapes for server calls as nested classes of the singleton connection
 * manager. Most derive from cReceiveItem and expose a results object whose properties other code
 * can read but only the declaring class can set. A few classes add read-only DateTime properties
 * that parse a timestamp string on every read and fall back to a fixed date when the string is
 * null or the zero timestamp. The unit list types carry SetJsonParameta methods that copy player
 * and manager stats into character-data parameter objects. In those methods each subclass calls
 * the base version first, so the base's zero defaults hold unless a subclass overwrites them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ServerData;
using Library.DataServer;
using Library.UI;
using Library.Common;
using ServerData.Info;

///------------------------------------------------------------
/// <summary>
///  サーバー通信処理.
/// </summary>
///------------------------------------------------------------
public partial class cServerConnectManager : Library.DesignPattern.cSingleton<cServerConnectManager>
{
	public sealed partial class cMasterConstInfo
	{
		/// <summary>
		/// Integer constants that other code can read but only cMasterConstInfo can assign.
		/// </summary>
		public int hanyou_kouchouevent3 { get; private set; }
		public int hanyou_ryoukoevent1 { get; private set; }
		public int hanyou_ryoukoevent2 { get; private set; }
		public int anemo_eventup { get; private set; }
	}
	/// <summary>
	/// Holds its values directly rather than under a results object, and does not derive from
	/// cReceiveItem like the other response classes here.
	/// </summary>
	public sealed class cReceiveGlobalDomain
	{
		public string Version { get; private set; }
		public string Domain { get; private set; }
		public string ResourceDomain { get; private set; }
		/// <summary>
		/// Text is an array of strings, and nothing in this class checks whether it is null or how
		/// long it is.
		/// </summary>
		public string[] Text { get; private set; }
	}
    public sealed class cReceiveMasterVersion : cServerConnectManager.cReceiveItem
    {
		/// <summary>
		/// Public, writable field that starts at 0 and is kept apart from the per-category versions
		/// inside results. Nothing in this class assigns it after that.
		/// </summary>
		public long LatestMasterVersion = 0;                //最新のマスターバージョン。

        /// <summary>
        /// Version numbers per master category, each a long, read from results.
        /// </summary>
        public sealed class cResultInfo
        {
			public long machine_version { get; private set; }
			public long mission_version { get; private set; }
			public long help_version { get; private set; }
			public long item_version { get; private set; }
			public long skill_version { get; private set; }
			public long finisher_version { get; private set; }
			public long general_version { get; private set; }
			public long levelmap_version { get; private set; }
			public long rarity_version { get; private set; }
		}
		public cResultInfo results { get; private set; }

        /// <summary>
        /// MemberwiseClone copies LatestMasterVersion by value but copies only the results
        /// reference, so a clone and its original share one cResultInfo instance. The return type
        /// is object, so callers must cast back to cReceiveMasterVersion.
        /// </summary>
        public object Clone()
        {
            //浅いコピー
            return this.MemberwiseClone();
        }
    }
	/// <summary>
	/// Carries one cAppInfo per mobile platform under results.
	/// </summary>
	public sealed class cReceiveApplicationVersion : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public cAppInfo Android { get; private set; }
			public cAppInfo iOS { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveLogin : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultIndo
		{
			public int user_id { get; private set; }
			public string session_id { get; private set; }
			/// <summary>
			/// Each bonus group carries its own time window through start_at and end_at, read as
			/// dates through StartAt and EndAt.
			/// </summary>
			public cBonusGroupsInfo[] bonus_groups { get; private set; }
			public int tutorial_step { get; private set; }
			public int prefectures_id { get; private set; }
			public int schoolname_reverse { get; private set; }
			public int kouka { get; private set; }
			public string name { get; private set; }
			public string school_name { get; private set; }
			public string school_rank { get; private set; }
			public string comment { get; private set; }
			public int manager_id { get; private set; }
			public int lv { get; private set; }
			public int exp { get; private set; }
			public int money { get; private set; }
			public int fp { get; private set; }
			public cKpInfo kp { get; private set; }
			public int bp { get; private set; }
			public string bp_last_updated_at { get; private set; }		//bpを最後に更新した時間。
			/// <summary>
			/// Recomputed on every read from bp_last_updated_at. Null or the zero timestamp text
			/// gives a fixed fallback date, and any other string goes straight to
			/// cUnixTimeUtility.ConvertToDateTime. Only those two cases are caught here, so an
			/// empty string also reaches the converter.
			/// </summary>
			public System.DateTime LastUpdateBp
			{
				get
				{
					if (bp_last_updated_at == null) return cUnixTimeUtility.ConvertToDateTime("2016/1/1 00:00:00");
					if (bp_last_updated_at.Equals("0000-00-00 00:00:00")) return cUnixTimeUtility.ConvertToDateTime("2016/1/1 00:00:00");
					return cUnixTimeUtility.ConvertToDateTime(bp_last_updated_at);
				}
			}
			public int diamond { get; private set; }
			public int ad_no { get; private set; }
			public int play_years { get; private set; }
			public sealed class cBonusGroupsInfo : cIdName
			{
				public int type { get; private set; }
				public string description { get; private set; }
				/// <summary>
				/// start_at and end_at have public setters, unlike the other fields in this class.
				/// Other code can therefore overwrite them after receipt, and StartAt and EndAt
				/// reread them on every access.
				/// </summary>
				public string start_at { get; set; }
				public string end_at { get; set; }
				public cBonusesInfo[] bonuses { get; private set; }
				/// <summary>
				/// today_bonus and next_bonus share the cBonusInfo shape, so one set of reward
				/// fields describes both entries.
				/// </summary>
				public cBonusInfo today_bonus { get; private set; }
				public cBonusInfo next_bonus { get; private set; }

				//開始時間。
				public System.DateTime StartAt
				{
					// Null, empty and the zero timestamp all map to one fixed fallback date. Only
					// a non-empty, non-zero string is handed to ConvertToDateTime.
					get
					{
						if (start_at == null || string.IsNullOrEmpty(start_at)) return cUnixTimeUtility.ConvertToDateTime("1992/2/16 00:00:00");
						if (start_at.Equals("0000-00-00 00:00:00")) return cUnixTimeUtility.ConvertToDateTime("1992/2/16 00:00:00");
						return cUnixTimeUtility.ConvertToDateTime(start_at);
					}
				}
				//終了時間。
				public System.DateTime EndAt
				{
					get
					{
						// A missing or empty end means the bonus never ends within play (year
						// 2200). The zero timestamp is treated the same way, as no end set.
						if (end_at == null || string.IsNullOrEmpty(end_at)) return cUnixTimeUtility.ConvertToDateTime("2200/1/1 00:00:00");
						if (end_at.Equals("0000-00-00 00:00:00")) return cUnixTimeUtility.ConvertToDateTime("2200/1/1 00:00:00");
						// Only a real, non-zero end string reaches the converter, and that
						// converted value becomes the end of the window.
						return cUnixTimeUtility.ConvertToDateTime(end_at);
					}
				}

				/// <summary>
				/// One entry of a bonus group, which takes its id and name from cIdName and adds a
				/// number, an icon asset reference, appearance data and a status.
				/// </summary>
				public sealed class cBonusesInfo : cIdName
				{
					public int no { get; private set; }
					public sealed class cResourceInfo
					{
						public string asset_bundle_name { get; private set; }
						public string asset_name { get; private set; }
						public string sprite_name { get; private set; }
					}
					public cResourceInfo icon_resource { get; private set; }
					public cBallPlayerInfo ballplayer_appearance { get; private set; }
					public cManagerInfo manager_appearance { get; private set; }
					public int status { get; private set; }
				}
				/// <summary>
				/// Reward contents: currency counts plus arrays of items, coaches, ballplayers and
				/// managers. Players and managers carry split first and last names here instead of
				/// a single name field.
				/// </summary>
				public sealed class cBonusInfo
				{
					public int fp { get; private set; }
					public int money { get; private set; }
					public int diamond { get; private set; }
					public int event_point { get; private set; }
					public cIdNameNum[] items { get; private set; }
					public cIdNameNum[] coaches { get; private set; }
					public sealed class cIdFirstAndLastName
					{
						public int id { get; private set; }
						public string first_name { get; private set; }
						public string last_name { get; private set; }
					}
					public cIdFirstAndLastName[] ballplayers { get; private set; }
					public cIdFirstAndLastName[] managers { get; private set; }
				}
			}
			public sealed class cKpInfo
			{
				public int max_kp { get; private set; }
				public int last_kp { get; private set; }
				/// <summary>
				/// Publicly settable like start_at, so LastUpdateAt reflects any value other code
				/// writes back.
				/// </summary>
				public string last_update_at { get; set; }
				/// <summary>
				/// Follows the same rule and the same fallback date as LastUpdateBp. Null or the
				/// zero timestamp falls back, and anything else is converted.
				/// </summary>
				public System.DateTime LastUpdateAt
				{
					get
					{
						if (last_update_at == null) return cUnixTimeUtility.ConvertToDateTime("2016/1/1 00:00:00");
						if (last_update_at.Equals("0000-00-00 00:00:00")) return cUnixTimeUtility.ConvertToDateTime("2016/1/1 00:00:00");
						return cUnixTimeUtility.ConvertToDateTime(last_update_at);
					}
				}
			}
		}
		public cResultIndo results { get; private set; }
	}
	public sealed class cReceiveTutorialUpdate : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public sealed class cRewardsInfo
			{
				/// <summary>
				/// The only reward the tutorial update response carries is a diamond count.
				/// </summary>
				public int diamond { get; private set; }
			}
			public cRewardsInfo rewards { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveSchoolAreaList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public sealed class cAreasInfo
			{
				public telvarenDefine.eAreaType area_code { get; private set; }
				public string name { get; private set; }
				/// <summary>
				/// Each area lists its prefectures as plain id and name pairs.
				/// </summary>
				public cIdName[] prefectures { get; private set; }
			}
			public cAreasInfo[] areas { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveSchoolList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			/// <summary>
			/// Adds kana and reversed forms of the school name and a numeric rank to the id and
			/// name from cIdName.
			/// </summary>
			public sealed class cSchoolInfo : cIdName
			{
				public string name_kana { get; private set; }
				public string name_reversed { get; private set; }
				public int rank { get; private set; }
			}
			public cSchoolInfo[] schools { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveHelpList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public cMasterHelpInfo[] help_groups { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveMachineList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public sealed class cMachineInfo
			{
				public int machine_id { get; private set; }
				public string name { get; private set; }
				public string description { get; private set; }
				/// <summary>
				/// effect_type is typed as the training effect enum, and effect_rise is stored
				/// beside it as a plain int.
				/// </summary>
				public telvarenDefine.eTrainingEffectType effect_type { get; private set; }
				public int effect_rise { get; private set; }
				public int level { get; private set; }
				public int price { get; private set; }
				public int resale_price { get; private set; }
				public int max_hp { get; private set; }
				public int hp { get; private set; }
			}
			public cMachineInfo[] machines { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveOrderList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public cOrderInfo[] order { get; private set; }
			public cTeammemberInfo[] teammember { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveItemList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public sealed class cItemInfo : cIdNameNum
			{
				public int item_id { get; private set; }
			}
			public cItemInfo[] items { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveTrophyList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			/// <summary>
			/// get_date stays a raw string here. It gets no DateTime conversion or fallback, unlike
			/// the bonus and kp timestamps above.
			/// </summary>
			public sealed class cTrophyInfo
			{
				public string name { get; private set; }
				public int status { get; private set; }
				public string description { get; private set; }
				public string get_date { get; private set; }
			}
			public cTrophyInfo red_flag_status { get; private set; }
			public cTrophyInfo purple_flag_status { get; private set; }
			public cTrophyInfo trophie1_status { get; private set; }
			public cTrophyInfo trophie2_status { get; private set; }
			public cTrophyInfo trophie3_status { get; private set; }
			public cTrophyInfo trophie4_status { get; private set; }
			public cTrophyInfo trophie5_status { get; private set; }
			public cTrophyInfo trophie6_status { get; private set; }
			public cTrophyInfo plaque { get; private set; }
			public cTrophyInfo ball { get; private set; }
			/// <summary>
			/// principal_status is a bare int, not a cTrophyInfo like the other trophy entries.
			/// </summary>
			public int principal_status { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveUnitList : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			/// <summary>
			/// Each count has a matching _max field for the same category as the base_, club_ and
			/// pro_ballplayers arrays declared further down.
			/// </summary>
			public int join_num { get; private set; }
			public int base_count { get; private set; }
			public int base_count_max { get; private set; }
			public int club_count { get; private set; }
			public int club_count_max { get; private set; }
			public int pro_count { get; private set; }
			public int pro_count_max { get; private set; }
			/// <summary>
			/// Shared by players and managers: naming, reading forms of the name, rarity text and a
			/// lock flag. Setters are protected so that each concrete subclass can fill them.
			/// </summary>
			public abstract class cUnitBase : cIdName
			{
				public string familyname { get; protected set; }
				public string familynamey { get; protected set; }
				public string namey { get; protected set; }
				public string rare { get; protected set; }
				public bool charlock { get; protected set; }
			}
			public abstract class cPlayerBase : cUnitBase
			{
				//選手用ステータス。
				public int sotaiid { get; protected set; }
				/// <summary>
				/// The batting and pitching side values are enums here and are cast to int when
				/// copied into the JSON parameters.
				/// </summary>
				public telvarenDefine.eBattingType battingdominant { get; protected set; }
				public telvarenDefine.ePitchingType pitchingdominant { get; protected set; }
				public int[] pitchingmotion { get; protected set; }
				public int[] battingmotion { get; protected set; }
				public telvarenDefine.eDefenceType mainposition { get; protected set; }
				public telvarenDefine.ePitchingType pitchtype { get; protected set; }
				public int uniform { get; protected set; }
				public int basepow { get; protected set; }
				public int basetec { get; protected set; }
				public int baserun { get; protected set; }
				public int basefst { get; protected set; }
				public int basebrk { get; protected set; }
				public int basesta { get; protected set; }
				public int maxpow { get; protected set; }
				public int maxtec { get; protected set; }
				public int maxrun { get; protected set; }
				public int maxfst { get; protected set; }
				public int maxbrk { get; protected set; }
				public int maxsta { get; protected set; }
				public int typeblk1 { get; protected set; }
				public int typeblk2 { get; protected set; }
				public int typeblk3 { get; protected set; }
				public int skill { get; protected set; }
				public int body { get; protected set; }
				public int eye { get; protected set; }
				public int eyebro { get; protected set; }
				public int nose { get; protected set; }
				public int mouth { get; protected set; }
				public int ear { get; protected set; }
				public int hair { get; protected set; }
				public int skin { get; protected set; }
				public int grab { get; protected set; }
				public int equip { get; protected set; }
				public int lvunit { get; protected set; }
				public int lvpow { get; protected set; }
				public int lvtec { get; protected set; }
				public int lvrun { get; protected set; }
				public int lvfst { get; protected set; }
				public int lvbrk { get; protected set; }
				public int lvsta { get; protected set; }
				public int lvskill { get; protected set; }
				public int exppow { get; protected set; }
				public int exptec { get; protected set; }
				public int exprun { get; protected set; }
				public int expfst { get; protected set; }
				public int expbrk { get; protected set; }
				public int expsta { get; protected set; }
				public bool npc { get; protected set; }

				//jsonデーターに反映するための関数.
				public cCharactorDataJson.Parameta SetJsonParameta()
				{
					// Builds a new Parameta on every call. Common stats are copied from this
					// object, and every field that only pro, club or base players carry is given a
					// zero or fixed default. The subclass methods call this one first and then
					// overwrite those defaults, so a default set here survives only for player
					// kinds that do not overwrite it.
					var tmpParam = new cCharactorDataJson.Parameta();
					tmpParam.Id				= id;
					tmpParam.sotaiId		= sotaiid;
					tmpParam.Familyname		= familyname;
					tmpParam.Name			= name;
					tmpParam.FamilynameY	= familynamey;
					tmpParam.NameY			= namey;
					tmpParam.Rare			= rare;
					// Rarity text "NPC" is stored as "R" in the parameters, and every other rarity
					// value passes through unchanged.
					if (tmpParam.Rare.Equals("NPC")) tmpParam.Rare = "R";
					// Number is always 1 here. Strength, Tension, Year and the injury fields start
					// at zero or false, and SetJsonParametaClub overwrites them for club players.
					tmpParam.Number			= 1;
					tmpParam.Strength		= 0;
					tmpParam.Tension		= 0;
					tmpParam.Year			= 0;
					tmpParam.Injury			= false;
					tmpParam.InjuryWeek		= 0;
					tmpParam.Pittingdominant= (int)pitchingdominant;
					tmpParam.Battingdominant= (int)battingdominant;
					// The motion arrays are assigned by reference, not copied, so the Parameta and
					// this object share the same int[] instances.
					tmpParam.Pitchingmotion	= pitchingmotion;
					tmpParam.Battingmotion	= battingmotion;
					tmpParam.Mainposition	= (int)mainposition;
					tmpParam.Pitchtype		= (int)pitchtype;
					tmpParam.Basepow		= basepow;
					tmpParam.Basetec		= basetec;
					tmpParam.Baserun		= baserun;
					tmpParam.Basefst		= basefst;
					tmpParam.Basebrk		= basebrk;
					tmpParam.Basesta		= basesta;
					tmpParam.Maxpow			= maxpow;
					tmpParam.Maxtec			= maxtec;
					tmpParam.Maxrun			= maxrun;
					tmpParam.Maxfst			= maxfst;
					tmpParam.Maxbrk			= maxbrk;
					tmpParam.Maxsta			= maxsta;
					tmpParam.Typeblk1		= typeblk1;
					tmpParam.Typeblk2		= typeblk2;
					tmpParam.Typeblk3		= typeblk3;
					tmpParam.Skill			= skill;
					// Finisher starts at 0 and only SetJsonParametaPro, including the club path
					// that calls it, replaces it.
					tmpParam.Finisher		= 0;
					tmpParam.Body			= body;
					tmpParam.Eye			= eye;
					tmpParam.Eyebro			= eyebro;
					tmpParam.Nose			= nose;
					tmpParam.Mouth			= mouth;
					tmpParam.Ear			= ear;
					tmpParam.Hair			= hair;
					tmpParam.Skin			= skin;
					tmpParam.Grab			= grab;
					tmpParam.Equip			= equip;
					tmpParam.Lvunit			= lvunit;
					tmpParam.Lvpow			= lvpow;
					tmpParam.Lvtec			= lvtec;
					tmpParam.Lvrun			= lvrun;
					tmpParam.Lvfst			= lvfst;
					tmpParam.Lvbrk			= lvbrk;
					tmpParam.Lvsta			= lvsta;
					// Block levels, the start level and the finisher level all default to 0.
					// Lvstart is filled by the base player method, and the block and finisher
					// levels are filled by the pro method.
					tmpParam.Lvblk1			= 0;
					tmpParam.Lvblk2			= 0;
					tmpParam.Lvblk3			= 0;
					tmpParam.Lvstart		= 0;
					tmpParam.Lvskill		= lvskill;
					tmpParam.Lvfinisher		= 0;
					tmpParam.Exppow			= exppow;
					tmpParam.Exprun			= exprun;
					tmpParam.Exptec			= exptec;
					tmpParam.Expfst			= expfst;
					tmpParam.Expbrk			= expbrk;
					tmpParam.Expsta			= expsta;
					// Record, current-game and bonus counters all start at 0. Of these, only the
					// rec fields are overwritten, by SetJsonParametaPro, and the Now and Bonus
					// fields stay 0 in every player method shown.
					tmpParam.Recbats		= 0;
					tmpParam.Rechit			= 0;
					tmpParam.Rechomerun		= 0;
					tmpParam.Recaverage		= 0;
					tmpParam.Recpitchcount	= 0;
					tmpParam.Recearnedrun	= 0;
					tmpParam.Nowbatscount	= 0;
					tmpParam.Nowpitchcount	= 0;
					tmpParam.Nowhitcount	= 0;
					tmpParam.Nowearnedrun	= 0;
					tmpParam.Nowhomeruncount= 0;
					tmpParam.Bonushit		= 0;
					tmpParam.Bonus2hit		= 0;
					tmpParam.Bonus3hit		= 0;
					tmpParam.Bonushome		= 0;
					tmpParam.Bonuspoint		= 0;
					tmpParam.Bonusout		= 0;
					tmpParam.Bonusstrike	= 0;
					tmpParam.Bonusrun		= 0;
					tmpParam.Bonusnohit		= 0;
					tmpParam.Npc			= npc;
					tmpParam.CharLock		= charlock;
					return tmpParam;
				}
			}
			public sealed class cBasePlayerInfo : cPlayerBase
			{
				public int lvstart { get; private set; }

				//jsonデーターに反映するための関数.
				public cCharactorDataJson.Parameta SetJsonParametaBase()
				{
					// For example, a base player with lvstart 5 yields Lvstart 5, while Finisher,
					// the block levels and all records keep the zero defaults from
					// SetJsonParameta.
					var tmpParam = SetJsonParameta();
					tmpParam.Lvstart = lvstart;
					return tmpParam;
				}
			}
			/// <summary>
			/// Not sealed, because cClubPlayerInfo extends it and reuses SetJsonParametaPro.
			/// </summary>
			public class cProPlayerInfo : cPlayerBase
			{
				public int finisher { get; protected set; }
				public int lvblk1 { get; protected set; }
				public int lvblk2 { get; protected set; }
				public int lvblk3 { get; protected set; }
				public int lvfinisher { get; protected set; }
				public int recbats { get; protected set; }
				public int rechit { get; protected set; }
				public int rechomerun { get; protected set; }
				public int recaverage { get; protected set; }
				public int recpitchcount { get; protected set; }
				public int recearnedrun { get; protected set; }

				//jsonデーターに反映するための関数.
				public cCharactorDataJson.Parameta SetJsonParametaPro()
				{
					// Starts from the common parameters and overwrites the finisher, block levels
					// and records. Lvstart stays 0 for pro players because nothing on this path
					// sets it.
					var tmpParam = SetJsonParameta();
					tmpParam.Finisher			= finisher;
					tmpParam.Lvblk1				= lvblk1;
					tmpParam.Lvblk2				= lvblk2;
					tmpParam.Lvblk3				= lvblk3;
					tmpParam.Lvfinisher			= lvfinisher;
					tmpParam.Recbats			= recbats;
					tmpParam.Rechit				= rechit;
					tmpParam.Rechomerun			= rechomerun;
					tmpParam.Recaverage			= recaverage;
					tmpParam.Recpitchcount		= recpitchcount;
					tmpParam.Recearnedrun		= recearnedrun;
					return tmpParam;
				}
			}
			public sealed class cClubPlayerInfo : cProPlayerInfo
			{
				public int strength { get; private set; }
				public int tension { get; private set; }
				public int training_chousi { get; private set; }
				public int year { get; private set; }
				public bool injury { get; private set; }
				public int injuryweek { get; private set; }

				//jsonデーターに反映するための関数.
				public cCharactorDataJson.Parameta SetJsonParametaClub()
				{
					// Chains through SetJsonParametaPro, so a club player gets the pro fields plus
					// condition, year and injury data. Training_chousi is assigned only on this
					// path.
					var tmpParam = SetJsonParametaPro();
					tmpParam.Strength			= strength;
					tmpParam.Tension			= tension;
					tmpParam.Training_chousi	= training_chousi;
					tmpParam.Year				= year;
					tmpParam.Injury				= injury;
					tmpParam.InjuryWeek			= injuryweek;
					return tmpParam;
				}
			}
			public cBasePlayerInfo[] base_ballplayers { get; private set; }
			public cClubPlayerInfo[] club_ballplayers { get; private set; }
			public cProPlayerInfo[] pro_ballplayers { get; private set; }

			//監督用ステータス。
			public abstract class cManagerBase : cUnitBase
			{
				/// <summary>
				/// sotaiid is declared again here because cUnitBase does not carry it, and
				/// cPlayerBase has its own separate copy.
				/// </summary>
				public int sotaiid { get; protected set; }
				public string kind { get; protected set; }
				public int fuku { get; protected set; }
				public int evid { get; protected set; }
				public int baseiya { get; protected set; }
				public int baseoue { get; protected set; }
				public int basesid { get; protected set; }
				public int basekia { get; protected set; }
				public int basezai { get; protected set; }
				public int maxiya { get; protected set; }
				public int maxoue { get; protected set; }
				public int maxsid { get; protected set; }
				public int maxkia { get; protected set; }
				public int maxzai { get; protected set; }
				public int finisher { get; protected set; }
				public int lvunit { get; protected set; }
				public int lviya { get; protected set; }
				public int lvoue { get; protected set; }
				public int lvsid { get; protected set; }
				public int lvkia { get; protected set; }
				public int lvzai { get; protected set; }
				public int lvfinisher { get; protected set; }
				public int expiya { get; protected set; }
				public int expoue { get; protected set; }
				public int expsid { get; protected set; }
				public int expkia { get; protected set; }
				public int expzai { get; protected set; }
				public string profileText { get; protected set; }		//人文字列。

				//jsonデーターに反映するための関数.
				public cManagerCharDataJson.Parameta SetJsonParameta()
				{
					// Builds a new manager Parameta on every call. Year and Lvstart default to 0
					// so that the base and club subclasses can overwrite them after calling this
					// method, and Evflg is left for the club path to set.
					var tmpParam = new cManagerCharDataJson.Parameta();
					tmpParam.Kind			= kind; 
					tmpParam.Fuku			= fuku;
					tmpParam.Evid			= evid;
					tmpParam.Id				= id;
					tmpParam.SotaiId		= sotaiid;
					tmpParam.Familyname		= familyname;
					tmpParam.Name			= name;
					tmpParam.FamilynameY	= familynamey;
					tmpParam.NameY			= namey;
					tmpParam.Rare			= rare;
					// The same rarity mapping as for players: "NPC" becomes "R" and other values
					// pass through.
					if (tmpParam.Rare.Equals("NPC")) tmpParam.Rare = "R";
					tmpParam.Year			= 0;
					tmpParam.Baseiya		= baseiya;
					tmpParam.Baseoue		= baseoue;
					tmpParam.Basesid		= basesid;
					tmpParam.Basekia		= basekia;
					tmpParam.Basezai		= basezai;
					tmpParam.Maxiya			= maxiya;
					tmpParam.Maxoue			= maxoue;
					tmpParam.Maxsid			= maxsid;
					tmpParam.Maxkia			= maxkia;
					tmpParam.Maxzai			= maxzai;
					tmpParam.Finisher		= finisher;
					tmpParam.Lvunit			= lvunit;
					tmpParam.Lviya			= lviya;
					tmpParam.Lvoue			= lvoue;
					tmpParam.Lvsid			= lvsid;
					tmpParam.Lvkia			= lvkia;
					tmpParam.Lvzai			= lvzai;
					tmpParam.Lvstart		= 0;
					tmpParam.Lvfinisher		= lvfinisher;
					tmpParam.Expiya			= expiya;
					tmpParam.Expoue			= expoue;
					tmpParam.Expsid			= expsid;
					tmpParam.Expkia			= expkia;
					tmpParam.Expzai			= expzai;
					tmpParam.Profile		= profileText;
					tmpParam.Charlock		= charlock;
					return tmpParam;
				}
			}
			public sealed class cBaseManagerInfo : cManagerBase
			{
				public int lvstart { get; private set; }

				//jsonデーターに反映するための関数.
				public cManagerCharDataJson.Parameta SetJsonParametaBase()
				{
					// The base manager path changes only Lvstart on top of the common manager
					// parameters.
					var tmpParam = SetJsonParameta();
					tmpParam.Lvstart = lvstart;
					return tmpParam;
				}
			}
			public sealed class cClubManagerInfo : cManagerBase
			{
				public int year { get; private set; }
				public int evflg { get; private set; }
				public int ev_flag { get; private set; }

				//jsonデーターに反映するための関数.
				public cManagerCharDataJson.Parameta SetJsonParametaClub()
				{
					var tmpParam = SetJsonParameta();
					tmpParam.Year		= year;
					// evflg wins whenever it is nonzero. For example, evflg 2 with ev_flag 3 gives
					// 2, and evflg 0 with ev_flag 3 gives 3. A zero or negative ev_flag never
					// replaces a zero evflg.
					tmpParam.Evflg		= evflg;
					//サーバーClubManagerで「evflg」ではなく「ev_flag」が入っていたので。
					if (ev_flag > 0 && evflg == 0) tmpParam.Evflg = ev_flag;
					return tmpParam;
				}
			}
			public cBaseManagerInfo[] base_managers { get; private set; }
			public cClubManagerInfo[] club_managers { get; private set; }
			/// <summary>
			/// A maximum is given only for base managers, and there is no matching field for club
			/// managers.
			/// </summary>
			public int base_manager_count_max { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
	public sealed class cReceiveGameLoad : cServerConnectManager.cReceiveItem
	{
		public sealed class cResultInfo
		{
			public telvarenDefine.eSaveStatus status { get; private set; }
			public telvarenDefine.eGamePlayType type { get; private set; }
			/// <summary>
			/// data arrives as a raw string and is not parsed by this class.
			/// </summary>
			public string data { get; private set; }
			/// <summary>
			/// The two game id fields have public setters, so other code can change them after the
			/// response is received.
			/// </summary>
			public int bigleague_game_id { get; set; }
			public int opponent_bigleague_game_id { get; set; }
		}
		//ロード。
		public cResultInfo results { get; private set; }
	}
	public sealed partial class cReceiveClubMainGet : cServerConnectManager.cReceiveItem
	{
		public sealed partial class cResultInfo
		{
			/// <summary>
			/// The school name and rank also appear on the login result, and this response adds
			/// school_rank_exp.
			/// </summary>
			public string school_name { get; private set; }
			public string school_rank { get; private set; }
			public int school_rank_exp { get; private set; }
		}
		public cResultInfo results { get; private set; }
	}
}
