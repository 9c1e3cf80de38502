/*
 * Loads a set of textures from asset bundles as a component on a GameObject and returns them as
 * one array ordered by each entry's No. The Create overloads build the cAssetInfo list from gacha
 * manager info (bundle and asset names built from kind and fuku), from item icon resources, or
 * from both, and they replace any existing component of this type. Start launches LoadObject,
 * which sends one load request per entry and counts them in LoadCount. Notify fills matching
 * entries as the asset bundle manager answers; when the count reaches zero, it builds the array
 * and calls both callbacks. OnDestroy releases the bundles unless auto release was turned off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Library.Common;

/******************************************************************************
 * 
 * 
 * File : cGachaManagerBind.cs
 * Date : 2014/10/03
 * 
 * 
 *****************************************************************************/
[AddComponentMenu( "Scripts/Unique/Common/TextureBind" )]
public class cGachaManagerBind : cActor {
	/* =============================================================================================
	 *  Public Member Variables.
	 * =============================================================================================*/
	public class cAssetInfo {
		/// <summary>
		/// Slot index in the result array; the Create overloads number kept entries from 0 up to
		/// the list count minus 1.
		/// </summary>
		public int No { get; set; }
		public string AssetBundle { get; set; }
		/// <summary>
		/// Compared with the loaded texture's name in Notify, so it must equal that name without
		/// the "(Clone)" suffix.
		/// </summary>
		public string Asset { get; set; }
		/// <summary>
		/// Filled by Notify when a matching texture arrives; cleared by ReleaseLoadData.
		/// </summary>
		public Texture LoadData { get; set; }
	}

	/* =============================================================================================
	 *  Protected Member Variables.
	 * =============================================================================================*/
	// UI.
	[SerializeField]
	private bool m_IsLoadFinished = false;						// ロードが終了したか?

	// User.
	[SerializeField]
	protected Vector2 m_Pos = Vector2.zero;						// 座標.
	[SerializeField]
	protected Library.Common.telvarenDefine.eManagerFaceType m_FaceType;		// 開閉の種類.
	/// <summary>
	/// Turned into each request config's interrupt mode in LoadObject; Create sets it to true.
	/// </summary>
	[SerializeField]
	private bool m_InterruptLoad = false;						// ロードを中断できるか.
	[SerializeField]
	protected UnityEngine.Events.UnityEvent m_OnLoadFinishedEditor;				// ロードが終了した時点で通知を受けたいコールバック（エディタ用）.
	/// <summary>
	/// Receives the finished array, including null slots for entries that never got a texture.
	/// </summary>
	protected Action< Texture[] > m_OnLoadFinished = null;					// ロードが終了した時点で通知を受けたいコールバック.
	/// <summary>
	/// Set after the first LoadObject pass, so the requests go out only once.
	/// </summary>
	protected bool m_RequestObject = false;						// 開始コルーチンで処理する関数.
	[SerializeField]
	private bool m_IsAutoRelease = true;						// 自動でデータを開放.

	// Load.
	private Texture[] m_LoadData = null;						// ロードデータ.
	/// <summary>
	/// Set through SetLoadList, normally by Create; LoadObject, Notify and ReleaseLoadData all work
	/// from it.
	/// </summary>
	private List< cAssetInfo > m_LoadList;						// ロードリスト.
	/// <summary>
	/// Stays -1 until Start launches the load coroutine, which keeps it from being launched twice.
	/// </summary>
	private int m_CoID = -1;									// コルーチンID.

	/* =============================================================================================
	 *  Public Member Functions.
	 * =============================================================================================*/
	// ロードが終了したか.
	public bool IsLoadFinished {
		get { return m_IsLoadFinished; }
		set { m_IsLoadFinished = value; }
	}

	// 開閉の種類.
	public telvarenDefine.eManagerFaceType FaceType {
		get { return m_FaceType; }
		set { m_FaceType = value; }
	}

	// 座標.
	public Vector2 Pos {
		get { return m_Pos; }
		set { m_Pos = value; }
	}

	// ロードを中断できるか.
	public bool InterruptLoad {
		set { m_InterruptLoad = value; }
	}

	// 自動でデータを開放.
	public bool IsAutoRelease {
		set { m_IsAutoRelease = value; }
	}

	// ロードが終了した機能に処理を委譲.
	public Action< Texture[] > OnLoadFinished {
		set { m_OnLoadFinished = value; }
	}

	// ロードデータ.
	public Texture[] LoadData {
		get; private set;
	}
	
	// ロード対象の数.
	public int LoadCount {
		// Number of replies still awaited: raised for each request sent in LoadObject, lowered for
		// each texture notification in Notify.
		get; private set;
	}

