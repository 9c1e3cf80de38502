using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Library.Common;
using Library.DesignPattern;
using Library.Utility;
using Module.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#if UNITY_EDITOR || DEVELOPMENT_BUILD
[AddComponentMenu("Scripts/Manager/Debug Manager")]
public sealed class cDebugManager : cSingleton<cDebugManager> {
	public enum eCheatFlag {
		InfinityMove,
		ElectricPowerChange,
		/// <summary>
		/// ターン数変更.
		/// </summary>
		TurnChange,
		LimitTurnChange,
	}

	public enum eForceFlag {
		MaintenanceSimulation,
		NetworkSimulation,
		OwnNextEvent,
		ComNextEvent,
		RemoveTutorialArea,
	}

	[Flags]
	private enum eInitFlag {
		None = 1,
		SaveData = 1 << 1,
		Window = 1 << 2,
		ForceFlag = 1 << 3,
		Cheat = 1 << 4,
		CrashReport = 1 << 5,
	}

	private enum eNetworkSimulationValue {
		[LabeledEnum("なし")]
		None,

		[LabeledEnum("圏外")]
		NotReachabile,
		[LabeledEnum("Wi-Fi")]
		ReachableViaLocalAreaNetwork,
		[LabeledEnum("Carrier")]
		ReachableViaCarrierDataNetwork,
	}

	[Serializable]
	private sealed class cSaveDataSetting {
		[SerializeField]
		[Header("チュートリアル")]
		private Toggle m_TutorialFirstcheckSkip;
		[SerializeField]
		private Toggle m_TutorialHomeToChallengeSkip;
		[SerializeField]
		private Toggle m_TutorialMission1Skip;
		[SerializeField]
		private Toggle m_TutorialResult01Skip;
		[SerializeField]
		private Toggle m_TutorialHomeToPresentSkip;
		[SerializeField]
		private Toggle m_TutorialPresentSkip;
		[SerializeField]
		private Toggle m_TutorialHomePresentToGarageSkip;
		[SerializeField]
		private Toggle m_TutorialEquipSkip;
		[SerializeField]
		private Toggle m_TutorialHomeGarageToChallengeSkip;
		[SerializeField]
		private Toggle m_TutorialSecondChallengeSkip;
		[SerializeField]
		private Toggle m_TutorialMission2Skip;
		[SerializeField]
		private Toggle m_TutorialResult02Skip;
		[SerializeField]
		private Toggle m_TutorialHomeResultToShopSkip;
		[SerializeField]
		private Toggle m_TutorialLotSkip;
		[SerializeField]
		private Toggle m_TutorialFinishSkip;
		[SerializeField]
		private Toggle m_TutorialEnhanceSkip;
		[SerializeField]
		private Toggle m_TutorialMultiLobbySkip;
		[SerializeField]
		private Toggle m_TutorialMenuSkip;
		[SerializeField]
		private Toggle m_TutorialTravelDiarySkip;

		#region 初期化.
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize() {
		}
		#endregion
	}

	[Serializable]
	private sealed class cWindowSetting {
		[SerializeField]
		private Toggle m_ShowAllocator;
		[SerializeField]
		private Toggle m_ShowLog;
		[SerializeField]
		private Toggle m_ShowManagerInfo;
		[SerializeField]
		private Toggle m_ShowUserInfo;
		[SerializeField]
		private Toggle m_ShowConnectInfo;

		[Header("ウィンドウ本体")]
		[SerializeField]
		private GameObject m_Allocator;
		[SerializeField]
		private Transform m_DebugLog;
		[SerializeField]
		private GameObject m_ManagerInfo;
		[SerializeField]
		private GameObject m_UserInfo;
		[SerializeField]
		private GameObject m_ConnectInfo;

		[Header("アロケータ")]
		[SerializeField]
		private Text m_AllocFPS;
		[SerializeField]
		private Text m_AllocNowMem;
		[SerializeField]
		private Text m_AllocMaxMem;
		[SerializeField]
		private Text m_AllocGC;
		[SerializeField]
		private Text m_AllocFreeStorage;
		[SerializeField]
		private Text m_AllocNetworkStatus;

		[SerializeField]
		[Header("管理情報")]
		private Text m_ManageConnectCount;
		[SerializeField]
		private Text m_ManageServerCount;
		[SerializeField]
		private Text m_ManageAssetBundleCount;
		[SerializeField]
		private Text m_ManageThreadCount;

		[Header("ネットワーク")]
		[SerializeField]
		private Text m_ConnectValues;

		[SerializeField]
		[Header("ユーザー情報")]
		private Text m_UserUserID;

		private float m_MaxAllocMem = 0f;
		private int m_LastCollect = -1;
		private float m_LastCollectTime = 0f;

		#region 初期化.
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize() {
		}
		#endregion


