/*
 * Loads a model prefab from an AssetBundle, makes an instance of it as a child of this object, and
 * cleans up that instance and its textures when this component is destroyed. Create adds the
 * component and sets the bundle and asset names. Each LoadObject call issues one load request,
 * guarded by m_RequestObject, and reports whether loading has finished. When cAssetBundleManager
 * notifies this component with GetAssetBundle, the prefab is instantiated, its transform is
 * recorded, it is parented here, and the completion callbacks fire. An OnDestroy notice from an
 * observed cMonoBehaviourEx destroys this GameObject but leaves the model alone.
 */
using UnityEngine;
using System;
using Library.Common;

/// <summary>
/// 指定したGameObjectにAssetBundleのモデルデータを貼り付ける
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/Binder/ModelAutoBind")]
public class cModelAutoBind : cAutoBind
{
	/// <summary>
	/// 読み込み割り込みの可否
	/// </summary>
	[SerializeField]
	private bool m_InterruptLoad = false;

	/// <summary>
	/// 生成したModelのGameObject
	/// </summary>
	private GameObject m_ModelIns = null;

	/// <summary>
	/// Modelのオブジェクトを自動で削除するか
	/// </summary>
	private bool m_DestroyModel = true;

	/// <summary>
	/// 貼り付け先のオブジェクトを自動で削除するか
	/// </summary>
	private bool m_AutoDestroyObject = true;





    #region Property
	/// <summary>
	/// ロードしたいアセット名
	/// </summary>
	public string AssetName
	{
		get{ return m_AssetName; }
		set{ m_AssetName = value; }
	}



	/// <summary>
	/// ロードの割り込みを許可するかどうか
	/// </summary>
	public bool InterruptLoad
	{
		// Read only when the load request is issued in LoadObject. true selects
		// eInterruptMode.Release and false selects eInterruptMode.Protect, so changing it after
		// the request has gone out changes nothing for that request.
		set{ m_InterruptLoad = value; }
	}



	/// <summary>
	/// この同期作業を自動的に行うか否か
	/// </summary>
	public bool IsResetTransform
	{
		// false parents the instance with a plain transform.SetParent; true uses
		// SafeSetParent(this) instead.
		private get;
		set;
	}



	/// <summary>
	/// 自動でGameObjectを削除を行うか
	/// </summary>
	public bool IsAutoDestroyGameObject
	{
		// Checked at instantiation time. When true, an observer component is added to the model,
		// so the model's OnDestroy notice destroys this GameObject too.
		get{ return m_AutoDestroyObject; }
		set{ m_AutoDestroyObject = value; }
	}



	/// <summary>
	/// AssetBundleから生成した際の初期localPosition情報を取得
	/// </summary>
	public Vector3 LoadedLocalPosition
	{
		// These three values are captured right after cSystem.PrefabFty.Create and before
		// reparenting, so they hold the instance's local transform as the factory produced it.
		get;
		private set;
	}



	/// <summary>
	/// AssetBundleから生成した際の初期LocalEulerAngle情報を取得
	/// </summary>
	public Vector3 LoadedLocalEulerAngle
	{
		get;
		private set;
	}



	/// <summary>
	/// AssetBundleから生成した際の初期LocalScale情報を取得
	/// </summary>
	public Vector3 LoadedLocalScale
	{
		get;
		private set;
	}
    #endregion






    #region OverrideFunction (InfoBinder)
	/// <summary>
	/// AssetBundle情報をロードする時の処理
	/// </summary>
	/// <returns></returns>
	protected override bool LoadObject()
	{
		// When the base class reports completion, the request logic below is skipped entirely.
		if (base.LoadObject())
		{
			return true;
		}

		//ロード開始してない場合は
		if(!m_RequestObject)
		{
		    // A null config means the bundle is not listed in the manifest. IsLoadFinished is then
		    // set anyway, so the caller stops waiting, even though no model exists and no callback
		    // fires.
		    cAssetBundleManager.cRequestConfig _Config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(m_AssetBundleName);
			if(_Config != null)
		    {
				//割り込み指定
			    _Config.Interrupt = (m_InterruptLoad)? cAssetBundleManager.eInterruptMode.Release : cAssetBundleManager.eInterruptMode.Protect;
				//Initializeだと読み込みと同時にインスタンスされてしまうので、読み込みリストに直接保存します
				cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, m_AssetBundleName, m_AssetName, _Config);
			}else{
				Debug.LogWarning("指定されたAssetBundleが「manifest.bytes」に記述されていません。\n読み込みに失敗したAssetBundle: "+ m_AssetBundleName);
				IsLoadFinished = true;
			}

			// Set after both branches, so the request or the warning happens only once per
			// component.
			m_RequestObject = true;
		}

		//AssetBundleからのロードの終了判定
		if(IsLoadFinished)
		{
			return true;
		}