	// 開始.
	protected override void Start() {
		base.Start();	// (継承)

		if( -1 == m_CoID ) {
			// LoadObject returns false while loading and true once IsLoadFinished is set.
			m_CoID = this.PlayCoroutine( LoadObject );
		}
	}
	
	// 消滅時処理.
	protected override void OnDestroy() {
		base.OnDestroy();

		// データを開放.
		if( m_IsAutoRelease ) {
			// ReleaseLoadData releases every bundle named in the list, so turning IsAutoRelease
			// off leaves that to the caller.
			this.ReleaseLoadData();
		}
	}

	// オープン獲得の場合リソースを読み込む.
	private bool LoadObject() {
		// まだオブジェクト作成を要求していなければ.
		if( !m_RequestObject && null != m_LoadList ) {
			// Requests are sent in list order, but replies are matched by asset name, so they may
			// arrive in any order.
			for( int i = 0; i < m_LoadList.Count; i++ ) {
				// ロードリクエスト.
				cAssetBundleManager.cRequestConfig request = cSystem.DatabaseMgr.GetAssetBundleRequestConfig( m_LoadList[ i ].AssetBundle );
				// A null config means the database has no settings for this bundle. The entry is
				// skipped and not counted, so its slot ends up null.
				if( null != request ) {
					// false disables interruption of the request; true enables it.
					request.Interrupt = ( false == m_InterruptLoad ) ? cAssetBundleManager.eInterruptMode.eInterruptMode_Disable : cAssetBundleManager.eInterruptMode.eInterruptMode_Enable;
					cSystem.AssetBundleMgr.RequestLoad< Texture >( this, m_LoadList[ i ].AssetBundle, m_LoadList[ i ].Asset, request );
					// Counted only when a request was actually sent, so the total matches the
					// replies Notify expects.
					++this.LoadCount;
				} else {
					Debug.LogWarning( "[WARNING] cManagerBind => " + m_LoadList[ i ].AssetBundle + "の" + m_LoadList[ i ].Asset + "が読み込めません。(" + telvarenUtility.GetHierarchyName( this ) + ")" ); 
				}
			}
			
			// リクエストフラグを通過済みに.
			m_RequestObject = true;

			// When no request was sent no notification will come, so loading finishes here with empty slots.
			if( !IsLoadFinished && this.LoadCount <= 0 ) {
				IsLoadFinished = true;
				// With three entries and no request sent, the callbacks receive an array of three
				// null slots.
				m_LoadData = new Texture[ m_LoadList.Count ];
				if( null != m_OnLoadFinished ) {
					m_OnLoadFinished( m_LoadData );
				}
				if( null != m_OnLoadFinishedEditor ) {
					m_OnLoadFinishedEditor.Invoke();
				}
			}
		}

		// ロードが完了していたら終了.
		if( IsLoadFinished ) {
			return true;
		}

		return false;
	}

	// データの解放.
	public void ReleaseLoadData() {
		if( null != m_LoadList ) {
			// Release is called for every entry that names a bundle, whether or not its texture
			// arrived.
			for( int i = 0; i < m_LoadList.Count; ++i ) {
				if( !string.IsNullOrEmpty( m_LoadList[ i ].AssetBundle ) ) {
					cSystem.AssetBundleMgr.Release( m_LoadList[ i ].AssetBundle );
				}
				m_LoadList[ i ].LoadData = null;
			}
			m_LoadList.Clear();
		}
		
		// With the list gone, a later LoadObject pass skips the request loop.
		m_LoadList = null;
	}

	// ロードリストを設定.
	public void SetLoadList( cAssetInfo[] load_list ) {
		// Copies the array into a new list, so later changes to the caller's array do not affect
		// loading; the cAssetInfo objects themselves are shared.
		m_LoadList = new List< cAssetInfo >( load_list );
	}

	// 生成( cServerConnectManager.cJidouManagerInfo[] ).
	// Max < cmp > = cJidouManagerInfo[].Length : 未使用.
	// Max < cmp > = cReceiveLotExec.cResultInfo.cItemInfo[].Length : アイテム画像.
	// Max < cmp > = cJidouManagerInfo[].Length + cReceiveLotExec.cResultInfo.cItemInfo[].Length : ガチャ画像&アイテム画像.
	public static cGachaManagerBind Create( Component cmp, cServerConnectManager.cJidouManagerInfo[] jidou_manager_info ) {
		// The Component overloads only check for null and forward the component's GameObject.
		if( null == jidou_manager_info || null == cmp ) {
			return null;
		}
		return Create( cmp.gameObject, jidou_manager_info );
	}
	public static cGachaManagerBind Create( GameObject go, cServerConnectManager.cJidouManagerInfo[] jidou_manager_info ) {
		if( null == go ) {
			return null;
		}

		if( null == jidou_manager_info ) {
			return null;
		}
		
		List< cAssetInfo > load_list = new List< cAssetInfo >();

		for( int i = 0; i < jidou_manager_info.Length; i++ ) {
			if( null == jidou_manager_info[ i ] ) {
				continue;
			}
			// For kind 2 and fuku 7 this gives ks_gacha_2_007, since ToString("000") pads the
			// number to three digits.
			string file = "ks_gacha_" +  jidou_manager_info[ i ].kind + "_" + jidou_manager_info[ i ].fuku.ToString( "000" );
			cAssetInfo info = new cAssetInfo();
			// The count of kept entries is used, so a skipped null entry leaves no gap in the
			// result array.
			info.No = load_list.Count;
			// The bundle path adds the manager/gacha/ folder to the same name that serves as the
			// asset name.
			info.AssetBundle = "manager/gacha/" + file;			// file;
			info.Asset = file;
			load_list.Add( info );
		}
		
		// Hands the built list to the cAssetInfo[] overload, which attaches the component.
		return Create( go, load_list.ToArray() );
	}

