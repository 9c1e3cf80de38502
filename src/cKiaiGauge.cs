/*
 * Draws a gauge on four images whose fillAmount is value / 100 and can preview a cost. BlinkOn
 * shortens the main bar by the cost while the base and blink bars keep the full value. Update then
 * pulses the blink bar's alpha until BlinkOff restores the main bar and empties the other two.
 */
using UnityEngine;
using Library.Common;


public class cKiaiGauge : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Image m_KiaiMeter;

	[SerializeField]
	private UnityEngine.UI.Image m_MiniKiaiMeter;
	
	[SerializeField]
	private UnityEngine.UI.Image m_KiaiMeterBase;

	[SerializeField]
	private UnityEngine.UI.Image m_KiaiMeterBlink;

	private float m_Now;

	private float m_Use;


	private bool	m_BlinkFlg;
	private	int		m_Count;

	private bool	m_BarOn;


	// Use this for initialization
	void Start ()
	{
		// 起動時にBlinkをoffにする
		this.BlinkOff();
		m_Count = 0;
		m_BarOn = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// At the high-speed frame rate the pulse pauses, keeping the last alpha.
		if( cSystem.SceneCtrl.GetFrameRate() == Library.Common.telvarenDefine.HI_SPEED_FPS	)
		{
			// ハイスピードなら処理を飛ばす
			return;
		}

		if( m_BlinkFlg == true )
		{
			if( m_KiaiMeterBlink != null )
			{
				// Alpha is |sin(m_Count × 4.5°)|, rising 0 to 1 and back every 40 frames.
				float sp = m_Count * ( 4.5f * Mathf.Deg2Rad );
				float cnt = Mathf.Sin( sp );
				cnt = Mathf.Abs( cnt );
				Color c = m_KiaiMeterBlink.color;
				c.a = cnt;
				m_KiaiMeterBlink.color = c;
			}
			m_Count++;
		}

	}

	/// <summary>
	/// 気合のゲージを現在値に設定
	/// </summary>
	public void SetKiaiGauge( float now )
	{
		m_Now = now;
		if( m_KiaiMeter != null )
		{
			m_KiaiMeter.fillAmount = now / 100;
		}
		if( m_MiniKiaiMeter != null )
		{
			m_MiniKiaiMeter.fillAmount = now / 100;
		}
		if( m_KiaiMeterBase != null )
		{
			m_KiaiMeterBase.fillAmount = now / 100;
		}
		if( m_KiaiMeterBlink != null )
		{
			m_KiaiMeterBlink.fillAmount = now / 100;
		}
}



	/// <summary>
	/// 使用するときにゲージを点滅させる。
	/// </summary>
	public void BlinkOn( float useValue )
	{
		m_BlinkFlg = true;
		m_Count = 0;

		m_Use = useValue;

		// 使用する分-して表示Gage
		if( m_KiaiMeter != null )
		{
			// With m_Now 80 and useValue 30 the main bar fills to 0.5 and the blink bar to 0.8, so
			// the 0.5-0.8 segment pulses.
			m_KiaiMeter.fillAmount = ( m_Now - m_Use ) / 100;
		}
		// 点滅させるバーを変更
		if( m_KiaiMeterBase != null )
		{
			m_KiaiMeterBase.fillAmount = m_Now / 100;
		}
		if( m_KiaiMeterBlink != null )
		{
			m_KiaiMeterBlink.fillAmount = m_Now / 100;
		}
	}

	/// <summary>
	/// 点滅を消す
	/// </summary>
	public void BlinkOff()
	{
		m_BlinkFlg = false;
		m_Use = 0.0f;

		// 値を元に戻す
		if( m_KiaiMeter != null )
		{
			m_KiaiMeter.fillAmount = m_Now / 100;
		}
		
		if( m_KiaiMeterBase != null )
		{
			m_KiaiMeterBase.fillAmount = 0;
		}
		if( m_KiaiMeterBlink != null )
		{
			m_KiaiMeterBlink.fillAmount = 0;
		}
	}
}
