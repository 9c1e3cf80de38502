/*
 * Shows one entry of the Big League ranking: its frame, place, manager icon, user name, league
 * rank, win and loss counts, and a marker for the local player. OnUpdateItem does all of the
 * binding from a single ranking record. Images are loaded by name through cGraphicAutoBind, and
 * the local player is recognised by comparing user_id with the saved user ID.
 */
#region

using Library.Common;
using UnityEngine;
using UnityEngine.UI;

#endregion

[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Ranking Item")]
[DisallowMultipleComponent]
public sealed class cBigLeagueRankingListItem : cMonoBehaviourEx
{
    [SerializeField]    [TooltipAttribute("フレーム")]        private Image m_Frame;

	[SerializeField]	[TooltipAttribute("ランキング画像")]	private Image   m_RankingImage;
    [TooltipAttribute("ランキング文字")]
	[SerializeField]	private cNumber m_RankingNumber;

	[TooltipAttribute("マネージャ画像")]
	[SerializeField]	private cFacePlate m_Face;

	[SerializeField]	[TooltipAttribute("ユーザー名")]	private Text    m_UserName;

	[SerializeField]	[TooltipAttribute("BIGリーグランク画像")]	private Image m_RankImage;

    [TooltipAttribute("勝利数")]
    [SerializeField]	private cNumber m_WinNumber;
	[TooltipAttribute("敗北数")]
    [SerializeField]	private cNumber m_LoseNumber;

	[SerializeField]	[TooltipAttribute("☆YOU☆")]	private Image   m_YouImage;

    public int UniqueID { get; private set; }


    public void OnUpdateItem(int unique_id, cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo info)
	{
	    // The id is recorded even for a null record, which then returns with the previous visuals
	    // in place.
	    UniqueID = unique_id;
	    if (info == null)
	    {
			return ;
	    }

	    // Any place of 3 or less gets the image display; every other place gets a number.
	    var is_ranking = info.ranking_num <= 3;

        //背景色
	    var frame_number = -1;
	    // Frame choice: the top three use frame 8, the local player uses 7 and everyone else uses
	    // 6. A local player in the top three therefore gets the top-three frame. For example, 7
	    // names ks_big_ran_w007.
	    if (is_ranking)
	    {
	        frame_number = 8;
	    }
        else if(info.user_id == cSystem.PrefMgr.SaveData.UserID)
        {
            frame_number = 7;
        }
        else
        {
            frame_number = 6;
        }

	    if (frame_number != -1)
	    {
			cGraphicAutoBind.Create(m_Frame,  "atlas/bigleague", "bigleague_1", "ks_big_ran_w" + frame_number.ToString("000"));
	    }

        //ランク
		if( m_RankingImage )	{ m_RankingImage.enabled = is_ranking;					}
		// The place image and the place number are exclusive: one is shown and the other is
		// hidden.
		cExtensions.SafeSetActivate(m_RankingNumber, !is_ranking);

		if( is_ranking )
		{
		    // Place 2 loads ks_big_ran_w002, using the same naming scheme as the frames.
		    var ranking_binder = cGraphicAutoBind.Create(m_RankingImage, "atlas/bigleague", "bigleague_1",
		        "ks_big_ran_w" + info.ranking_num.ToString("000"));
		    if (ranking_binder)
		    {
		        ranking_binder.OnLoadFinished = () =>
		        {
		            m_RankingImage.SetNativeSize();
		        };
		    }
		}
		else if (info.ranking_num <= 100)
		{
		    cNumber.Create(ref m_RankingNumber, info.ranking_num);
		}
		else
		{
			cNumber.SetLabelString(ref m_RankingNumber, "101位以下");
		}

		//マネージャーのアイコン
	    if (m_Face)
	    {
	        // Without a manager kind the icon is hidden. Otherwise the bundle path and the asset
	        // name are both built from the kind and a three-digit cloth number; for example, cloth
	        // 5 becomes 005.
	        if (string.IsNullOrEmpty(info.manager_kind))
	        {
	            m_Face.SafeSetActivate(false);
	        }
	        else
	        {
	            m_Face.SafeSetActivate(true);
	            m_Face.SetActiveSenshuIconObj(false);
	            m_Face.SetActiveManagerIconObj(true);
	            m_Face.ChangeManagerFaceImg(
	                new telvarenDefine.cAssetBundleInfo("manager/icon/ks_icon_" + info.manager_kind + "_" + info.manager_cloth.ToString("000"),
	                    "ks_icon_" + info.manager_kind + "_" + info.manager_cloth.ToString("000")));
	            m_Face.ChangeRarityImg(info.manager_rarity);
	            // Only the manager icon stays visible: the player icon, the rarity text, the star
	            // display and the SetGenkaiToppaActive display are turned off.
	            m_Face.SetGenkaiToppaActive(false);
	            m_Face.RarityTextActive(false);
	            m_Face.SetStarActiveFlg(false, null, 0, 0);
	        }
	    }

		//ユーザー名
	    if (m_UserName)
	    {
	        m_UserName.text = info.name;
	    }

        //リーグランク
	    if (m_RankImage)
	    {
	        var binder_index = -1;
	        var rank_key = string.Empty;
	        // C and B codes select bigleague_rank_0 and A and S codes select bigleague_rank_1,
	        // with the key as the sprite suffix. For example, A2 gives RANK_220px_AA. An unlisted
	        // code leaves the image unchanged.
	        switch (info.rank)
	        {
	            case "C1":
	                binder_index = 0;
	                rank_key = "C";
	                break;
	            case "C2":
	                binder_index = 0;
                    rank_key = "CC";
	                break;
	            case "C3":
	                binder_index = 0;
                    rank_key = "CCC";
	                break;
                case "C4":
                    binder_index = 0;
                    rank_key = "C4";
                    break;
                case "C5":
                    binder_index = 0;
                    rank_key = "C5";
                    break;
                case "B1":
                    binder_index = 0;
                    rank_key = "B";
                    break;
                case "B2":
                    binder_index = 0;
                    rank_key = "BB";
                    break;
                case "B3":
                    binder_index = 0;
                    rank_key = "BBB";
                    break;
                case "B4":
                    binder_index = 0;
                    rank_key = "B4";
                    break;
                case "B5":
                    binder_index = 0;
                    rank_key = "B5";
                    break;
                case "A1":
                    binder_index = 1;
                    rank_key = "A";
                    break;
                case "A2":
                    binder_index = 1;
                    rank_key = "AA";
                    break;
                case "A3":
                    binder_index = 1;
                    rank_key = "AAA";
                    break;
                case "S1":
                    binder_index = 1;
                    rank_key = "S";
                    break;
                case "S2":
                    binder_index = 1;
                    rank_key = "S2";
                    break;
                case "S3":
                    binder_index = 1;
                    rank_key = "S3";
                    break;
                case "SS":
                    binder_index = 1;
                    rank_key = "SS";
                    break;
                case "SSS":
                    binder_index = 1;
                    rank_key = "SSS";
                    break;
                default: break;
            }

            if (binder_index != -1)
            {
                var binder = cGraphicAutoBind.Create(m_RankImage, "atlas/bigleague", "bigleague_rank_" + binder_index,
                    "RANK_220px_" + rank_key);
                if (binder)
                {
                    binder.OnLoadFinished = () =>
                    {
                        // Once the sprite has loaded, resizes through the Graphic on the binder's
                        // own GameObject.
                        var graphic = binder.GetComponent<Graphic>();
                        if (graphic)
                        {
                            graphic.SetNativeSize();
                        }
                    };
                }
            }

	    }

		//勝利数
		cNumber.Create(ref m_WinNumber, info.win_num);
		//敗北数
		cNumber.Create(ref m_LoseNumber, info.lose_num);

		//YOUさん
	    if (m_YouImage)
	    {
	        // Set on every bind, so a reused row drops the marker when it shows another user.
	        m_YouImage.enabled = info.user_id == cSystem.PrefMgr.SaveData.UserID;
	    }
	}
}