		// false means loading is still pending, and LoadObject is expected to be called again
		// later.
		return false;
	}
	#endregion






	#region CreateFunction
	/// <summary>
	/// コンポーネントにModelのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cModelAutoBind Create(Component cmp, telvarenDefine.cAssetBundleInfo info)
	{
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset);
	}





	/// <summary>
	/// コンポーネントにModelのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cModelAutoBind Create(GameObject cmp, telvarenDefine.cAssetBundleInfo info)
	{
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset);
	}





	/// <summary>
	/// コンポーネントにModelのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	public static cModelAutoBind Create(Component cmp, string asset_bundle_name, string asset_name)
	{
		return (cmp == null)?
			null : Create(cmp.gameObject, asset_bundle_name, asset_name);
	}





	/// <summary>
	/// コンポーネントにModelのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="go"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	public static cModelAutoBind Create(GameObject go, string asset_bundle_name, string asset_name)
	{
		if(go == null)
			return null;

		// Both names are required. No existing cModelAutoBind is looked for or replaced, so each
		// successful call adds another component.
		if(string.IsNullOrEmpty(asset_bundle_name)
		|| string.IsNullOrEmpty(asset_name))
		{
			Debug.LogWarning("[WARNING] cModelAutoBind => AssetBundle("+asset_bundle_name+")または、Asset("+asset_name+")か入力されていません。");
			return null;
		}

		//AutoBind
		cModelAutoBind _AgeBind = go.AddComponent<cModelAutoBind>();
		_AgeBind.AssetBundleName = asset_bundle_name;
		_AgeBind.AssetName = asset_name;

		return _AgeBind;
	}
	#endregion





	#region OverrideFunction
	/// <summary>
	/// 絶対に呼ばれるデストラクタ
	/// </summary>
	protected override void OnDestroy()
	{

		//AssetBundleの参照がまだ使われているかどうかの確認
		if(cSystem.AssetBundleMgr.GetReferenceCount(m_AssetBundleName) == 1)
		{
			//捨てられるテクスチャ郡を探す
			Renderer [] _Rendelist = GetComponentsInChildren<Renderer>(true);
			// Runs only when the manager counts exactly one reference to this bundle.
			// DestroyImmediate with true destroys each child material's mainTexture asset itself,
			// not a copy, so any other object sharing that texture loses it as well.
			if(_Rendelist != null)
			{
				foreach(var _Rende in _Rendelist)
				{
					if(_Rende == null || _Rende.sharedMaterials == null)
						continue;
					
					foreach(var _Material in _Rende.sharedMaterials)
					{
						if(_Material == null || _Material.mainTexture == null)
							continue;

						//捨てるテクスチャの削除
						DestroyImmediate(_Material.mainTexture, true);
					}
				}
			}
		}

		//O.K
		base.OnDestroy();

		//Objectの削除
		if(m_ModelIns && m_DestroyModel)
			DestroyImmediate(m_ModelIns);
	}
	#endregion





	#region Implement Interface (Observer Pattern)
	/// <summary>
	/// ObserverPatternの通知機能
	/// </summary>
	/// <param name="subject"></param>
	/// <returns></returns>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Unity's overloaded == makes this true for a component that is already destroyed but
		// still receives notifications.
		if(this == null)
			return false;

		if(subject == null || subject.SubjectData == null)
			return base.Notify(subject);

		//AssetBundleManagerからの通知
		if(subject is cAssetBundleManager)
		{
			// Every queued entry is examined, and commands other than GetAssetBundle are ignored.
			for(int i = 0; i < subject.SubjectData.Count(); i++)
			{
				var _Mode = subject.SubjectData[i].Command;
				switch(_Mode)
				{
				//AssetBundle読みこませたのが帰ってきたとき
				case Library.Common.telvarenDefine.eSendType.GetAssetBundle:
					{
						var _Obj = subject.SubjectData[i].Argument[0];
						if(_Obj != null)
						{
							// A non-null argument that is not a GameObject only logs its type, so
							// IsLoadFinished stays false and no callback fires.
							var _Prefab = subject.SubjectData[i].Argument[0] as GameObject;
							if(_Prefab != null)
							{
								//Modelのインスタンス
								m_ModelIns = cSystem.PrefabFty.Create(_Prefab);

								//子の指定されたオブジェクトが破棄されたら削除
								if(m_ModelIns && IsAutoDestroyGameObject)
								{
									// The model's OnDestroy then reaches this component through
									// the cMonoBehaviourEx branch of Notify.
									var _SubTask = m_ModelIns.AddComponent<cMonoBehaviourEx>();
											_SubTask.AttachObserver(this);	//オブザーバー登録
								}

								//初期TransInfoの保管
								LoadedLocalPosition = m_ModelIns.transform.localPosition;
								LoadedLocalEulerAngle = m_ModelIns.transform.localEulerAngles;
								LoadedLocalScale = m_ModelIns.transform.localScale;

								if(!IsResetTransform)
									m_ModelIns.transform.SetParent(this.transform);
								else
									m_ModelIns.SafeSetParent(this);

								//GameObject情報を再適用する
								telvarenUtility.ReattachRendererShader(m_ModelIns, true, true);
								telvarenUtility.ReattachGraphicShader(m_ModelIns, true, true);

								//読み込み完了
								IsLoadFinished = true;

							    //コールバック
							    if(m_OnLoadFinished != null)
						            m_OnLoadFinished();

							    //コールバック(Editor)
							    if(m_OnLoadFinishedEditor != null)
						            m_OnLoadFinishedEditor.Invoke();
							}
							else
							{
								Debug.LogWarning("[WARNING] ModelAutoBind => モデル情報が異なっています。("+subject.SubjectData[i].Argument[0].GetType()+")");
							}
						}
					}
					break;
				}
			}

		}

		//Scrip削除命令
		else if(subject is cMonoBehaviourEx)
		{
			// cAssetBundleManager subjects are caught by the first branch, so only other
			// cMonoBehaviourEx subjects get here.
			for(int i = 0; i < subject.SubjectData.Count(); i++)
			{
				var _Mode = subject.SubjectData[i].Command;
				switch(_Mode)
				{
				case Library.Common.telvarenDefine.eSendType.OnDestroy:
					{
						// Cleared first so that the OnDestroy triggered by
						// Destroy(this.gameObject) skips DestroyImmediate on m_ModelIns.
						m_DestroyModel = false;
						Destroy(this.gameObject);
					}
					break;
				}
			}
		}

		// Reached for every subject type, after any handling above.
		return base.Notify(subject);
	}
	#endregion
}
