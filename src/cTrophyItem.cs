/*
 * Shows one trophy from server data and, when clicked, opens the controller's popup with the
 * trophy's name, description and date.
 */
using UnityEngine;
using UnityEngine.UI;

public class cTrophyItem : MonoBehaviour 
{
	[SerializeField]
	string trophyAssetName;
	public int missionId { get; private set; }

	string m_TrophyName;
	string m_Description;
	string m_GetDate;


	public enum eTropheType
	{
		None,
		bronze,
		silver,
		gold
	}

	cKouchousituController m_KouchousituController;

	public void SetData(cKouchousituController ctrl, cServerConnectManager.cReceiveTrophyList.cResultInfo.cTrophyInfo info)
	{
		if (info == null)
		{
			return;
		}
		m_KouchousituController = ctrl;
		// Status 0 hides the item. Otherwise the status picks the eTropheType name for the
		// graphic; for example, status 2 loads the "_silver" asset. The text values are stored
		// even when the item is hidden.
		if (info.status == 0)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);

			if (!string.IsNullOrEmpty(trophyAssetName))
			{
				var Status = System.Enum.GetName(typeof(eTropheType), info.status);

				var Component = cGraphicAutoBind.Create(this, "trophy/" + trophyAssetName + "_" + Status, trophyAssetName + "_" + Status);
			}
		}
		m_TrophyName = info.name;
		m_Description = info.description;
		m_GetDate = info.get_date;
	}

	public void OnClick()
	{
		if (m_KouchousituController != null)
		{
			m_KouchousituController.OnOpenPopup(m_TrophyName, m_Description, m_GetDate);
		}
	}
}
