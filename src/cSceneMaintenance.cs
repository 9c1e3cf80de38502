/*
 * Maintenance scene: on initialization it asks the server manager for maintenance info and stops
 * BGM and loop sounds. When the MaintenanceInfo reply arrives, it fires TRANSITION if no
 * maintenance is running. If maintenance is running, it shows the detail text and fires BACK; BACK
 * is also fired when the reply or its results are missing. Retry presses are throttled by
 * m_RetryStartTime and m_RetryIntervalTime; OnRetry sends the request again, and OnToNextScene
 * loads Title.
 */
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using Library.DesignPattern;
using Library.Common;

/// <summary>
/// メンテナンスシーン.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
[UnityEngine.AddComponentMenu("Scripts/Scene/SceneMaintenance")]
public sealed class cSceneMaintenance : cScene
{
	//!< リトライのインターバル時間
	[UnityEngine.SerializeField]
	[UnityEngine.Header("固有")]
	[UnityEngine.Range(0.0f, 10.0f)]
	private float m_RetryIntervalTime = 5.0f;
	//!< メンテ情報
	[UnityEngine.SerializeField]
	private cText m_MaintenanceBody = null;

	/// <summary>
	/// リトライ押下時間
	/// </summary>
	private const float RETRY_TIME_NONE = -1.0f;
	/// <summary>
	/// Real time of the last accepted retry, or RETRY_TIME_NONE before the first one.
	/// </summary>
	private float m_RetryStartTime = RETRY_TIME_NONE;

	/// <summary>
	/// 変更を通知.
	/// </summary>
	public override bool Notify( cMonoBehaviourEx subject )
	{
		if ( ( bool )subject && ( subject.SubjectData != null ) )
		{
			if ( subject is cServerConnectManager )
			{
				for ( int i = 0; i < subject.SubjectData.Count(); ++i )
				{
					cSubjectData.cData data = subject.SubjectData[i];

					telvarenDefine.eSendType command = data.Command;

					if ( command == telvarenDefine.eSendType.ConnectFinished )
					{
						cServerConnectManager.eConnectType type = ( cServerConnectManager.eConnectType )( int )data.Argument[0];

						if ( type == cServerConnectManager.eConnectType.MaintenanceInfo )
						{
							// Argument[1] carries the reply; 'as' yields null for a missing or
							// differently typed payload, which leads to BACK.
							cServerConnectManager.cReceiveMaintenanceInfo maintenanceInfo = data.Argument[1] as cServerConnectManager.cReceiveMaintenanceInfo;

							if ( maintenanceInfo == null )
							{
								TransitionFSM( "BACK" );
							}
							else
							{
								cServerConnectManager.cReceiveMaintenanceInfo.cResultInfo resultInfo = maintenanceInfo.results;

								// 受信データなし
								if ( resultInfo == null )
								{
									TransitionFSM( "BACK" );
								}
								else
								{
									// メンテがない
									if ( !resultInfo.IsMaintenance )
									{
										TransitionFSM( "TRANSITION" );
									}
									else
									{
										// 情報を表示
										if ( m_MaintenanceBody )
										{
											m_MaintenanceBody.SetMessage( resultInfo.detail );
										}

										// The detail text is set before BACK is fired, so it is in
										// place when the FSM moves.
										TransitionFSM( "BACK" );
									}
								}
							}
						}
					}
				}
			}
			else if ( subject is cScene )
			{
				for ( int i = 0; i < subject.SubjectData.Count(); ++i )
				{
					cSubjectData.cData data = subject.SubjectData[i];

					telvarenDefine.eSendType command = data.Command;

					if ( command == telvarenDefine.eSendType.ConnectFinished )
					{
						// Replies forwarded by scenes only have their type read here; they are
						// handled by the base Notify.
						cServerConnectManager.eConnectType type = ( cServerConnectManager.eConnectType )( int )data.Argument[0];
					}
				}
			}
		}
		return base.Notify( subject );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <returns><c>true</c>, 存在する, <c>false</c> 存在しない.</returns>
	protected override bool OnInitialize()
	{
		// The request is sent only when base initialization returns true.
		if (base.OnInitialize() == true)
		{
			// メンテナンス情報を取得
			cSystem.ServerMgr.Connect_MaintenanceInfo( this );
		}
		// メンテナンスのSEを止める
		cSystem.AudioMgr.PlayBGM( string.Empty );
		// These audio calls run whether or not the base initialization succeeded.
		cSystem.AudioMgr.StopLoop();

		return true;
	}

	/// <summary>
	/// リトライ押下.
	/// </summary>
	private void OnRetryCheck()
	{
		// 選択肢
		string fsmEvent = "BACK";
		// 初回 or 押下インターバル時間経過？
		if ( m_RetryStartTime == RETRY_TIME_NONE || cRealTime.Time - m_RetryStartTime > m_RetryIntervalTime )
		{
			// Example: with an interval of 5 and the last press at 10.0, a press at 14.0 gives 4
			// and fires BACK. A press at 15.5 gives 5.5, which stamps 15.5 and fires TRANSITION;
			// exactly 5 still fires BACK.
			m_RetryStartTime = cRealTime.Time;
			// リトライ可能
			fsmEvent = "TRANSITION";
		}

		// リトライ時にPlayMakerの画像切り替えを実行
		TransitionFSM( fsmEvent );
	}
	private void OnRetry()
	{
		// Sends the same request as OnInitialize, so the reply goes through the MaintenanceInfo
		// branch of Notify again.
		cSystem.ServerMgr.Connect_MaintenanceInfo( this );
	}
	/// <summary>
	/// 公式ページ押下
	/// </summary>
	private void OnToOfficial()
	{
		Application.OpenURL( cSystem.DatabaseMgr.OfficialURL );
	}

	/// <summary>
	/// ゲーム開始押下.
	/// </summary>
	private void OnToNextScene()
	{
		cSystem.SceneCtrl.LoadScene( "Title", true );
	}
}
