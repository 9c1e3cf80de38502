/*
 * Fills one row of a present list from server data, either a present still waiting to be received,
 * a history entry, or a just-received result. Each setter copies name, count and other text into
 * whichever Text fields are assigned, and the first two also pick which icon to show. Each setter
 * records the present's id in presentId as its last step.
 */
using UnityEngine;

using UnityEngine.UI;

public class cPresentListItem : MonoBehaviour
{
	#region [serialize]

	[SerializeField]
	private GameObject iconObj;

	[SerializeField]
	private Image iconImg;

	[SerializeField]
	private cFacePlate facePlate;

	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text numText;

	[SerializeField]
	private Text infoText;

	[SerializeField]
	private Text dateText;

	[SerializeField]
	public Button receiveButton;

	#endregion

	#region [public property]

	/// <summary>
	/// Holds the id from the most recent setter call; it stays 0 until one of them runs.
	/// </summary>
	public int presentId { get; private set; }

	#endregion

	#region	[public method]

	public void SetData(cServerConnectManager.cReceivePresentList.cResultInfo.cPresentsInfo set_data)
	{
		// The icon resource takes priority over a player appearance, which takes priority over a
		// manager appearance. If none match, the icon and face plate keep the visibility left by
		// the previous call, which matters when a row is reused.
		if( set_data.icon_resource != null && iconObj != null && iconImg != null )
		{
			cGraphicAutoBind auto_bind = cGraphicAutoBind.Create(iconImg, set_data.icon_resource.AssetBundleInfo);
			iconObj.SafeSetActivate(true);
			facePlate.gameObject.SafeSetActivate(false);
		}
		else if( set_data.ballplayer_appearance != null && facePlate != null )
		{
			facePlate.ChangeSenshuFaceImg(set_data.ballplayer_appearance);
			iconObj.SafeSetActivate(false);
			facePlate.gameObject.SafeSetActivate(true);
			facePlate.SetActiveSenshuIconObj(true);
			facePlate.SetActiveManagerIconObj(false);
		}
		else if( set_data.manager_appearance != null && facePlate != null )
		{
			// The manager sprite is looked up from the appearance's kind and fuku values rather
			// than passed in directly.
			facePlate.ChangeManagerFaceImg(cFacePlateSpriteChanger.GetManagerFaceIcon(set_data.manager_appearance.kind, set_data.manager_appearance.fuku));
			iconObj.SafeSetActivate(false);
			facePlate.gameObject.SafeSetActivate(true);
			facePlate.SetActiveSenshuIconObj(false);
			facePlate.SetActiveManagerIconObj(true);
		}
		if( nameText != null )
		{
			nameText.text = set_data.name;
		}
		if( numText != null )
		{
			// Rich-text markup colors only the unit suffix, so a count of 3 shows a plain "3"
			// followed by the colored suffix.
			numText.text = set_data.num.ToString() + "<color=#1b1464>個</color>";
		}
		if( infoText != null )
		{
			infoText.text = set_data.description;
		}
		if( dateText != null )
		{
			// A null, empty or all-zero limit_date means there is no deadline, so the no-limit
			// text is shown instead of parsing LimitDate. Any other value is formatted down to the
			// minute.
			if( string.IsNullOrEmpty(set_data.limit_date) || set_data.limit_date.Equals("0000-00-00 00:00:00") )
			{
				dateText.text = "受け取り期限：期限なし";
			}
			else
			{
				dateText.text = "受け取り期限：" + set_data.LimitDate.ToString("yyyy/MM/dd HH:mm") + "まで";
			}
		}

		this.presentId = set_data.id;
	}

	public void SetData(cServerConnectManager.cReceivePresentHistory.cResultInfo.cPresentsInfo set_data)
	{
		if( set_data.icon_resource != null && iconObj != null && iconImg != null )
		{
			cGraphicAutoBind auto_bind = cGraphicAutoBind.Create(iconImg, set_data.icon_resource.AssetBundleInfo);
			iconObj.SafeSetActivate(true);
			facePlate.gameObject.SafeSetActivate(false);
		}
		else if( set_data.ballplayer_appearance != null && facePlate != null )
		{
			facePlate.ChangeSenshuFaceImg(set_data.ballplayer_appearance);
			iconObj.SafeSetActivate(false);
			facePlate.gameObject.SafeSetActivate(true);
			facePlate.SetActiveSenshuIconObj(true);
			facePlate.SetActiveManagerIconObj(false);
		}
		else if( set_data.manager_appearance != null && facePlate != null )
		{
			facePlate.ChangeManagerFaceImg(cFacePlateSpriteChanger.GetManagerFaceIcon(set_data.manager_appearance.kind, set_data.manager_appearance.fuku));
			iconObj.SafeSetActivate(false);
			facePlate.gameObject.SafeSetActivate(true);
			facePlate.SetActiveSenshuIconObj(false);
			facePlate.SetActiveManagerIconObj(true);
		}
		if( nameText != null )
		{
			nameText.text = set_data.name;
		}
		if( numText != null )
		{
			numText.text = set_data.num.ToString() + "<color=#1b1464>個</color>";
		}
		if( infoText != null )
		{
			infoText.text = set_data.description;
		}
		if( dateText != null )
		{
			// History rows show when the present was received, with no check for an empty date.
			dateText.text = "受け取り日時：" + set_data.ReceiveDate.ToString("yyyy/MM/dd HH:mm");
		}

		this.presentId = set_data.id;
	}

	/// <summary>
	/// Sets only name and count, with an uncolored suffix; icon and date fields keep whatever they
	/// showed before.
	/// </summary>
	public void SetReceiveData(cServerConnectManager.cReceivePresentReceive.cResultInfo.cResultInfoInfo.cReceivedPresentsInfo set_data)
	{
		if( nameText != null )
		{
			nameText.text = set_data.name;
		}
		if( numText != null )
		{
			numText.text = set_data.num.ToString() + "個";
		}

		this.presentId = set_data.id;
	}
	#endregion
}
