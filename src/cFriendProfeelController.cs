/*
 * Fills a friend's profile panel from a server friend-info record. SetFriendProfeel returns at
 * once on null and otherwise hands each field of the record to its own setter. Each setter writes
 * only when its inspector reference is assigned, so an unassigned field is skipped instead of
 * raising an error. SetRankImage maps a rank code to a sprite in one of two atlases and loads it
 * through an asset bundle binding. Listeners for the release action are kept in one UnityEvent and
 * managed through the add, set, remove and clear methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using static Library.Common.telvarenDefine;

public class cFriendProfeelController : cMonoBehaviourEx
{
	[SerializeField]
	private Text m_LastLoginText;

	[SerializeField]
	private Text m_SchoolNameText;

	[SerializeField]
	private Text m_UserNameText;

	[SerializeField]
	private Text m_CommentText;

	[SerializeField]
	private Image m_RankImage;

	[SerializeField]
	private GameObject m_ManagerObj;

	/// <summary>
	/// Created when the field is initialized, so the listener methods work before any other setup
	/// has run.
	/// </summary>
	private UnityEvent m_OnReleaseEvent = new UnityEvent();

	public void SetFriendProfeel(cServerConnectManager.cFriendUserInfo info)
	{
		if (info == null)
		{
			return;
		}
		SetLastLoginText(info.login_recode);
		SetSchoolNameText(info.school_name);
		SetUserNameText(info.name);
		SetCommentText(info.comment);
		SetManagerImage(info.mymanager);
	}

	public void SetLastLoginText(string text)
	{
		if (m_LastLoginText != null)
		{
			m_LastLoginText.text = text;
		}
	}

	public void SetSchoolNameText(string text)
	{
		if (m_SchoolNameText != null)
		{
			m_SchoolNameText.text = text;
		}
	}

	public void SetUserNameText(string text)
	{
		if (m_UserNameText != null)
		{
			m_UserNameText.text = text;
		}
	}

	public void SetCommentText(string text)
	{
		if (m_CommentText != null)
		{
			m_CommentText.text = text;
		}
	}

	public void SetRankImage(string rankname)
	{
		if (m_RankImage == null)
		{
			return;
		}
		// C and B ranks choose atlas bigleague_rank_0, and A and S ranks choose bigleague_rank_1.
		// A rank code that matches no case keeps scriptname "SSS" and leaves atlasName unchanged.
		string atlasName = string.Empty;
		string scriptname = "SSS";
		switch (rankname)
		{
			case "C1":
			{
				scriptname = "C";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "C2":
			{
				scriptname = "CC";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "C3":
			{
				scriptname = "CCC";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "C4":
			{
				scriptname = "C4";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "C5":
			{
				scriptname = "C5";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "B1":
			{
				scriptname = "B";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "B2":
			{
				scriptname = "BB";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "B3":
			{
				scriptname = "BBB";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "B4":
			{
				scriptname = "B4";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "B5":
			{
				scriptname = "B5";
				atlasName = "bigleague_rank_0";
				break;
			}
			case "A1":
			{
				scriptname = "A";
				atlasName = "bigleague_rank_1";
				break;
			}
			case "A2":
			{
				scriptname = "AA";
				atlasName = "bigleague_rank_1";
				break;
			}
			case "A3":
			{
				scriptname = "AAA";
				atlasName = "bigleague_rank_1";
				break;
			}
			case "S1":
			{
				scriptname = "S";
				atlasName = "bigleague_rank_1";

				break;
			}
			case "S2":
			{
				scriptname = "S2";
				atlasName = "bigleague_rank_1";
				break;
			}
			case "S3":
			{
				scriptname = "S3";
				atlasName = "bigleague_rank_1";
				break;
			}
			case "SS":
			{
				scriptname = "SS";
				atlasName = "bigleague_rank_1";
				break;
			}
			case "SSS":
			{
				scriptname = "SSS";
				atlasName = "bigleague_rank_1";
				break;
			}
		}
		// The sprite name is the fixed prefix plus scriptname; for example, "B2" gives atlas
		// bigleague_rank_0 and sprite "RANK_220px_BB".
		var assetbundle = new cSubAssetBundleInfo("atlas/bigleague", atlasName, "RANK_220px_" + scriptname);
		var image2 = cGraphicAutoBind.Create(m_RankImage, assetbundle);
		
		if (image2)
		{
			// The load finishes later, so native size is applied in this callback, once the sprite
			// is in place.
			image2.OnLoadFinished = () =>
			{
				m_RankImage.SetNativeSize();
			};
		}
	}

	public void SetManagerImage(cServerConnectManager.cFriendUserInfo.cMyManagerInfo manager)
	{
		if (m_ManagerObj == null)
		{
			return;
		}
		// The bundle path and the asset name are both built from kind and fuku joined by an
		// underscore, with "manager/" in front of the path. The returned binding is not kept.
		cManagerBind cManagerBind = global::cManagerBind.Create(m_ManagerObj, "manager/" + manager.kind + "_" + manager.fuku, manager.kind + "_" + manager.fuku, eManagerFaceType.Normal);
	}

	public void AddReleaseButtonEvent(UnityAction act)
	{
		m_OnReleaseEvent.AddListener(act);
	}

	public void SetReleaseButtonEvent(UnityAction act)
	{
		// Clearing first makes act the only listener after the call.
		ClearReleaseButtonEvent();
		AddReleaseButtonEvent(act);
	}

	public void RemoveReleaseButtonEvent(UnityAction act)
	{
		m_OnReleaseEvent.RemoveListener(act);
	}

	public void ClearReleaseButtonEvent()
	{
		m_OnReleaseEvent.RemoveAllListeners();
	}
}