		#region 更新.
		/// <summary>
		/// 更新.
		/// </summary>
		public void Update() {
			// アロケータ管理.
			if(m_Allocator && m_Allocator.activeSelf) {
				// FPS.
				if(cSystem.SceneCtrl && m_AllocFPS) {
					m_AllocFPS.text = cSystem.SceneCtrl.Fps.ToString("0.0");
				}

				// アロケート.
				float l_ftAllocMem = (float)GC.GetTotalMemory(false) / 1024f / 1024f;
				// 最大値.
				m_MaxAllocMem = (m_MaxAllocMem > l_ftAllocMem) ? m_MaxAllocMem : l_ftAllocMem;
				if(m_AllocNowMem) {
					m_AllocNowMem.text = l_ftAllocMem.ToString("n3") + "MB";
				}
				if(m_AllocMaxMem) {
					m_AllocMaxMem.text = m_MaxAllocMem.ToString("n3") + "MB";
				}

				// ガベージコレクションが行われた時間を取得.
				int l_iCollection = GC.CollectionCount(0);
				if(m_LastCollect != l_iCollection) {
					m_LastCollect = l_iCollection;
					m_LastCollectTime = Time.deltaTime;
				} else {
					m_LastCollectTime += Time.deltaTime;
				}
				if(m_AllocGC) {
					m_AllocGC.text = m_LastCollectTime.ToString("0.000") + "秒前";
				}

				// 空き容量を取得.
				if(m_AllocFreeStorage) {
					string l_szUnit = "B";
					float l_ftFreeSpace = Caching.spaceFree;
					while(l_ftFreeSpace >= 1024f) {
						//1.バイトで表示
						//2.キロバイト
						//3.メガバイト
						//4.ギガバイト
						//5.テラバイト
						l_ftFreeSpace /= 1024f;
						string l_szNextUnit = l_szUnit;
						switch(l_szNextUnit) {
							case "B": {
									l_szUnit = "KB";
									continue;
								}
							case "KB": {
									l_szUnit = "MB";
									continue;
								}
							case "MB": {
									l_szUnit = "GB";
									continue;
								}
							case "GB": {
									l_szUnit = "TB";
									break;
								}
						}

						// この場合はありえないが、無限ループを回避.
						if(l_szUnit.Equals("TB")) {
							break;
						}
					}

					m_AllocFreeStorage.text = (l_ftFreeSpace * 0.01f).ToString("n3") + l_szUnit;
				}

				// ネットワーク稼働・停止.
				if(m_AllocNetworkStatus) {
					object l_objValue = cSystem.DebugMgr.GetForceFlagValue(eForceFlag.NetworkSimulation);
					if(l_objValue != null) {
						NetworkReachability l_Value = (NetworkReachability)l_objValue;
						m_AllocNetworkStatus.text = 
							(l_Value == NetworkReachability.NotReachable) ? (LabeledEnumAttribute.GetLabel(eNetworkSimulationValue.NotReachabile)) :
							(l_Value == NetworkReachability.ReachableViaCarrierDataNetwork) ? (LabeledEnumAttribute.GetLabel(eNetworkSimulationValue.ReachableViaCarrierDataNetwork)) :
							(l_Value == NetworkReachability.ReachableViaLocalAreaNetwork) ? (LabeledEnumAttribute.GetLabel(eNetworkSimulationValue.ReachableViaLocalAreaNetwork)) :
							LabeledEnumAttribute.GetLabel(eNetworkSimulationValue.None);
					}
				}
			}

			// マネージャー管理.
			if(m_ManagerInfo && m_ManagerInfo.activeSelf) {
				if(cSystem.ConnectMgr) {
					m_ManageConnectCount.text = cSystem.ConnectMgr.RequestCount.ToString();
				}
				if(cSystem.ServerMgr) {
					m_ManageServerCount.text = cSystem.ServerMgr.RequestCount.ToString();
				}
				if(cSystem.AssetBundleMgr) {
					m_ManageAssetBundleCount.text = cSystem.AssetBundleMgr.RequestCount.ToString();
				}
				if(cSystem.ThreadMgr) {
					m_ManageThreadCount.text = cSystem.ThreadMgr.Count.ToString();
				}
			}
			if(m_UserInfo && m_UserInfo.activeSelf) {
				if(cSystem.PrefMgr && cSystem.PrefMgr.UserData != null) {
				}
			}

			// 接続管理.
			if(m_ConnectInfo && m_ConnectInfo.activeSelf) {
				if(m_ConnectValues && cSystem.ConnectMgr) {
					string[] l_aszInfo = cSystem.ConnectMgr.GetAllConnectInfo();
					StringBuilder l_OutBuilder = new StringBuilder();
					foreach(var l_Item in l_aszInfo) {
						if(l_Item is string) {
							l_OutBuilder.AppendLine(l_Item);
						}
					}
					m_ConnectValues.text = l_OutBuilder.ToString();
				}
			}
		}


		/// <summary>
		/// ログのシフト.
		/// </summary>
		/// <param name="new_value">新規の値.</param>
		/// <param name="new_color">新規の色.</param>
		private void ShiftLog(object new_value, Color new_color) {
			if(m_DebugLog) {
				Transform l_Base = m_DebugLog.GetChild(0);
				if(l_Base) {
					// ログをシフト.
					for(int i = l_Base.childCount - 1; i > 0; i--) {
						Transform l_After = l_Base.GetChild(i);
						if(!l_After) continue;

						Text l_AfterText = l_After.GetComponent<Text>();
						if(!l_AfterText) continue;

						Transform l_Before = l_Base.GetChild(i - 1);
						if(!l_Before) {
							continue;
						}
						Text l_BeforeText = l_Before.GetComponent<Text>();
						if(!l_BeforeText) continue;

						// 移動先のテキストを設定.
						l_AfterText.text = l_BeforeText.text;
						l_AfterText.color = l_BeforeText.color;
					}

					// 先頭に新規ログを設定.
					Transform l_First = l_Base.GetChild(0);
					if(l_First) {
						Text l_FirstText = l_First.GetComponent<Text>();
						if(l_FirstText) {
							l_FirstText.text = new_value.ToString();
							l_FirstText.color = new_color;
						}
					}
				}
			}
		}
		#endregion

