/*
 * Plays a sound effect by the quickest route available: an effect already loaded by name plays at
 * once, assigned data or a registered name is played through the audio manager with the delay, and
 * anything else requests its asset bundle. The load callback records the resulting id and applies
 * pitch, loop and volume.
 */
using System.Linq;
using UnityEngine;
using Library.Common;

/// <summary>
/// 効果音再生クラス.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/PlaySound")]
[DisallowMultipleComponent]
public sealed class cPlaySound : cUiSound
{
	[SerializeField]
	private bool m_Loop;
	[SerializeField]
	private cAudioManager.eSoundType m_SoundType;

	//---------------------------------------------------------------
	// public method
	//---------------------------------------------------------------
	/// <summary>
	/// ループ再生のステータスの取得/設定.
	/// </summary>
	public bool IsLoop
	{
		get { return m_Loop; }

		set
		{
			m_Loop = value;
			// Also applies the new loop setting to whichever sound m_SoundId currently names.
			cSystem.AudioMgr.SetLoop(m_SoundId, m_Loop);
		}
	}

	//---------------------------------------------------------------
	// override
	//---------------------------------------------------------------
	/// <summary>
	/// 再生.
	/// </summary>
	public override void Play()
	{
		UnityEngine.Events.UnityAction<int> onLoadCallback = (int idx) => {
			m_SoundId = idx;
			cSystem.AudioMgr.SetPitch(m_SoundId, m_Pitch);
			cSystem.AudioMgr.SetLoop(m_SoundId, m_Loop);
			cSystem.AudioMgr.SetVolume(m_SoundId, m_Volume);
		};

		if(m_UseData)
		{
			// With data assigned, its object name becomes the lookup key for the loaded-effect
			// check.
			m_SoundName = m_SoundData.name;
		}

		Debug.Log("cPlaySound Play m_SoundName:" + m_SoundName);
		m_SoundId = cSystem.AudioMgr.cSeLoad.GetSeId(m_SoundName);
		// -1 means there is no loaded effect by that name; a found one plays immediately at volume
		// 1.0, without the delay, pitch, volume or load callback.
		if(m_SoundId != -1)
		{
			//すでにあるならすぐ鳴らす
			cSystem.AudioMgr.PlayAndroid(m_SoundId, m_SoundType, 1.0f);
		}
		else if(m_UseData || (!m_UseData && cSystem.AudioMgr.IsRegister(m_SoundName)))
		{
			// データ登録済み
			if(m_UseData)
			{
				cSystem.AudioMgr.Play(m_SoundData, m_SoundType, m_Delay, onLoadCallback);
			} else {
				cSystem.AudioMgr.Play(m_SoundName, m_SoundType, m_Delay, onLoadCallback);
			}
		} else {
			// データ未登録
			cDatabaseManager.cAssetBundleDataInfo info = cSystem.DatabaseMgr.GetAssetBundleInfo(m_AssetBundleName);
			// The config is built before the check, but the load request is sent only when bundle
			// info exists; otherwise nothing plays.
			cAssetBundleManager.cRequestConfig config = cAssetBundleManager.cRequestConfig.Create(info);
			config.Interrupt = cAssetBundleManager.eInterruptMode.NextConnect;
			if(info != null)
			{
				cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, m_AssetBundleName, m_SoundName, config);
			}
		}
	}

	/// <summary>
	/// アセットバンドル通信終了通知.
	/// </summary>
	/// <param name="subject">アセットバンドル通信クラス.</param>
	/// <returns>false:破棄 true:自身.</returns>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		if(subject && subject.SubjectData != null && subject is cAssetBundleManager)
		{
			for(int i = 0; i < subject.SubjectData.Count(); i++)
			{
				switch(subject.SubjectData[i].Command)
				{
					case telvarenDefine.eSendType.GetAssetBundle:
						break;

					case telvarenDefine.eSendType.ConnectFinished:
						break;

					case telvarenDefine.eSendType.ConnectError:
						break;

					case telvarenDefine.eSendType.ConnectTimeOut:
						break;

					case telvarenDefine.eSendType.ServerError:
						break;
				}
			}
		}

		// A false result from the connection-error check ends handling with false, which the
		// return doc treats as discard; otherwise the base class decides.
		if(!(telvarenUtility.CheckNotifyConnectError(subject)))
		{
			return false;
		}

		return base.Notify(subject);
	}
}
