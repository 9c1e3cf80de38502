using UnityEngine;
using System;
using Library.Common;

/// <summary>
/// 指定したGameObjectにAssetBundleのオブジェクトを貼り付ける
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/Binder/ObjectAutoBind")]
public class cObjectAutoBind : cAutoBind
{
	/// <summary>
	/// ロードタイムアウト
	/// </summary>
	public const float LOAD_TIME_OUT = -1.0f;





    #region Property
	/// <summary>
	/// ロードするオブジェクトの型情報
	/// </summary>
	/// <remarks>
	/// AutoBindの生成関数を使うのではなく、AddComponentで使用する場合のみ、使用します
	/// </remarks>
	/// <value>The type.</value>
	public Type Type
	{
		// This is read once, when the request is made. When the component is added with
		// AddComponent, it must be set before the first LoadObject.
		protected get;
		set;
	}



	/// <summary>
	/// ロード終了時のコールバック
	/// </summary>
	public Action<cObjectAutoBind> OnLoadFinishedObject
	{
		protected get;
		set;
	}



	/// <summary>
	/// ロードしたいアセット名
	/// </summary>
	public string AssetName
	{
		get{ return m_AssetName; }
		set{ m_AssetName = value; }
	}



	/// <summary>
	/// ロードのタイムアウト時間
	/// </summary>
	public float time_out
	{
		protected get;
		set;
	}



	/// <summary>
	/// 読み込み成功時のデータ
	/// </summary>
	/// <value>The load data.</value>
	public object LoadData
	{
		get;
		protected set;
	}



	/// <summary>
	/// ロードの割り込みを許可するかどうか
	/// </summary>
	public bool InterruptLoad
	{
		get;
		set;
	}



	/// <summary>
	/// AssetBundleからロードした場合の送る引数データ
	/// </summary>
	public object[] Argument
	{
		get;
		set;
	}



	/// <summary>
	/// 読み込み成功か失敗したか
	/// </summary>
	/// <value><c>true</c> if this instance is success; otherwise, <c>false</c>.</value>
	public bool IsSuccess
	{
		get;
		set;
	}
    #endregion






    #region OverrideFunction (InfoBinder)
	/// <summary>
	/// AssetBundle情報をロードする時の処理
	/// </summary>
	/// <returns></returns>
	protected override bool LoadObject()
	{
		if (base.LoadObject())
		{
			return true;
		}

		//ロード開始してない場合は
		if(!m_RequestObject)
		{
			// This is set first so that the request and the timeout adjustment happen at most
			// once, even when the config is missing.
			m_RequestObject = true;

			//タイムアウトが0秒なら-1にしておく
			if(time_out <= 0)
				time_out = LOAD_TIME_OUT;

		    cAssetBundleManager.cRequestConfig _Config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(m_AssetBundleName);
			if(_Config != null)
		    {
				//パックのタイムアウト時間指定
				_Config.Interrupt = (InterruptLoad)? cAssetBundleManager.eInterruptMode.Release : cAssetBundleManager.eInterruptMode.Protect;
				// TimeOutDelta therefore always receives either a positive value or LOAD_TIME_OUT.
				_Config.TimeOutDelta = time_out;

				//Initializeだと読み込みと同時にインスタンスされてしまうので、読み込みリストに直接保存します
				cSystem.AssetBundleMgr.RequestLoad(this, m_AssetBundleName, m_AssetName, Type, _Config);
			}else{
				Debug.LogWarning("指定されたAssetBundleが「manifest.bytes」に記述されていません。\n読み込みに失敗したAssetBundle: "+ m_AssetBundleName);
				IsLoadFinished = true;
			}
		}

		//AssetBundleからのロードの終了判定
		if(IsLoadFinished)
		{
			//ロード終了
			if(OnLoadFinishedObject != null)
				OnLoadFinishedObject(this);

			// The callback runs here rather than in Notify, so it also fires when the config was
			// missing and LoadData is still null. It fires on every call that reaches this point.
			return true;
		}

		return false;
	}
	#endregion






	#region CreateFunction
	/// <summary>
	/// コンポーネントに指定したオブジェクトのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cObjectAutoBind Create(Component cmp, telvarenDefine.cAssetBundleInfo info, Type type)
	{
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset, type);
	}





	/// <summary>
	/// コンポーネントに指定したオブジェクトのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cObjectAutoBind Create(GameObject cmp, telvarenDefine.cAssetBundleInfo info, Type type)
	{
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset, type);
	}





	/// <summary>
	/// コンポーネントに指定したオブジェクトのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	public static cObjectAutoBind Create(Component cmp, string asset_bundle_name, string asset_name, Type type)
	{
		return (cmp == null)?
			null : Create(cmp.gameObject, asset_bundle_name, asset_name, type);
	}





	/// <summary>
	/// コンポーネントに指定したオブジェクトのAutoBindComponentを貼り付ける
	/// </summary>
	/// <param name="go"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	public static cObjectAutoBind Create(GameObject go, string asset_bundle_name, string asset_name, Type type)
	{
		if(go == null)
			return null;

		// Empty names log a warning and add nothing. An existing cObjectAutoBind on the object is
		// not replaced.
		if(string.IsNullOrEmpty(asset_bundle_name)
		|| string.IsNullOrEmpty(asset_name))
		{
			Debug.LogWarning("[WARNING] cObjectAutoBind => AssetBundle("+asset_bundle_name+")または、Asset("+asset_name+")か入力されていません。");
			return null;
		}

		//AutoBind
		cObjectAutoBind _AgeBind = go.AddComponent<cObjectAutoBind>();
		_AgeBind.AssetBundleName = asset_bundle_name;
		_AgeBind.AssetName = asset_name;
		_AgeBind.Type = type;

		return _AgeBind;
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
		// Unity's overloaded equality makes this true once the component is destroyed, so late
		// notifications are ignored.
		if(this == null)
			return false;

		if(subject == null || subject.SubjectData == null)
			return base.Notify(subject);

		//AssetBundleManagerからの通知
		if(subject is cAssetBundleManager)
		{
			// Every GetAssetBundle entry overwrites LoadData, so with several entries the last one
			// wins. The value is stored without a type check, may be null, and IsLoadFinished is
			// set either way.
			for(int i = 0; i < subject.SubjectData.Count(); i++)
			{
				var _Mode = subject.SubjectData[i].Command;
				switch(_Mode)
				{
				//AssetBundle読みこませたのが帰ってきたとき
				case Library.Common.telvarenDefine.eSendType.GetAssetBundle:
					{
						//Argument
						LoadData = subject.SubjectData[i].Argument[0];

						//読み込み完了
						IsLoadFinished = true;

					    //コールバック
					    if(m_OnLoadFinished != null)
				            m_OnLoadFinished();

					    //コールバック
					    if(m_OnLoadFinishedEditor != null)
				            m_OnLoadFinishedEditor.Invoke();
					}
					break;
				}
			}

		}

		return base.Notify(subject);
	}
	#endregion
}