		#region 各ウィンドウのオンオフ管理.
		/// <summary>
		/// アロケータ管理オンオフ.
		/// </summary>
		public void ShowAllocator(bool flag) {
		}

		/// <summary>
		/// ログ管理オンオフ.
		/// </summary>
		public void ShowDebugLog(bool flag) {
		}

		/// <summary>
		/// マネージャー管理オンオフ.
		/// </summary>
		public void ShowManagerInfo(bool flag) {
		}

		/// <summary>
		/// ユーザ情報管理オンオフ.
		/// </summary>
		public void ShowUserInfo(bool flag) {
		}

		/// <summary>
		/// ネットワーク管理オンオフ.
		/// </summary>
		public void ShowConnectInfo(bool flag) {
		}
				#endregion

				#region ログ追加.
		/// <summary>
		/// ログ追加.
		/// </summary>
		public void AddLog(object value) {
			ShiftLog(value, Color.green);
		}

		/// <summary>
		/// 警告ログの追加.
		/// </summary>
		public void AddLogWarning(object value) {
			ShiftLog(value, Color.yellow);
		}

		/// <summary>
		/// エラーログの追加.
		/// </summary>
		public void AddLogError(object value) {
			ShiftLog(value, Color.red);
		}
				#endregion
	}

	[Serializable]
	private sealed class cForceFlagSetting {
		[SerializeField]
		private Toggle m_ForceFlagMaintenance;

		[Space(5f)]
		[SerializeField]
		private Dropdown m_ForceFlagNetwork;

		[Space(5f)]
		[SerializeField]
		private Toggle m_ForceFlagOwnEvent;
		[SerializeField]
		private Toggle m_ForceFlagOwnEventMulti;
		[SerializeField]
		private Text m_ForceFlagOwnEventText;

		[Space(5f)]
		[SerializeField]
		private Toggle m_ForceFlagComEvent;
		[SerializeField]
		private Toggle m_ForceFlagComEventMulti;
		[SerializeField]
		private Text m_ForceFlagComEventText;

		private int[] m_ForceFlagEventIdList	= null;
		private int[] ForceFlagEventIdList
		{
			get {
				return m_ForceFlagEventIdList;
			}
		}

		private int m_ForceFlagOwnEventValue	= 0;
		private bool m_ForceFlagOwnEventTemp	= false;
		private int m_ForceFlagComEventValue	= 0;
		private bool m_ForceFlagComEventTemp	= false;

		#region 初期化.
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize() {
		}
		#endregion

		#region フォースフラグ状態管理.
		/// <summary>
		/// フォースフラグ状態のチェック.
		/// </summary>
		public bool CheckToggleFlag(eForceFlag flag) {
			bool l_bResult = false;

			switch(flag) {
				// メンテナンスシミュレート.
				case eForceFlag.MaintenanceSimulation: {
					l_bResult = m_ForceFlagMaintenance.isOn;
					m_ForceFlagMaintenance.isOn = false;
				}
				break;

				case eForceFlag.OwnNextEvent: {
					l_bResult = (m_ForceFlagOwnEventTemp = m_ForceFlagOwnEvent.isOn);
					m_ForceFlagOwnEvent.isOn = m_ForceFlagOwnEventMulti && m_ForceFlagOwnEventMulti.isOn;
				}
				break;

				case eForceFlag.ComNextEvent: {
					l_bResult = (m_ForceFlagComEventTemp = m_ForceFlagComEvent.isOn);
					m_ForceFlagComEvent.isOn = m_ForceFlagComEventMulti && m_ForceFlagComEventMulti.isOn;
				}
				break;
			}
			return l_bResult;
		}

		public object GetForceFlagValue(eForceFlag flag) {
			switch(flag) {
				case eForceFlag.OwnNextEvent: {
					return m_ForceFlagOwnEventTemp ? ForceFlagEventIdList[m_ForceFlagOwnEventValue] : cDebugManager.FORCE_FLAG_VALUE_NONE;
				}

				case eForceFlag.ComNextEvent: {
					return m_ForceFlagComEventTemp ? ForceFlagEventIdList[m_ForceFlagComEventValue] : cDebugManager.FORCE_FLAG_VALUE_NONE;
				}

				case eForceFlag.NetworkSimulation: {
					eNetworkSimulationValue l_eValue = m_ForceFlagNetwork ? (eNetworkSimulationValue)m_ForceFlagNetwork.value : eNetworkSimulationValue.None;
					return
						(l_eValue == eNetworkSimulationValue.NotReachabile) ? NetworkReachability.NotReachable :
						(l_eValue == eNetworkSimulationValue.ReachableViaCarrierDataNetwork) ? NetworkReachability.ReachableViaCarrierDataNetwork :
						(l_eValue == eNetworkSimulationValue.ReachableViaLocalAreaNetwork) ? NetworkReachability.ReachableViaLocalAreaNetwork :
						Application.internetReachability;
				}
			}

