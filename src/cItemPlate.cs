/*
 * A UI plate for one item that shows an icon and a count, keeps the item data, a controller and a
 * usable flag, and on a button press passes the shown sprite, the data and the flag to the
 * controller. The controller must be set before a press, or the press does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class cItemPlate : MonoBehaviour
{
	//====================================//reference

	[SerializeField]
	private Image itemIcon			= null;
	[SerializeField]
	private Text itemCountText		= null;
	[SerializeField]
	private GameObject itemShadowObj= null;

	//====================================//property
	
	cItemDataBase itemData;
	cItemController itemController;
	
	bool useOkFlg = false;

	ItemCallBack itemCB;

	//====================================//define

	public delegate void ItemCallBack();

	//====================================//original function

	public void Init()
	{
	}

	public void SetItemController(cItemController item_ctr)
	{
		itemController = item_ctr;
	}
	
	public void SetItemData(cItemDataBase item_data)
	{
		itemData = item_data;

		// A null item leaves the count text as it was.
		if (itemData != null)
		{
			SetCountText(itemData.GetCount());
		}
	}

	public void SetIcon(Sprite set_spr)
	{
		if (itemIcon != null)
		{
			itemIcon.sprite = set_spr;
		}
	}

	public void SetIcon(int item_id)
	{
		cServerConnectManager.cMasterItemInfo item_data = cSystem.DatabaseMgr.GetItem(item_id);
		
		// An unknown id returns early and leaves the current icon unchanged.
		if (item_data == null)
		{
			return;
		}

		cGraphicAutoBind.Create(itemIcon, item_data.icon_resource.AssetBundleInfo);
	}

	public void SetCountText(int set_count)
	{
		if (itemCountText != null)
		{
			// Concatenating with an empty string turns the number into text, so 5 shows as "5".
			itemCountText.text = string.Empty + set_count;
		}
	}

	public void SetUseOkFlg(bool ok_flg)
	{
		useOkFlg = ok_flg;
	}
	
	public void SetActiveShadowObj(bool set_active)
	{
		if (itemShadowObj != null)
		{
			itemShadowObj.SetActive(set_active);
		}
	}
	
	//====================================//on event

	public void OnPushButton()
	{
		if (itemController != null)
		{
			// This sends whatever sprite the icon holds at the moment of the press.
			itemController.OnDispShousai(itemIcon.sprite, itemData, useOkFlg);
		}
	}
}
