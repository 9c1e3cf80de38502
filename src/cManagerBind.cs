/*
 * Loads one prefab from an asset bundle, instantiates it under this component's GameObject at Pos,
 * and writes the face type into the instance's PlayMaker FadeMode variable. The Create overloads
 * accept bundle info objects or plain names. If a component already names the same bundle and
 * asset, they reuse it and only update its face type; otherwise they replace it. Start runs
 * LoadObject to send the single request. Notify builds the instance when the asset bundle manager
 * answers, then calls both callbacks. OnDestroy destroys the instance and releases the bundle
 * unless auto release is off.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;
using Library.Common;

/******************************************************************************
 * 
 * 
 * File : cManagerBind.cs
 * Date : 2014/09/13
 * 
 * 
 *****************************************************************************/
[AddComponentMenu( "Scripts/Unique/Common/ManagerBind" )]
public class cManagerBind : cActor {
	/* =============================================================================================
	 *  Protected Member Variables.
	 * =============================================================================================*/
	// UI.
	[SerializeField]
	private bool m_IsLoadFinished = false;						// ロードが終了したか?
	
	// AssetBundle.
	[SerializeField]
	protected string m_AssetBundleName = string.Empty;			// アセットバンドル名.
	/// <summary>
	/// Compared with the asset name in Create to decide whether an existing component can be
	/// reused.
	/// </summary>
	[SerializeField]
	protected string m_AssetName = string.Empty;				// ファイル名.

	// User.
	[SerializeField]
	protected Vector2 m_Pos = Vector2.zero;						// 座標.
	/// <summary>
	/// Written as an integer into the instance's FadeMode FSM variable by ChangeFaceType.
	/// </summary>
	[SerializeField]
	protected Library.Common.telvarenDefine.eManagerFaceType m_FaceType;		// 開閉の種類.
	/// <summary>
	/// Turned into the request's interrupt mode in LoadObject; Create sets it to true.
	/// </summary>
	[SerializeField]
	private bool m_InterruptLoad = false;						// ロードを中断できるか.
	[SerializeField]
	protected UnityEngine.Events.UnityEvent m_OnLoadFinishedEditor;				// ロードが終了した時点で通知を受けたいコールバック（エディタ用）.
	/// <summary>
	/// Receives the instantiated copy once Notify has handled the loaded prefab.
	/// </summary>
	protected Action< GameObject > m_OnLoadFinished = null;					// ロードが終了した時点で通知を受けたいコールバック.
	/// <summary>
	/// Becomes true after the first LoadObject pass, so the request is sent only once.
	/// </summary>
	protected bool m_RequestObject = false;						// 開始コルーチンで処理する関数.
	[SerializeField]
	private bool m_IsAutoRelease = true;						// 自動でデータを開放.

	// Load.
	private int m_CoID = -1;									// コルーチンID.

	/* =============================================================================================
	 *  Public Member Functions.
	 * =============================================================================================*/
	// ロードが終了したか.
	public bool IsLoadFinished {
		get { return m_IsLoadFinished; }
		set { m_IsLoadFinished = value; }
	}

	// アセットバンドル名.
	public string AssetBundleName {
		get { return m_AssetBundleName; }
		set { m_AssetBundleName = value; }
	}

	// ファイル名.
	public string AssetName {
		get { return m_AssetName; }
		set { m_AssetName = value; }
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
	public Action< GameObject > OnLoadFinished {
		set { m_OnLoadFinished = value; }
	}

	// ロードデータ.
	public GameObject LoadData {
		// Holds the instantiated copy rather than the bundle's prefab; set in Notify and cleared
		// by ReleaseLoadData.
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
			this.ReleaseLoadData();
		}

	}