	// 生成( cServerConnectManager.cReceiveLotExec.cResultInfo.cItemInfo[] ).
	// Max < cmp > = cJidouManagerInfo[].Length : 未使用.
	// Max < cmp > = cReceiveLotExec.cResultInfo.cItemInfo[].Length : アイテム画像.
	// Max < cmp > = cJidouManagerInfo[].Length + cReceiveLotExec.cResultInfo.cItemInfo[].Length : ガチャ画像&アイテム画像.
	public static cGachaManagerBind Create( Component cmp, cServerConnectManager.cReceiveLotExec.cResultInfo.cItemInfo[] item_info ) {
		if( null == item_info || null == cmp ) {
			return null;
		}
		return Create( cmp.gameObject, item_info );
	}
	public static cGachaManagerBind Create( GameObject go, cServerConnectManager.cReceiveLotExec.cResultInfo.cItemInfo[] item_info ) {
		if( null == go ) {
			return null;
		}

		if( null == item_info ) {
			return null;
		}
		
		List< cAssetInfo > load_list = new List< cAssetInfo >();

		for( int i = 0; i < item_info.Length; i++ ) {
			if( null == item_info[ i ] ) {
				continue;
			}
			cAssetInfo info = new cAssetInfo();
			// As in the manager overload, No counts only kept entries, so null items leave no gap.
			info.No = load_list.Count;
			// Items use the bundle and asset names from their icon resource instead of a built
			// name.
			info.AssetBundle = item_info[ i ].icon_resource.asset_bundle_name;
			info.Asset = item_info[ i ].icon_resource.asset_name;
			load_list.Add( info );
		}
		
		return Create( go, load_list.ToArray() );
	}

	// 生成( cServerConnectManager.cJidouManagerInfo[], cServerConnectManager.cReceiveLotExec.cResultInfo.cItemInfo[] ).
	// Max < cmp > = cJidouManagerInfo[].Length : 未使用.
	// Max < cmp > = cReceiveLotExec.cResultInfo.cItemInfo[].Length : アイテム画像.
	// Max < cmp > = cJidouManagerInfo[].Length + cReceiveLotExec.cResultInfo.cItemInfo[].Length : ガチャ画像&アイテム画像.
	public static cGachaManagerBind Create( Component cmp, cServerConnectManager.cJidouManagerInfo[] jidou_manager_info, cServerConnectManager.cReceiveLotExec.cResultInfo.cItemInfo[] item_info ) {
		if( null == jidou_manager_info || null == item_info || null == cmp ) {
			return null;
		}
		return Create( cmp.gameObject, jidou_manager_info, item_info );
	}
	public static cGachaManagerBind Create( GameObject go, cServerConnectManager.cJidouManagerInfo[] jidou_manager_info, cServerConnectManager.cReceiveLotExec.cResultInfo.cItemInfo[] item_info ) {
		if( null == go ) {
			return null;
		}

		if( null == jidou_manager_info ) {
			return null;
		}

		if( null == item_info ) {
			return null;
		}
		
		List< cAssetInfo > load_list = new List< cAssetInfo >();

		// One counter runs across both loops: with two managers and three items, the managers take
		// slots 0 and 1 and the items take 2 to 4.
		int no = 0;

		for( int i = 0; i < jidou_manager_info.Length; i++ ) {
			if( null == jidou_manager_info[ i ] ) {
				continue;
			}
			string file = "ks_gacha_" +  jidou_manager_info[ i ].kind + "_" + jidou_manager_info[ i ].fuku.ToString( "000" );
			cAssetInfo info = new cAssetInfo();
			// This uses the running counter, so the item slots numbered from no below follow on
			// directly even when a manager entry was skipped.
			info.No = no;
			no++;
			info.AssetBundle = "manager/gacha/" + file;			// file;
			info.Asset = file;
			load_list.Add( info );
		}

		for( int i = 0; i < item_info.Length; i++ ) {
			if( null == item_info[ i ] ) {
				continue;
			}
			cAssetInfo info = new cAssetInfo();
			info.No = no;
			no++;
			info.AssetBundle = item_info[ i ].icon_resource.asset_bundle_name;
			info.Asset = item_info[ i ].icon_resource.asset_name;
			load_list.Add( info );
		}
		
		return Create( go, load_list.ToArray() );
	}
	
