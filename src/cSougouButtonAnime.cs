/*
 * Shrinks and darkens a menu plate according to how far its x position is from the centre. It
 * forwards taps to cSceneSougouMenu only when the plate is near the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class cSougouButtonAnime : MonoBehaviour
{
	[SerializeField, Header("拡縮や色変更の最大値状態になる座標")]
	float maxPosition = 0.0f;
	[SerializeField, Header("関数を呼び出したいオブジェクトを設定")]
	GameObject mainSougouObj = null;

	readonly float SCALE_SUB = 0.1f;
	readonly float COLOR_SUB = 0.4f;
	readonly float COLOR_ALPHA_SUB = 0.2f;

	void Awake()
	{
		
	}

	void Update()
	{
		
	}

	public void OnUpdatePlateAnime()
	{
		Vector3 localPos = this.transform.localPosition;

		if(localPos.x < 0f || localPos.x > 0f) {
			
			// Example with maxPosition 100: x 50 gives rate 0.5, scale 0.95 and grey 0.8. x -50
			// gives scale 1.05, grey clamped to 1 and alpha 0.5. Scale itself is not clamped.
			float rate = localPos.x / maxPosition;
			float scaleRate = SCALE_SUB * rate;
			float scale = 1f - scaleRate;
			Vector3 scaleVec = new Vector3(scale, scale, 1f);
			this.transform.localScale = scaleVec;

			Image img = this.GetComponent<Image>();
			if(img != null){
				float colorRate = COLOR_SUB * rate;
				// The cap keeps grey at 0.6 or above however far the plate moves in the positive
				// direction.
				if(colorRate > COLOR_SUB){
					colorRate = COLOR_SUB;
				}
				float colorScale = 1f - colorRate;
				if(colorScale >= 1f){
					colorScale = 1f;
				}
				// マイナス方向？
				float colorAlpha = 1f;
				if(rate < 0f){
					colorAlpha = 1f + (rate);
				}
				Color col = new Color(colorScale, colorScale, colorScale, colorAlpha);
				img.color = col;
			}
		}else{
			// At exactly x 0 the plate is reset to full size and opaque white.
			Vector3 scaleVec = new Vector3(1f, 1f, 1f);
			this.transform.localScale = scaleVec;
			Image img = this.GetComponent<Image>();
			if(img != null){
				Color col = new Color(1f, 1f, 1f, 1f);
				img.color = col;
			}
		}
	}

	public void OnGotoManageHome()
	{
		if(mainSougouObj != null)
		{
			cSceneSougouMenu menu = mainSougouObj.GetComponent<cSceneSougouMenu>();
			if(menu != null)
			{
				Vector3 localPos = this.transform.localPosition;
				// Only a plate within 4 units of the centre reacts, so taps on the side plates are
				// ignored.
				if(localPos.x <= 4f && localPos.x >= -4f)
				{
					menu.OnGotoGamenaiMain();
				}
			}
		}
	}

	public void OnGotoGakuseiRyou()
	{
		if(mainSougouObj != null)
		{
			cSceneSougouMenu menu = mainSougouObj.GetComponent<cSceneSougouMenu>();
			if(menu != null)
			{
				Vector3 localPos = this.transform.localPosition;
				if(localPos.x <= 4f && localPos.x >= -4f)
				{
					menu.OnGotoRyou();
				}
			}
		}
	}

	public void OnGotoGBigReag()
	{
		if(mainSougouObj != null)
		{
			cSceneSougouMenu menu = mainSougouObj.GetComponent<cSceneSougouMenu>();
			if(menu != null)
			{
				Vector3 localPos = this.transform.localPosition;
				if(localPos.x <= 4f && localPos.x >= -4f)
				{
					menu.OnGotoBigReag();
				}
			}
		}
	}

	public void OnGotoEvent()
	{
		if(mainSougouObj != null)
		{
			cSceneSougouMenu menu = mainSougouObj.GetComponent<cSceneSougouMenu>();
			if(menu != null)
			{
				Vector3 localPos = this.transform.localPosition;
				if(localPos.x <= 4f && localPos.x >= -4f)
				{
					menu.OnGotoEvent();
				}
			}
		}
	}

}
