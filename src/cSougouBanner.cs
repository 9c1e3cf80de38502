/*
 * Banner button that passes its stored URL to cSceneSougouMenu when pushed.
 */
using UnityEngine;

public class cSougouBanner : MonoBehaviour 
{
	string bannerUrl;
	cSceneSougouMenu m_SougouMenu;
	private cSceneSougouMenu pSougouMenu
	{
		get
		{
			// If no menu was given through SetSougouMenu, it is looked up by scene path and
			// cached.
			if (m_SougouMenu == null)
			{
				var obj = GameObject.Find("SceneLobby/Variable/Sougou/SougouMainObj/SogoMenuControllerObj");
				if (obj != null)
				{
					m_SougouMenu = obj.GetComponent<cSceneSougouMenu>();
				}
			}
			return m_SougouMenu;
		}
	}	                    

	public void OnBannerPush()
	{
		if(pSougouMenu != null) {
			pSougouMenu.OnBannerTouch(bannerUrl);
		}
	}

	public void SetBannerUrl(string set_url)
	{
		this.bannerUrl = set_url;
	}

	public void SetSougouMenu(cSceneSougouMenu set_sougou)
	{
		this.m_SougouMenu = set_sougou;
	}
}
