/*
 * Forwards OnStartBannerMove to the cSceneSougouMenu on the assigned object, doing nothing if
 * either is missing.
 */
using UnityEngine;

public class cSougouMenuBatterAnime : MonoBehaviour
{
	[SerializeField]
	GameObject sougouMainObj = null;


	void Awake()
	{
		
	}

	void Update()
	{
		
	}

	public void OnStartBannerMove()
	{
		if(sougouMainObj != null)
		{
			cSceneSougouMenu menu = sougouMainObj.GetComponent<cSceneSougouMenu>();
			if(menu != null)
			{
				menu.OnStartBannerMove();
			}
		}
	}
}