	// オープン獲得の場合リソースを読み込む.
	private bool LoadObject() {
		// まだオブジェクト作成を要求していなければ.
		if( !m_RequestObject ) {
			// ロードリクエスト.
			cAssetBundleManager.cRequestConfig request = cSystem.DatabaseMgr.GetAssetBundleRequestConfig( m_AssetBundleName );
			// Without a config nothing is requested and LoadData stays null.
			if( null != request ) {
				request.Interrupt = ( false == m_InterruptLoad ) ? cAssetBundleManager.eInterruptMode.eInterruptMode_Disable : cAssetBundleManager.eInterruptMode.eInterruptMode_Enable;
				cSystem.AssetBundleMgr.RequestLoad< GameObject >( this, m_AssetBundleName, m_AssetName, request );
			} else {
				Debug.LogWarning( "[WARNING] cManagerBind => " + m_AssetBundleName + "の" + m_AssetName + "が読み込めません。(" + telvarenUtility.GetHierarchyName( this ) + ")" ); 
				// No request was sent, so no notification will come: loading ends here.
				IsLoadFinished = true;
			}
			
			// リクエストフラグを通過済みに.
			m_RequestObject = true;
		}

		// ロードが完了していたら終了.
		if( IsLoadFinished ) {
			return true;
		}

		return false;
	}

	// face_type の顔に設定を変更する.
	public void ChangeFaceType( telvarenDefine.eManagerFaceType face_type ) {
		// The face type is stored even before the prefab has loaded, so Notify can apply it once
		// the instance exists.
		m_FaceType = face_type;
		if( null == LoadData ) {
			return;
		}
		PlayMakerFSM playmaker =  LoadData.GetComponent< PlayMakerFSM >();
		if( null == playmaker ) {
			// GetComponentInChildren returns the first match it finds, so only one FSM receives
			// the value.
			playmaker = LoadData.GetComponentInChildren< PlayMakerFSM >();
			if( null == playmaker ) {
				return;
			}
		}
		FsmInt val = playmaker.FsmVariables.GetFsmInt( "FadeMode" );
		if( null != val ) {
			// Writes the enum's integer value, so the FSM has to read the same numbering.
			val.Value = ( int )m_FaceType;
		}
	}
	
	// データの解放.
	public void ReleaseLoadData() {
		if( null != LoadData ) {
			// Every GameObject variable in every FSM of the instance is cleared before the
			// instance is destroyed, so those FSMs no longer hold references to other objects.
			PlayMakerFSM[] ps = LoadData.GetComponentsInChildren< PlayMakerFSM >();
			if( null != ps ) {
				foreach( PlayMakerFSM p in ps ) {
					if( null == p ) {
						continue;
					}
					foreach( FsmGameObject go in p.FsmVariables.GameObjectVariables ) {
						if( null == go || null == go.Value ) {
							continue;
						}
						go.Value = null;
					}
				}
			}
			
			// Unity's Destroy completes at the end of the frame, while LoadData is cleared at
			// once.
			Destroy( LoadData );
			LoadData = null;
		}

		// The bundle is released even when nothing was loaded, for example when no request was
		// sent.
		cSystem.AssetBundleMgr.Release( m_AssetBundleName );
	}

	// 生成( telvarenDefine.cAssetBundleInfo ).
	public static cManagerBind Create( Component cmp, telvarenDefine.cAssetBundleInfo info, telvarenDefine.eManagerFaceType face_type ) {
		// The info overloads only unpack AssetBundle and Asset and forward them to the string
		// overloads, where the empty-name checks happen.
		if( null == info ) {
			return null;
		}
		return Create( cmp, info.AssetBundle, info.Asset, face_type );
	}
	public static cManagerBind Create( GameObject cmp, telvarenDefine.cAssetBundleInfo info, telvarenDefine.eManagerFaceType face_type ) {
		if( null == info ) {
			return null;
		}
		return Create( cmp, info.AssetBundle, info.Asset, face_type );
	}