	// 生成( cAssetInfo[] ).
	// Max < cmp > = cAssetInfo[].Length.
	public static cGachaManagerBind Create( GameObject go, cAssetInfo[] load_list ) {
		if( null == go ) {
			return null;
		}

		if( null == load_list ) {
			return null;
		}
		
		cGachaManagerBind gacha_manager = go.GetComponent< cGachaManagerBind >();
		if( null != gacha_manager ) {
			// DestroyImmediate removes the old component at once, so the object is left with only
			// the new one, working from the new list.
			DestroyImmediate( gacha_manager );
		}
		gacha_manager = go.AddComponent< cGachaManagerBind >();
		gacha_manager.SetLoadList( load_list );
		// Components made through Create always allow their loads to be interrupted.
		gacha_manager.InterruptLoad = true;

		return gacha_manager;
	}

	// 通知.
	public override bool Notify( cMonoBehaviourEx subject ) {
		// assetbundleがローカルにない場合のエラー.
		if( !telvarenUtility.CheckNotifyAssetBundleConnectError( subject ) ) {
			return false;
		}

		// Unity overloads == for components, so this is true once the component has been
		// destroyed.
		if( null == this ) {
			return false;
		}
		
		// 送信先が自身であれば.
		if( subject && subject.SubjectData != null && subject is cAssetBundleManager ) {
			// 複数のデータの中に自身宛てのデータが存在するか検索.
			for( int j = 0; j < subject.SubjectData.Count(); j++ ) {
				// 送付ファイルによって処理を分岐.
				switch( subject.SubjectData[ j ].Command ) {
				case telvarenDefine.eSendType.GetAssetBundle:
					// ロードが完了済みの場合は除外.
					if( subject.SubjectData[ j ].Argument != null && subject.SubjectData[ j ].Argument.Length > 0 && subject.SubjectData[ j ].Argument[ 0 ] is Texture ) {
						Texture load_data = subject.SubjectData[ j ].Argument[ 0 ] as Texture;
						// Stripping "(Clone)" lets a texture named ks_gacha_2_007(Clone) match the
						// entry whose Asset is ks_gacha_2_007.
						string key = load_data.name.Replace( "(Clone)", string.Empty );
						for( int i = 0; i < m_LoadList.Count; i++ ) {
							if( null == m_LoadList[ i ] ) {
								continue;
							}
							if( m_LoadList[ i ].Asset != key ) {
								continue;
							}
							// Entries that are already filled are skipped, so two loads of the
							// same asset fill two different entries in list order.
							if( null != m_LoadList[ i ].LoadData ) {
								continue;
							}
							m_LoadList[ i ].LoadData = load_data;
							break;
						}

						// The count drops for every texture notification, even one whose name
						// matched no entry.
						--this.LoadCount;
						if( this.LoadCount <= 0 ) {
							// フラグを立てる.
							IsLoadFinished = true;

							// Notify先で処理.
							m_LoadData = new Texture[ m_LoadList.Count ];

							for( int i = 0; i < m_LoadList.Count; i++ ) {
								// No places each texture in its slot: the entry with No 2 goes to
								// index 2, whatever its position in the list. No must be less than
								// the list count.
								m_LoadData[ m_LoadList[ i ].No ] = m_LoadList[ i ].LoadData;
							}

							// デリゲートが設定されていれば呼び出す.
							if( null != m_OnLoadFinished ) {
								m_OnLoadFinished( m_LoadData );
							}

							// コールバックが設定されていれば呼び出す（エディタ用）.
							if( null != m_OnLoadFinishedEditor ) {
								m_OnLoadFinishedEditor.Invoke();
							}
						}
					}
					break;
				// Connection errors and timeouts do nothing in this switch; the connection check
				// after the loop still runs for them.
				case telvarenDefine.eSendType.ConnectError:
					break;
				case telvarenDefine.eSendType.ConnectTimeOut:
					break;
				}
			}
		}
		
		if( !telvarenUtility.CheckNotifyConnectError( subject ) ) {
			return false;
		}

		// Reached only when both connection checks pass.
		return base.Notify( subject );	// (継承)
	}
}
/* ----------------------------------------------------------------------------
 * EOF
 * ------------------------------------------------------------------------- */