			return null;
		}

		/// <summary>
		/// フォースフラグ値のフラグ通知.
		/// </summary>
		public void SetForceFlagValueChecked(eForceFlag flag, bool value) {
			switch(flag) {
				case eForceFlag.OwnNextEvent: {
					m_ForceFlagOwnEventMulti.interactable = value;
					if(value) {
						m_ForceFlagOwnEvent.isOn = m_ForceFlagOwnEventMulti.interactable = (ForceFlagEventIdList != null) && (ForceFlagEventIdList.Length > 0);
					}
					if(m_ForceFlagOwnEvent.isOn) {
						AddForceFlagValue(flag, 0);
					}
				}
				break;

				case eForceFlag.ComNextEvent: {
					m_ForceFlagComEventMulti.interactable = value;
					if(value) {
						m_ForceFlagComEvent.isOn = m_ForceFlagComEventMulti.interactable = (ForceFlagEventIdList != null) && (ForceFlagEventIdList.Length > 0);
					}
					if(m_ForceFlagComEvent.isOn) {
						AddForceFlagValue(flag, 0);
					}
				}
				break;
			}
		}

		/// <summary>
		/// フォースフラグ値の加算.
		/// </summary>
		public void AddForceFlagValue(eForceFlag flag, object value) {
			switch(flag) {
				case eForceFlag.OwnNextEvent: {
				cSystem.ThreadMgr.Play(this.Action_WaitInitEventID(), () => {

					m_ForceFlagOwnEventValue = (int)Mathf.Repeat(m_ForceFlagOwnEventValue + (int)value, ForceFlagEventIdList.Length - 1);
				}, false);
				}
				break;

				case eForceFlag.ComNextEvent: {
				cSystem.ThreadMgr.Play(this.Action_WaitInitEventID(), () => {
					m_ForceFlagComEventValue = (int)Mathf.Repeat(m_ForceFlagComEventValue + (int)value, ForceFlagEventIdList.Length - 1);
				}, false);
				}
				break;
			}
		}

		/// <summary>
		/// イベントIDを待つ.
		/// </summary>
		private IEnumerator Action_WaitInitEventID() {
			while(ForceFlagEventIdList == null) {
				yield return null;
			}
		}		
		#endregion
	}

	[Serializable]
	private sealed class cCheatSetting {
		[Header("無限移動")]
		[SerializeField]
		private Toggle m_InfinityMove;

		[Header("電力")]
		[SerializeField]
		private Slider m_ElectricPowerSlider;
		[SerializeField]
		private Text m_ElectricPowerNum;

		[Header("ターン")]
		[SerializeField]
		private Slider m_TurnSlider;
		[SerializeField]
		private Text m_TurnNum;

		[Header("最大ターン")]
		[SerializeField]
		private Slider m_LimitTurnSlider;
		[SerializeField]
		private Text m_LimitTurnNum;

		#region 初期化.
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize()
		{

			// 電力.
			if (m_ElectricPowerSlider && m_ElectricPowerNum)
			{
				m_ElectricPowerNum.text = ((int)(m_ElectricPowerSlider.value)).ToString();
				m_ElectricPowerSlider.onValueChanged.AddListener((v) =>
				{
					m_ElectricPowerNum.text = ((int)(m_ElectricPowerSlider.value)).ToString();
				});
			}

			// ターン.
			if (m_TurnSlider && m_TurnNum)
			{
				m_TurnNum.text = ((int)(m_TurnSlider.value)).ToString();
				m_TurnSlider.onValueChanged.AddListener((v) =>
				{
					m_TurnNum.text = ((int)(m_TurnSlider.value)).ToString();
				});
			}

			// 最大ターン.
			if (m_LimitTurnSlider && m_LimitTurnNum)
			{
				m_LimitTurnNum.text = ((int)(m_LimitTurnSlider.value)).ToString();
				m_LimitTurnSlider.onValueChanged.AddListener((v) =>
				{
					m_LimitTurnNum.text = ((int)(m_LimitTurnSlider.value)).ToString();
				});
			}
		}
		#endregion

