/*
 * Fills one shop list plate from a cSceneShopController.ShopData entry and forwards taps to the
 * controller set by SetShopController. SetData picks the layout by type. SubLimit keeps the
 * remaining count and the shadow overlay current after purchases.
 */
using UnityEngine;
using UnityEngine.UI;

public class cShopPlate : MonoBehaviour 
{
	[SerializeField]
	GameObject iconObj;
	[SerializeField]
	Image iconImg = null;
	[SerializeField]
	Text nameText = null;
	[SerializeField]
	Text nedanText = null;
	[SerializeField]
	Text tankaText = null;
	[SerializeField]
	Text restText = null;
	[SerializeField]
	GameObject shadowObj;

	public cSceneShopController.ShopData shopData;
	cSceneShopController shopCtrl;

	public void SetData(cSceneShopController.ShopData set_data)
	{
		shopData = set_data;
		if (shopData != null) {
			// Type 0 uses the priced layout with the yen suffix and no icon. Any other type shows
			// the icon, puts setumei in the nedan text and puts the price in the tanka text.
			if(shopData.type == 0){
				SetDaiyaData(shopData.name, shopData.price, shopData.count);
			} else {
				SetItemData(shopData.name, shopData.price, shopData.setumei, shopData.limit);
			}
		}
	}

	public void SetIconImg(Sprite set_spr)
	{
		if(iconImg == null) {
			return;
		}
		iconImg.sprite = set_spr;
	}

	public void SetIconImg (cServerConnectManager.cResourceInfo info)
	{
		if (info == null)
		{
			return;
		}
		if(iconImg == null) {
			return;
		}
		// The icon stays transparent until the asset bundle image finishes loading, then becomes
		// opaque.
		iconImg.color = new Color(iconImg.color.r, iconImg.color.g, iconImg.color.b, 0f);
		var obj = cGraphicAutoBind.Create(iconImg, info.AssetBundleInfo);
		obj.OnLoadFinished = () =>
		{
			iconImg.color = new Color(iconImg.color.r, iconImg.color.g, iconImg.color.b, 1f);
		};
	}

	public void SetDaiyaData(string _name, int _price, int _count)
	{
		SetNameText(_name);
		SetNedanText("" + _price + "円");
		SetTankaText("");
		SetItemIconActive(false);
	}

	public void SetItemData(string _name, int _price, string _setumei, int _limit)
	{
		SetNameText(_name);
		SetSetumeiText(_setumei);
		SetTankaText("" + _price + "" );
		SetItemIconActive(true);
		// A negative limit means no count is shown; a limit of 0 also turns on the shadow.
		if (_limit >= 0) {
			restText.text = "あと<color=#E60000>" + _limit + "</color>個まで";
			restText.gameObject.SafeSetActivate(true);
			if(_limit == 0) {
				shadowObj.SafeSetActivate(true);
			}
		}
	}

	public void SetNameText(string set_text)
	{
		if (nameText != null) {
			nameText.text = set_text;
		}
	}

	public void SetNedanText(string set_text)
	{
		if (nedanText != null) {
			nedanText.text = set_text;
		}
	}

	public void SetSetumeiText(string set_text)
	{
		SetNedanText(set_text);
	}

	public void SetTankaText(string set_text)
	{
		if (tankaText != null) {
			tankaText.text = set_text;
		}
	}

	public void SetItemIconActive(bool set_active)
	{
		if (iconObj != null) {
			iconObj.SetActive(set_active);
		}
	}

	public void SetShopController(cSceneShopController set_ctrl)
	{
		this.shopCtrl = set_ctrl;
	}

	//タップしたときコールバック
	public void OnButtonPush()
	{
		if(shopCtrl != null){
			shopCtrl.OnShopPlateButton(gameObject, shopData);
		}
	}

	public void SubLimit(int num)
	{
		// Example: limit 2 and num 5 gives -3, which is clamped to 0 so the shadow appears. A
		// negative limit is left unchanged.
		if(shopData.limit >= 0)
		{
			shopData.limit -= num;
			if(shopData.limit < 0) {
				shopData.limit = 0;
			}
			restText.text = "あと<color=#E60000>" + shopData.limit + "</color>個まで";
			if(shopData.limit == 0) {
				shadowObj.SafeSetActivate(true);
			}
		}
	}
	
}