	// 生成( telvarenDefine.cSubAssetBundleInfo ).
	public static cManagerBind Create( Component cmp, telvarenDefine.cSubAssetBundleInfo info, telvarenDefine.eManagerFaceType face_type ) {
		if( null == info ) {
			return null;
		}
		return Create( cmp, info.AssetBundle, info.Asset, face_type );
	}
	public static cManagerBind Create( GameObject cmp, telvarenDefine.cSubAssetBundleInfo info, telvarenDefine.eManagerFaceType face_type ) {
		if( null == info ) {
			return null;
		}
		return Create( cmp, info.AssetBundle, info.Asset, face_type );
	}

	// 生成( string ).
	public static cManagerBind Create( Component cmp, string asset_bundle_name, string asset_name, telvarenDefine.eManagerFaceType face_type ) {
		if( null == cmp ) {
			return null;
		}
		return Create( cmp.gameObject, asset_bundle_name, asset_name, face_type );
	}
	public static cManagerBind Create( GameObject go, string asset_bundle_name, string asset_name, telvarenDefine.eManagerFaceType face_type ) {
		if( null == go ) {
			return null;
		}

		// Either name being null or empty returns null, and nothing is attached.
		if( string.IsNullOrEmpty( asset_bundle_name ) ) {
			return null;
		}

		if( string.IsNullOrEmpty( asset_name ) ) {
			return null;
		}
		
		// 既にコンポーネントが付属しているかを検索.
		cManagerBind bind = go.GetComponent< cManagerBind >();
		if( null != bind ) {
			// 既に足している場合は処理をやり直し.
			if( bind.AssetBundleName == asset_bundle_name && bind.AssetName == asset_name ) {
				bind.ChangeFaceType( face_type );
				return bind;
			} else {
				DestroyImmediate( bind );
			}
		}
		bind = go.AddComponent< cManagerBind >();
		bind.AssetBundleName = asset_bundle_name;			// AssetBundleの名前.
		bind.AssetName = asset_name;						// ファイルの名前.
		bind.FaceType = face_type;
		// Components made through Create always allow their loads to be interrupted.
		bind.InterruptLoad = true;
		
		return bind;
	}
	
	// 通知.
	public override bool Notify( cMonoBehaviourEx subject ) {
		// assetbundleがローカルにない場合のエラー.
		if( !telvarenUtility.CheckNotifyAssetBundleConnectError( subject ) ) {
			return false;
		}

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
					if( subject.SubjectData[ j ].Argument != null && subject.SubjectData[ j ].Argument.Length > 0 && subject.SubjectData[ j ].Argument[ 0 ] is GameObject ) {
						// ロードしたオブジェクトを作成.
						LoadData = null;
						GameObject load_data = subject.SubjectData[ j ].Argument[ 0 ] as GameObject;
						if( null != load_data ) {
							// Instantiate copies the bundle's prefab; the copy is what this
							// component keeps and later destroys.
							LoadData = Instantiate( load_data ) as GameObject;
						}
						if( null != LoadData ) {
							LoadData.SafeSetParent( this );
							// UI prefabs with a RectTransform get Pos as their anchored position;
							// all others get it as their local position.
							RectTransform rt = LoadData.transform as RectTransform;
							if( null != rt ) {
								rt.anchoredPosition = Pos;
							} else {
								LoadData.SetLocalPosition( Pos );
							}

							// Applies the face type stored earlier, including one set by Create or
							// ChangeFaceType before the load finished.
							ChangeFaceType( m_FaceType );	// 表示の更新を行う.
							
							telvarenUtility.ReattachGraphicShader( LoadData );
							LoadData.AddComponent< cAutoDestroyMaterials >();
						}
						
						// フラグを立てる.
						IsLoadFinished = true;

						// デリゲートが設定されていれば呼び出す.
						if( null != m_OnLoadFinished ) {
							// IsLoadFinished is already set at this point, so LoadObject now
							// returns true.
							m_OnLoadFinished( LoadData );
						}
						
						// コールバックが設定されていれば呼び出す（エディタ用）.
						if( null != m_OnLoadFinishedEditor ) {
							m_OnLoadFinishedEditor.Invoke();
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