		#region カンニング情報.
		/// <summary>
		/// カンニングフラグ判定.
		/// </summary>
		public bool IsCheatFlag(cDebugManager.eCheatFlag flag) {
			switch(flag) {
				case eCheatFlag.InfinityMove: {
					return m_InfinityMove.isOn;
				}
				case eCheatFlag.ElectricPowerChange: {
					break;
				}
				case eCheatFlag.TurnChange: {
					break;
				}
				case eCheatFlag.LimitTurnChange: {
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// 値の取得.
		/// </summary>
		public float GetValueFloat(cDebugManager.eCheatFlag flag) {
			switch(flag) {
				case eCheatFlag.ElectricPowerChange: {
					return m_ElectricPowerSlider ? m_ElectricPowerSlider.value : 0.0f;
				}
				case eCheatFlag.TurnChange: {
					return m_TurnSlider ? m_TurnSlider.value : 0.0f;
				}
				case eCheatFlag.LimitTurnChange: {
					return m_LimitTurnSlider ? m_LimitTurnSlider.value : 0.0f;
				}
			}
			return 0.0f;
		}
		#endregion
	}

	[Serializable]
	private sealed class cCrashReport {
		private struct tagCrashReportInfo {
			public string Text;
			public DateTime Time;
		}

		#region クラッシュ報告操作.
		[SerializeField]
		private Text m_CrashReportSystemInfo;
		[SerializeField]
		private Text m_CrashReportTime;
		[SerializeField]
		private Text m_CrashReportBody;
		[SerializeField]
		private Text m_CrashReportPage;
		#endregion

		#region ファイル送信準備.
		[SerializeField]
		[Header("チャットワークAPI")]
		private int m_ChatworkRoomID;
		[SerializeField]
		private int m_ChatworkApiVersion = 1;
		[SerializeField]
		private string m_ChatworkToken = string.Empty;
		#endregion

		/// <summary>
		/// クラッシュ報告フラグを取得する.
		/// </summary>
		public bool IsCrashReport { get; private set; }
		
		// ページ送り用のインデックス.
		private int m_ReportIndex = 0;
		// クラッシュレポートのクラス配列.
		private List<tagCrashReportInfo> m_Reports = new List<tagCrashReportInfo>();

		// 世代(テキスト用)
		private string m_iPhoneGeneration = string.Empty;
		// OSバージョン・種類(テキスト用)
		private string m_OperatingSystem = string.Empty;
		// デバイス名(テキスト用)
		private string m_DeviceName = string.Empty;
		// バージョン.
		private string m_Version = string.Empty;

				#region 初期化処理.
		/// <summary>
		/// 初期化処理.
		/// </summary>
		public void Initialize(UnityAction<cConnectInfo> request_connect_function) {
			// 値リセット.
			this.m_ReportIndex = 0;

			// ファイル確認.
			IsCrashReport = (CrashReport.lastReport != null);
			var l_aReports = CrashReport.reports;
			if(IsCrashReport && l_aReports != null && l_aReports.Length > 0) {
				// 送信結果の判定.
				Func<WWW, cConnectInfo, bool> l_Judge = (fn_www, fn_config) => {
					bool flag = false;
					foreach(var l_Item in fn_www.responseHeaders) {
						// ステータス.
						if(l_Item.Key.Equals("STATUS")) {
							if(l_Item.Value.StartsWith("HTTP/1.1 200")) {
								return true;
							}

							// クライアントエラー.
							if(l_Item.Value.StartsWith("HTTP/1.1 401")) {
								return false;
							}
							// レート制限.
							if(l_Item.Value.StartsWith("HTTP/1.1 429")) {
								flag = true;
							}
						}

						// レート制限リセット日時.
						double l_UnixTime;
						if(flag && l_Item.Key.Equals("X-RATELIMIT-RESET") && double.TryParse(l_Item.Value, out l_UnixTime)) {
							if(request_connect_function != null) {
								fn_config.StartTime = cUnixTimeUtility.ConvertToDateTime(l_UnixTime);
								request_connect_function(fn_config);
							}
						}
					}
					return false;
				};

				// OS種類を取得
				this.m_OperatingSystem = SystemInfo.operatingSystem;

				// デバイス名を取得
				this.m_DeviceName = SystemInfo.deviceName;

				StringBuilder _sb = new StringBuilder();
				if(m_CrashReportSystemInfo) {
					_sb.Append("世代 : ").Append(this.m_iPhoneGeneration).Append("\n")
						.Append("OS : ").Append(this.m_OperatingSystem).Append("\n")
						.Append("Ver : ").Append(this.m_Version);

					m_CrashReportSystemInfo.text = _sb.ToString();
				}

				// レポートにデータを保存.

				foreach(var l_Item in l_aReports) {
					this.m_Reports.Add(new tagCrashReportInfo { Text = l_Item.text, Time = l_Item.time });

					// レポートを送信.
					if(request_connect_function != null && !string.IsNullOrEmpty(m_ChatworkToken)) {
						_sb.Append("\n");
						_sb.Append("デバイス名 : ").Append(this.m_DeviceName).Append("\n");
						_sb.AppendLine(cUnixTimeUtility.GetString(l_Item.time)).AppendLine(l_Item.text);

						cConnectInfo l_Info = new cConnectInfo();
						l_Info.URL = "https://api.chatwork.com/v" + this.m_ChatworkApiVersion 
							+ "/rooms/" + this.m_ChatworkRoomID + "/messages";
						l_Info.Header = new Dictionary<string, string>();
						l_Info.Body = System.Text.Encoding.UTF8.GetBytes("body=" + _sb.ToString());
						l_Info.JudgeSuccessEvent = l_Judge;
						l_Info.StartTime = cUnixTimeUtility.GetDateTimeNow();
						l_Info.Header.Add("X-ChatWorkToken", this.m_ChatworkToken);

						request_connect_function.Invoke(l_Info);
					}
				}
				CrashReport.RemoveAll();
				// 一ページ目遷移.
				AddReportPage(0);
			}
		}
				#endregion

				#region ページ送り.
		/// <summary>
		/// ページ送り.
		/// </summary>
		public void AddReportPage(int value) {
			if(this.m_Reports == null || this.m_Reports.Count <= 0) {
				return;
			}

			this.m_ReportIndex = (int)Mathf.Repeat(m_ReportIndex + value, m_Reports.Count);
			if(m_CrashReportPage) {
				m_CrashReportPage.text = (this.m_ReportIndex + 1) + " / " + this.m_Reports.Count;
			}
			if(m_CrashReportTime) {
				m_CrashReportTime.text = cUnixTimeUtility.GetString(this.m_Reports[this.m_ReportIndex].Time);
			}
			if(m_CrashReportBody) {
				m_CrashReportBody.text = this.m_Reports[this.m_ReportIndex].Text;
			}
		}
				#endregion
	}

	private sealed class cConnectInfo {
		public string URL { get; set; }
		public Dictionary<string, string> Header { get; set; }
		public byte[] Body { get; set; }
		public Func<WWW, cConnectInfo, bool> JudgeSuccessEvent { get; set; }
		public DateTime StartTime { get; set; }
	}

	#region メンバ変数.
	// SaveData管理用プロパティ.
	[SerializeField]
	private cSaveDataSetting m_SaveDataSetting;

	// ウィンドウ管理用プロパティ.
	[SerializeField]
	private cWindowSetting m_WindowSetting;

	// フォースフラグ管理用プロパティ.
	[SerializeField]
	private cForceFlagSetting m_ForceFlagSetting;

	// カンニング管理用プロパティ.
	[SerializeField]
	private cCheatSetting m_CheatSetting;

	// クラッシュレポート管理用プロパティ.
	[SerializeField]
	private cCrashReport m_CrashReportSetting;

	// ステートマシン.
	private PlayMakerFSM m_PmFsm;
	// 初期化フラグ.
	private eInitFlag m_InitFlag = eInitFlag.None;

	// 接続情報.
	private List<cConnectInfo> m_ConnectInfo = new List<cConnectInfo>();
	private bool m_MoveNext = true;
	#endregion

	#region 定数.
	public static readonly int FORCE_FLAG_VALUE_NONE = -1;
	#endregion

	#region 初期化、破棄、更新.
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	protected override void Start() {
		base.Start();

		this.m_PmFsm = this.GetComponent<PlayMakerFSM>();

		StartCoroutine(this.Action_CheckInit());
		StartCoroutine(this.Action_InitSaveData());
		StartCoroutine(this.Action_ConnectLoop());
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	protected override void Update() {
		base.Update();

		// ウィンドウ管理.
		if(this.m_WindowSetting != null) {
			this.m_WindowSetting.Update();
		}
	}
		#endregion

		#region 初期化チェック.
	/// <summary>
	/// 初期化チェック.
	/// </summary>
	/// <param name="obj">クラスのポインタ.</param>
	/// <param name="flag_type">フラグの種類.</param>
	/// <param name="flag">初期化フラグ.</param>
	private void CheckInitClass(object obj, eInitFlag flag_type, ref bool flag) {
		// 初期化しなくても良い設定があるので.
		if(obj == null) {
			flag = false;
			m_InitFlag |= flag_type;
		} 
		if(!flag) {
			return;
		}
		flag = true;
	}
		#endregion

		#region フォースフラグ機能.
	/// <summary>
	/// フォースフラグのチェック.
	/// </summary>
	/// <param name="true_call">true判定の際に処理.</param>
	public void CheckToggleForceFlag(eForceFlag force_flag, Action true_call) {
		if(m_ForceFlagSetting == null) return;

		if(m_ForceFlagSetting.CheckToggleFlag(force_flag)) {
			if(true_call != null) {
				true_call();
			}
		}
	}
		#endregion

		#region カンニング判定.
	/// <summary>
	/// カンニングフラグ判定.
	/// </summary>
	public bool IsCheatFlag(eCheatFlag flag) {
		if(m_CheatSetting == null) return false;

		return m_CheatSetting.IsCheatFlag(flag);
	}
		#endregion

		#region 接続リクエスト受付.
		private void RequestConnect(cConnectInfo config) {
			m_ConnectInfo.Add(config);
		}
		#endregion

		#region フォースフラグ操作.
	/// <summary>
	/// フォースフラグの値を取得する.
	/// </summary>
	public object GetForceFlagValue(eForceFlag force_flag) {
		return (m_ForceFlagSetting == null) ? null : m_ForceFlagSetting.GetForceFlagValue(force_flag);
	}
		#endregion

		#region 交友関係のチュートリアルのセーブデータ操作.
	/// <summary>
	///最初のチュートリアル.
	/// </summary>
	public void OnTutorialFirstCheckSkip_Changed(bool value) {
	}
	#endregion

	// NEWチュートリアルのセーブデータ操作

	/// <summary>
	/// ホーム画面へ → チャレンジへ(インターネット接続用).
	/// </summary>
	public void OnTutorialHomeToChallengeSkip_Changed(bool value) {
	}
	/// <summary>
	/// マニュアルスタート(インターネット接続用).
	/// </summary>
	public void OnTutorialMission1Skip_Changed(bool value) {
	}
	/// <summary>
	/// リザルト＜武器入手＞.
	/// </summary>
	public void OnTutorialResult01Skip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → プレゼントへ.
	/// </summary>
	public void OnTutorialHomeToPresentSkip_Changed(bool value) {
	}
	/// <summary>
	/// プレゼント獲得.
	/// </summary>
	public void OnTutorialPresentSkip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → 格納庫へ.
	/// </summary>
	public void OnTutorialHomeToGarageSkip_Changed(bool value) {
	}
	/// <summary>
	/// 武器装備.
	/// </summary>
	public void OnTutorialEquipSkip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → チャレンジへ2(インターネット接続用).
	/// </summary>
	public void OnTutorialHomeGarageToChallengeSkip_Changed(bool value) {
	}
	/// <summary>
	/// 再度のチャレンジ.
	/// </summary>
	public void OnTutorialSecondChallengeSkip_Changed(bool value) {
	}
	/// <summary>
	/// マニュアルスタート・近(インターネット接続用).
	/// </summary>
	public void OnTutorialMission2Skip_Changed(bool value) {
	}
	/// <summary>
	/// リザルト＜武器強化＞.
	/// </summary>
	public void OnTutorialResult02Skip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → ショップ(武器パーツ)へ.
	/// </summary>
	public void OnTutorialHomeResultToShopSkip_Changed(bool value) {
	}
	/// <summary>
	/// ガチャ演出.
	/// </summary>
	public void OnTutorialLotSkip_Changed(bool value) {
	}
	/// <summary>
	/// チュートリアル終了.
	/// </summary>
	public void OnTutorialFinishSkip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → 武器強化へ.
	/// </summary>
	public void OnTutorialEnhanceSkip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → 野良ロビーへ.
	/// </summary>
	public void OnTutorialMultiLobbySkip_Changed(bool value) {
	}
	/// <summary>
	/// ホーム画面へ → メニュー画面へ.
	/// </summary>
	public void OnTutorialMenuSkip_Changed(bool value) {
	}
	/// <summary>
	/// 旅日記チュートリアルスキップ.
	/// </summary>
	public void OnTutorialTravelDiarySkip_Changed(bool value) {
	}

	/// <summary>
	/// チュートリアルを全て見た状態(デバッグ用).
	/// </summary>
	public void SetTutorialAllFlag_Click(bool flag) {
		if(m_SaveDataSetting == null) {
			return;
		}
	}
	/// <summary>
	/// デバッグメニューの表示(デバッグ用).
	/// </summary>
	public void OnDebugMenu() {
		if(this.m_SaveDataSetting != null) {
			this.m_SaveDataSetting.Initialize();
		}
	}
	/// <summary>
	/// セーブデータ保存.
	/// </summary>
	public void OnSaveSaveData_Clicked() {
		if(!cSystem.PrefMgr)
			return;

		// セーブ実行後に戻る.
		cSystem.PrefMgr.Save(() => {
			if(m_PmFsm) {
				this.m_PmFsm.SendEvent("TRANSITION");
			}
		});
	}

	/// <summary>
	/// アロケータ管理オンオフ.
	/// </summary>
	public void OnWindowShowAllocator_OnChanged(bool value) {
	}

	/// <summary>
	/// ログ管理オンオフ.
	/// </summary>
	public void OnWindowShowDebugLog_OnChanged(bool value) {
	}

	/// <summary>
	/// マネージャー管理オンオフ.
	/// </summary>
	public void OnWindowShowManagerInfo_OnChanged(bool value) {
	}

	/// <summary>
	/// ユーザ情報管理オンオフ.
	/// </summary>
	public void OnWindowShowUserInfo_OnChanged(bool value) {
	}

	/// <summary>
	/// ネットワーク管理オンオフ.
	/// </summary>
	public void OnWindowShowConnectInfo_OnChanged(bool value) {
	}

	/// <summary>
	/// フォースフラグ操作オンオフ.
	/// </summary>
	public void OnForceFlagOwnEvent_Changed(bool flag) {
		if(m_ForceFlagSetting != null) {
			m_ForceFlagSetting.SetForceFlagValueChecked(eForceFlag.OwnNextEvent, flag);
		}
	}

	/// <summary>
	/// フォースフラグ操作オンオフ.
	/// </summary>
	public void OnForceFlagComEvent_Changed(bool flag) {
		if(m_ForceFlagSetting != null) {
			m_ForceFlagSetting.SetForceFlagValueChecked(eForceFlag.ComNextEvent, flag);
		}
	}

	/// <summary>
	/// フォースフラグ操作オンオフ.
	/// </summary>
	public void OnForceFlagOwnEvent_Click(int value) {
		if(m_ForceFlagSetting != null) {
			m_ForceFlagSetting.AddForceFlagValue(eForceFlag.OwnNextEvent, value);
		}
	}

	/// <summary>
	/// フォースフラグ操作オンオフ.
	/// </summary>
	public void OnForceFlagComEvent_Click(int value) {
		if(m_ForceFlagSetting != null) {
			m_ForceFlagSetting.AddForceFlagValue(eForceFlag.ComNextEvent, value);
		}
	}

	/// <summary>
	/// クラッシュレポート使用.
	/// </summary>
	public void OnCrashReportPage_Click(int page) {
		if(m_CrashReportSetting != null) {
			m_CrashReportSetting.AddReportPage(page);
		}
	}

		#region 通知受信.
	/// <summary>
	/// 通知受信.
	/// </summary>
	public override bool Notify(cMonoBehaviourEx subject) {
		// 接続管理.
		if(subject
		&& subject.SubjectData != null
		&& subject is cConnectionItem) {
			// データが存在する場合.

			// 送信.
			int l_iMax = subject.SubjectData.Count();
			for(int i = 0; i < l_iMax; i++) {
				switch(subject.SubjectData[i].Command) {
					// 接続開始.
				case telvarenDefine.eSendType.ConnectBegin: {
						cConnectionItem l_Subject = subject as cConnectionItem;
						if(m_ConnectInfo[0].Header == null) {
							l_Subject.CreateWWW(m_ConnectInfo[0].URL, m_ConnectInfo[0].Body);
						} else {
							WWWForm l_Form = new WWWForm();
							Dictionary<string, string> l_Header = m_ConnectInfo[0].Header;
							foreach(var l_Item in l_Form.headers) {
								l_Header[l_Item.Key.ToString()] = l_Item.Value.ToString();
							}
							l_Subject.CreateWWW(m_ConnectInfo[0].URL, m_ConnectInfo[0].Body, l_Header);
						}
					}
					break;

					// 終了時.
				case telvarenDefine.eSendType.ConnectFinished: {
						WWW l_Res = subject.SubjectData[i].Argument[0] as WWW;
						if(m_ConnectInfo[0].JudgeSuccessEvent == null || m_ConnectInfo[0].JudgeSuccessEvent(l_Res, m_ConnectInfo[0])) {
							m_ConnectInfo.RemoveAt(0);
							m_MoveNext = true;
						}
					}
					break;
				}
			}
		}
		// 通信失敗.
		if(!telvarenUtility.CheckNotifyConnectError(subject)) {
			return false;
		}
		return base.Notify(subject);
	}
	#endregion

	/// <summary>
	/// 初期化チェックを行う.
	/// </summary>
	private IEnumerator Action_CheckInit() {
		while(true) {
			// 初期化完了フラグが立っていたら初期化終了.
			if(m_InitFlag.HasFlag(eInitFlag.SaveData)) {
				break;
			}

			yield return null;
		}

		// 完了後に通知.
		if(this.m_PmFsm) {
			this.m_PmFsm.SendEvent("TRANSITION");
		}
	}

	/// <summary>
	/// 各管理データの初期化処理.
	/// Singletonを使えない管理データを一纏めにする.
	/// </summary>
	private IEnumerator Action_InitSaveData() {
		// 個々で初期化.
		var l_isInit = true;
		CheckInitClass(m_SaveDataSetting, eInitFlag.SaveData, ref l_isInit);
		CheckInitClass(m_WindowSetting, eInitFlag.Window, ref l_isInit);
		CheckInitClass(this.m_ForceFlagSetting, eInitFlag.Window, ref l_isInit);
		CheckInitClass(m_CheatSetting, eInitFlag.Cheat, ref l_isInit);
		CheckInitClass(m_CrashReportSetting, eInitFlag.CrashReport, ref l_isInit);

		// 各管理データの初期化がない場合.
		if(!l_isInit) {
			yield break;
		}

		// セーブデータ読み込みが完了するまで待機.
		while(true) {
			if(cSystem.PrefMgr && cSystem.PrefMgr.IsLoadedSaveData) {
				// インスタンスに管理データが残っているのでInstanceのIsLoadedSaveDataを参照.
				break;
			}
			yield return null;
		}

		// クラッシュレポート依存で、1.初期化が最後に来る.
		m_SaveDataSetting.Initialize();
		m_WindowSetting.Initialize();
		this.m_ForceFlagSetting.Initialize();
		m_CheatSetting.Initialize();
		this.m_CrashReportSetting.Initialize(this.RequestConnect);

		// 初期化完了フラグを立てる.
		this.m_InitFlag |= eInitFlag.SaveData;
	}

	/// <summary>
	/// 接続ループ.
	/// </summary>
	private IEnumerator Action_ConnectLoop() {
		while(true) {
			if(cSystem.ConnectMgr == null || m_ConnectInfo == null || m_ConnectInfo.Count == 0 || !m_MoveNext) {
				yield return null;
				continue;
			}

			DateTime l_Start = m_ConnectInfo[0].StartTime;
			if(l_Start.Ticks < cUnixTimeUtility.GetDateTimeNow().Ticks) {
				m_MoveNext = false;

				//接続のコンフィグ作成.
				cConnectionManager.tagConnectConfig l_Config = cConnectionManager.tagConnectConfig.Create();

				//接続予約を行ってリクエんや返りの受信機にコールバックの登録を依頼する.
				cSystem.ConnectMgr.ReserveRequest(this, l_Config);
			} else {
				yield return null;
				cConnectInfo l_TempInfo = m_ConnectInfo[0];
				for(int i = 1; i < m_ConnectInfo.Count; i++) {
					m_ConnectInfo[i - 1] = m_ConnectInfo[i];
				}
				m_ConnectInfo[m_ConnectInfo.Count - 1] = l_TempInfo;
			}
		}
	}

		#region ログ追加.
	/// <summary>
	/// ログ追加.
	/// </summary>
	public void AddLog(object value) {
		if(this.m_WindowSetting != null) {
			this.m_WindowSetting.AddLog(value);
		}
	}

	/// <summary>
	/// 警告ログの追加.
	/// </summary>
	public void AddLogWarning(object value) {
		if(this.m_WindowSetting != null) {
			this.m_WindowSetting.AddLogWarning(value);
		}
	}

	/// <summary>
	/// エラーログの追加.
	/// </summary>
	public void AddLogError(object value) {
		if(this.m_WindowSetting != null) {
			this.m_WindowSetting.AddLogError(value);
		}
	}
		#endregion
	}
#endif
