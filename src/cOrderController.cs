/*
 * Runs an order screen that asks the server for a team's batting order and lays the players into
 * batting-order slots. CreateOrder clears IsLoaded and sends the order type's numeric value as the
 * target. When a cServerConnectManager notifies this component, Notify picks out finished
 * OrderList replies, hands their results to SetOrder and sets IsLoaded. SetOrder matches each
 * order entry to a team member by character id and fills the slot at that entry's batting order.
 * Callers register one callback per eCallBackType with SetEvent, and the question and finish
 * button handlers invoke them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Library.Common;

/// <summary>
/// オーダー画面(プレハブ "OrderObject"). サーバーのオーダーを読み込み、打順の各枠(cOrderItem)に並べる.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/Common/Order Controller")]
public sealed class cOrderController : cActor
{
	/// <summary>
	/// オーダーの種類. 値はオーダー一覧取得(Connect_OrderList)の target_code.
	/// </summary>
	public enum eOrderType
	{
		/// <summary>
		/// CreateOrder casts this value to int and sends it unchanged, so BigLeague requests target
		/// 2.
		/// </summary>
		BigLeague = 2,
	}

	/// <summary> 画面から呼び出し元へ知らせること </summary>
	public enum eCallBackType
	{
		ClickQuestionButton,	// ？ボタン
		Finished,				// オーダー画面を終えた
	}

	/// <summary> ドラッグで入れ替えるもの </summary>
	public enum eDragMode
	{
		None,
		Plate,		// 選手(守備位置ごと)
		Defenced,	// 守備位置だけ
	}

	/// <summary> 利き手(投打) </summary>
	public enum eFormAndName
	{
		[LabeledEnum("右")] Right,
		[LabeledEnum("左")] Left,
		[LabeledEnum("両")] Both,
	}

	/// <summary> 投手の役割 </summary>
	public enum ePitcherTypeAndName
	{
		[LabeledEnum("先発")] Starter,
		[LabeledEnum("抑え")] Closer,
	}

	/// <summary>
	/// 選手の表示用情報(名前・守備・顔・スキル)
	/// </summary>
	public class cAccessSetInfo
	{
		/// <summary> 顔のパーツ </summary>
		public sealed class tagFaceInfo
		{
			public int Body		{ get; set; }
			public int Skin		{ get; set; }
			public int Hair		{ get; set; }
			public int Ear		{ get; set; }
			public int Eye		{ get; set; }
			public int EyeBrow	{ get; set; }
			public int Mouth	{ get; set; }
			public int Nose		{ get; set; }
		}

		/// <summary> スキル・必殺技 </summary>
		public sealed class tagSpecialInfo
		{
			public int ID		{ get; set; }
			public int Level	{ get; set; }
		}

		public string							Name			{ get; protected set; }
		public string							Rarity			{ get; protected set; }
		public cCharactorData.ePOSITION			DefencePosition	{ get; protected set; }
		public ePitcherTypeAndName				PitcherType		{ get; protected set; }
		public eFormAndName						BattingForm		{ get; protected set; }
		public eFormAndName						PitchingForm	{ get; protected set; }
		public tagFaceInfo						Face			{ get; protected set; }
		public tagSpecialInfo					Skill			{ get; protected set; }
		public tagSpecialInfo					Finisher		{ get; protected set; }
	}

	/// <summary>
	/// 選手の表示用情報に能力と成績を加えたもの
	/// </summary>
	public sealed class cAccessStatusSetInfo : cAccessSetInfo
	{
		/// <summary> 変化球の種類(0は無し) </summary>
		public enum ePitchingType
		{
		}

		/// <summary> 変化球 </summary>
		public sealed class cPitchingInfo
		{
			public ePitchingType	Type	{ get; set; }
			public int				Level	{ get; set; }
		}

		// 投手
		public int				Fast			{ get; private set; }	// 球威
		public int				Change			{ get; private set; }	// 変化
		public int				Stamina			{ get; private set; }	// スタミナ
		public int				Speed			{ get; private set; }	// 球速
		public float			DefenceScore	{ get; private set; }	// 防御率
		public cPitchingInfo[]	PitcherInfo		{ get; private set; }	// 変化球
		// 野手
		public int				Technique		{ get; private set; }	// 巧打
		public int				Power			{ get; private set; }	// 長打
		public int				Defence			{ get; private set; }	// 走力
		public float			Meet			{ get; private set; }	// 打率
		public int				Homerun			{ get; private set; }	// 本塁打
		public int				Rbi				{ get; private set; }	// 打点

		/// <summary>
		/// Both public overloads return null for null input; otherwise each converts its source
		/// into the same parameter object and uses the private builder.
		/// </summary>
		public static cAccessStatusSetInfo Create(cServerConnectManager.cTeammemberInfo member)
		{
			return (member == null) ? null : Create(member.SetJsonParameta());
		}

		public static cAccessStatusSetInfo Create(cServerConnectManager.cReceiveUnitList.cResultInfo.cProPlayerInfo player)
		{
			return (player == null) ? null : Create(player.SetJsonParametaPro());
		}

		private static cAccessStatusSetInfo Create(cCharactorDataJson.Parameta p)
		{
			var info = new cAccessStatusSetInfo();

			info.Name				= p.Familyname;
			info.Rarity				= p.Rare;
			info.DefencePosition	= (cCharactorData.ePOSITION)p.Mainposition;
			// Any Pitchtype other than 0 becomes Closer, and in the same way the pitching hand is
			// Right only for 0 and Left for every other value.
			info.PitcherType		= (p.Pitchtype == 0) ? ePitcherTypeAndName.Starter : ePitcherTypeAndName.Closer;
			info.PitchingForm		= (p.Pittingdominant == 0) ? eFormAndName.Right : eFormAndName.Left;
			// Batting hand maps 0 to Right, 1 to Left and every other value, such as 2, to Both.
			info.BattingForm		= (p.Battingdominant == 0) ? eFormAndName.Right : (p.Battingdominant == 1) ? eFormAndName.Left : eFormAndName.Both;
			info.Face				= new tagFaceInfo { Body = p.Body, Skin = p.Skin, Hair = p.Hair, Ear = p.Ear, Eye = p.Eye, EyeBrow = p.Eyebro, Mouth = p.Mouth, Nose = p.Nose };
			info.Skill				= new tagSpecialInfo { ID = p.Skill, Level = p.Lvskill };
			info.Finisher			= new tagSpecialInfo { ID = p.Finisher, Level = p.Lvfinisher };

			info.Fast			= p.GetNowFst();
			info.Change			= p.GetNowBrk();
			info.Stamina		= p.GetNowSta();
			info.Speed			= p.GetSpeedCalculation();
			// 防御率・打率は成績から計算した値が100倍・1000倍なので戻す
			info.DefenceScore	= p.GetERACalculation() / 100.0f;
			// There are always three entries, one per Typeblk and Lvblk pair, in that order.
			info.PitcherInfo	= new cPitchingInfo[]
			{
				new cPitchingInfo { Type = (ePitchingType)p.Typeblk1, Level = p.Lvblk1 },
				new cPitchingInfo { Type = (ePitchingType)p.Typeblk2, Level = p.Lvblk2 },
				new cPitchingInfo { Type = (ePitchingType)p.Typeblk3, Level = p.Lvblk3 },
			};

			info.Technique		= p.GetNowTec();
			info.Power			= p.GetNowPow();
			info.Defence		= p.GetNowRun();
			// Example: an average calculation of 287 is stored as 0.287.
			info.Meet			= p.GetAverageCalculation() / 1000.0f;
			info.Homerun		= p.Rechomerun;
			// 打点はrecaverageに入っている(cCharactorStatusと同じ)
			info.Rbi			= p.Recaverage;

			return info;
		}
	}

	[SerializeField, Header("打順の枠(打順0から)")]
	private cOrderItem[]	m_OrderItem;

	/// <summary>
	/// One slot per callback type, sized from the enum's name count and indexed by its value, so
	/// the enum values need to stay contiguous from zero. Slots stay null until SetEvent creates
	/// them.
	/// </summary>
	private UnityEvent[]	m_Event = new UnityEvent[Enum.GetNames(typeof(eCallBackType)).Length];

	/// <summary> オーダーを読み込み終えたか </summary>
	public bool IsLoaded { get; private set; }

	/// <summary>
	/// オーダーを作る(サーバーから読み込む)
	/// </summary>
	public void CreateOrder(eOrderType type)
	{
		IsLoaded = false;
		cSystem.ServerMgr.Connect_OrderList(this, (int)type);
	}

	/// <summary>
	/// 知らせる先を設定(種類ごとに一つ)
	/// </summary>
	public void SetEvent(eCallBackType type, UnityAction call)
	{
		UnityEvent ev = m_Event[(int)type];
		// The event is created lazily, and removing listeners before adding makes each call
		// replace the previous callback, so passing null just clears the slot.
		if (ev == null) { ev = m_Event[(int)type] = new UnityEvent(); }
		ev.RemoveAllListeners();
		if (call != null) { ev.AddListener(call); }
	}

	/// <summary>？ボタン</summary>
	public void OnClickQuestionButton()
	{
		InvokeEvent(eCallBackType.ClickQuestionButton);
	}

	/// <summary>オーダー画面を終える(決定/戻る)</summary>
	public void OnFinished()
	{
		InvokeEvent(eCallBackType.Finished);
	}

	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Using the subject as a bool applies Unity's destroyed-object check, and subjects other
		// than the server manager are ignored.
		if (subject && subject.SubjectData != null && subject is cServerConnectManager)
		{
			for (int i = 0; i < subject.SubjectData.Count(); i++)
			{
				var data = subject.SubjectData[i];
				// An entry is used only if it is a ConnectFinished command carrying at least two
				// arguments: the connection type first and the received data second.
				if (data.Command != telvarenDefine.eSendType.ConnectFinished || data.Argument == null || data.Argument.Length < 2) { continue; }
				if ((cServerConnectManager.eConnectType)(int)data.Argument[0] != cServerConnectManager.eConnectType.OrderList) { continue; }

				var order_list = data.Argument[1] as cServerConnectManager.cReceiveOrderList;
				if (order_list != null && order_list.results != null)
				{
					SetOrder(order_list.results);
				}
				// IsLoaded becomes true even when the payload is missing or has no results, so
				// anything waiting on it is released after any finished OrderList reply.
				IsLoaded = true;
			}
		}

		return base.Notify(subject);
	}

	/// <summary>
	/// 打順どおりに選手を枠へ並べる. 枠の無い打順(控え)は並べない.
	/// </summary>
	private void SetOrder(cServerConnectManager.cReceiveOrderList.cResultInfo results)
	{
		// Without slots, order entries or team members nothing is placed, and the slots keep
		// whatever they showed before.
		if (m_OrderItem == null || results.order == null || results.teammember == null) { return; }

		foreach (var order in results.order)
		{
			// Example: with nine slots, an entry with battingorder 9 or higher, or a negative one,
			// is skipped, as is one whose slot is unassigned.
			if (order == null || order.battingorder < 0 || order.battingorder >= m_OrderItem.Length || m_OrderItem[order.battingorder] == null) { continue; }

			// This is a linear search for each entry; the first member whose id equals the entry's
			// charactorid is used, and an unmatched id leaves the slot unchanged.
			var member = Array.Find(results.teammember, x => x != null && x.id == order.charactorid);
			if (member != null)
			{
				// The slot gets the position from the order entry rather than from the member's
				// own data.
				m_OrderItem[order.battingorder].Set(member, (cCharactorData.ePOSITION)order.mainposition);
			}
		}
	}

	private void InvokeEvent(eCallBackType type)
	{
		UnityEvent ev = m_Event[(int)type];
		if (ev != null) { ev.Invoke(); }
	}
}
