/*
 * Renders one opponent row in the versus list. The list controller calls OnUpdateItem with an
 * index, the opponent data and a selected flag. The row then shows the name, win and lose counts,
 * the rank badge and the face of the team member whose mainposition is 1, and requests that
 * member's rarity sprite with this row as receiver. When the sprite loads, Notify places it on the
 * face plate. A click reports the stored index and data back to the controller through SelectItem.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BigLeague用.Versusリストアイテム.
/// </summary>
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Versus Item")]
[DisallowMultipleComponent]
public class cBigLeagueVersusListItem : cMonoBehaviourEx
{
	#region Variable.
	[SerializeField, Tooltip("顔アイコン")]
	private cFacePlate m_Face;
	[SerializeField, Tooltip("ユーザー名")]
	private cText m_UserName;
	[SerializeField, Tooltip("勝利数")]
	private cNumber m_Win;
	[SerializeField, Tooltip("敗北数")]
	private cNumber m_Lose;
	[SerializeField, Tooltip("ランク")]
	private Image m_Rank;
	[SerializeField, Tooltip("選択示唆")]
	private Image m_SelectSuggest;

	/// <summary>
	/// These three fields are overwritten on each OnUpdateItem, so a reused row always refers to
	/// its latest data.
	/// </summary>
	private cBigLeagueVersusListController m_Ctrl;
	private Button m_SelectSuggestBtn;
	private cServerConnectManager.cBigLeagueOpponentInfo m_Data;
	#endregion

	#region Accessor.
	public int UniqueID { get; private set; }
	public int UserID { get; private set; }
	#endregion

	#region MonoBehaviour functions.
	/// <summary>
	/// Caches the button on the select hint image. Both ids start at -1 until the first update.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (m_SelectSuggest)
		{
			m_SelectSuggestBtn = m_SelectSuggest.GetComponent<Button>();
		}
		this.UniqueID = -1;
		this.UserID = -1;
	}
	#endregion

	/// <summary>
	/// A selected row gets a non-interactable hint button, so the current choice cannot be pressed
	/// again through it.
	/// </summary>
	public void SetSelect(bool enable_flag)
	{
		if (m_SelectSuggestBtn)
		{
			m_SelectSuggestBtn.interactable = !enable_flag;
		}
	}

	#region cMonoBehaviour functions.
	/// <summary>
	/// Reacts only to messages from cAssetBundleManager. For GetAssetBundle entries whose first
	/// argument is a Sprite, it sets that sprite as the face base image; this is how the rarity
	/// sprite requested in OnUpdateItem arrives. The base handler is always called afterwards.
	/// </summary>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		if (subject && subject.SubjectData != null && subject is cAssetBundleManager)
		{
			for (int i = 0; i < subject.SubjectData.Count(); i++)
			{
				Library.DesignPattern.cSubjectData.cData data = subject.SubjectData[i];
				switch (data.Command)
				{
					case Library.Common.telvarenDefine.eSendType.GetAssetBundle:
						if (m_Face)
						{
							if (data.Argument != null && data.Argument[0] is Sprite)
							{
								m_Face.ChangeBaseImg(data.Argument[0] as Sprite);
							}
						}
						break;
				}
			}
		}
		return base.Notify(subject);
	}
	#endregion

	/// <summary>
	/// 作成（更新）.
	/// </summary>
	public void OnUpdateItem(cBigLeagueVersusListController ctrl, int id, cServerConnectManager.cBigLeagueOpponentInfo data, bool selected)
	{
		// These are stored before the null check, so with null data a click still reports this id.
		// UserID and the shown texts keep their earlier values.
		UniqueID = id;
		m_Ctrl = ctrl;
		m_Data = data;

		if (data == null)
		{
			return;
		}

		UserID = data.user_id;
		if (m_UserName)
		{
			m_UserName.SetMessage(data.name);
		}
		cNumber.Create(ref m_Win, data.win_num);
		cNumber.Create(ref m_Lose, data.lose_num);
		if (m_Rank)
		{
			string assetName = string.Empty;
			// Defaults to "SSS", so an unknown rank still builds sprite name "RANK_220px_SSS"
			// while the sheet name stays empty. A known rank, such as A2, gives sheet
			// bigleague_rank_1 and sprite "RANK_220px_AA".
			string code = "SSS";
			switch (data.rank)
			{
				case "C1":
					code = "C";
					assetName = "bigleague_rank_0";
					break;
				case "C2":
					code = "CC";
					assetName = "bigleague_rank_0";
					break;
				case "C3":
					code = "CCC";
					assetName = "bigleague_rank_0";
					break;
				case "C4":
					code = "C4";
					assetName = "bigleague_rank_0";
					break;
				case "C5":
					code = "C5";
					assetName = "bigleague_rank_0";
					break;
				case "B1":
					code = "B";
					assetName = "bigleague_rank_0";
					break;
				case "B2":
					code = "BB";
					assetName = "bigleague_rank_0";
					break;
				case "B3":
					code = "BBB";
					assetName = "bigleague_rank_0";
					break;
				case "B4":
					code = "B4";
					assetName = "bigleague_rank_0";
					break;
				case "B5":
					code = "B5";
					assetName = "bigleague_rank_0";
					break;
				case "A1":
					code = "A";
					assetName = "bigleague_rank_1";
					break;
				case "A2":
					code = "AA";
					assetName = "bigleague_rank_1";
					break;
				case "A3":
					code = "AAA";
					assetName = "bigleague_rank_1";
					break;
				case "S1":
					code = "S";
					assetName = "bigleague_rank_1";
					break;
				case "S2":
					code = "S2";
					assetName = "bigleague_rank_1";
					break;
				case "S3":
					code = "S3";
					assetName = "bigleague_rank_1";
					break;
				case "SS":
					code = "SS";
					assetName = "bigleague_rank_1";
					break;
				case "SSS":
					code = "SSS";
					assetName = "bigleague_rank_1";
					break;
			}
			Library.Common.telvarenDefine.cSubAssetBundleInfo subInfo = new Library.Common.telvarenDefine.cSubAssetBundleInfo("atlas/bigleague", assetName, "RANK_220px_" + code);
			cGraphicAutoBind autoBind = cGraphicAutoBind.Create(m_Rank, subInfo);
			if (autoBind)
			{
				autoBind.OnLoadFinished = () =>
				{
					m_Rank.SetNativeSize();
				};
			}
		}
		if (m_Face && data.teammember != null)
		{
			// The face uses the first member with mainposition 1. If there is none, the face plate
			// keeps whatever it showed before.
			var info = data.teammember.FirstOrDefault(x => x.mainposition == 1);
			if (info != null)
			{
				m_Face.SetSenshuFace(info.body, info.skin);
				m_Face.SetSenshuHair(info.hair);
				m_Face.SetSenshuEar(info.ear, info.skin);
				m_Face.SetSenshuEye(info.eye);
				m_Face.SetSenshuEyeBrows(info.eyebro);
				m_Face.SetSenshuMouth(info.mouth);
				m_Face.SetSenshuNose(info.nose, info.skin);
				m_Face.RarityTextActive(false);
				m_Face.SetGenkaiToppaActive(false);

				cAssetBundleManager.cRequestConfig iconRequest = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("atlas/rarity");
				// The sprite name is "ks_kyo_rar_" plus the member's rare value. It loads
				// asynchronously and is applied in Notify because this row is passed as the
				// receiver.
				cSystem.AssetBundleMgr.RequestLoad<Sprite>(this, "atlas/rarity", "Rarity", "ks_kyo_rar_" + info.rare, iconRequest);
			}
		}
		// This is reached only with non-null data, so a null update leaves the hint button as it
		// was.
		this.SetSelect(selected);
	}

	#region 入力系.
	public void Button_OnClick()
	{
		if (m_Ctrl)
		{
			m_Ctrl.SelectItem(this.UniqueID, m_Data);
		}
	}
	#endregion
}
