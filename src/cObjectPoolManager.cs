/*
 * Keeps one cObjectPoolData component per loaded resource, filed under an asset bundle name and an
 * asset name. Objects loaded from Resources or handed in directly use NONE_ASSET_BUNDLE as their
 * bundle key. The SetObjectPool overloads either reuse an existing entry or create one, attach its
 * callbacks, and then either request a load or give it the data at once. The Get overloads look an
 * entry up and read a typed object from it, building some objects lazily on first request. Release
 * runs an entry's teardown callbacks, destroys what the entry created and removes it; ReleaseAll
 * does this for every entry and also empties the load queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using cAssetBundleInfo = Library.Common.telvarenDefine.cAssetBundleInfo;
using Library.DesignPattern;
using Library.Common;

[AddComponentMenu("Scripts/Manager/ObjectPoolManager")]
public class cObjectPoolManager : cSingleton<cObjectPoolManager>
{
	#region 定数
	/// <summary>
	/// Bundle key for entries from Resources.Load or from data passed in directly. Its inner
	/// dictionary is kept even when it empties, and Release never hands this key to the asset
	/// bundle manager.
	/// </summary>
	public const string NONE_ASSET_BUNDLE = "NoneAssetBundle";
	#endregion

	#region 変数
	/// <summary>
	/// The outer key is the asset bundle name and the inner key is the asset name. An inner value
	/// can be null, which Release and every getter treat as an absent entry.
	/// </summary>
	private Dictionary<string, Dictionary<string, cObjectPoolData>> PoolObject = new Dictionary<string, Dictionary<string, cObjectPoolData>>();
	#endregion

	#region プロパティ
	/// <summary>
	/// Entries queued for loading. Only AddLoadList, SubLoadList and ReleaseAll change it. List.Add
	/// accepts the same entry twice and Remove drops only the first match, so each add needs its
	/// own remove for LoadCount to fall back.
	/// </summary>
	private List<cObjectPoolData> LoadList = new List<cObjectPoolData>();

	/// <summary>
	/// 読み込みの数を返す
	/// </summary>
	public int LoadCount { get { return this.LoadList.Count; } }
	#endregion

	// 読み込みキューへ追加
	public void AddLoadList(cObjectPoolData poolData)
	{
		this.LoadList.Add(poolData);
	}

	// 読み込みキューから削除
	public void SubLoadList(cObjectPoolData poolData)
	{
		this.LoadList.Remove(poolData);
	}

	#region Unity関数
	protected override void Awake()
	{
		base.Awake();
		// Keeps the manager's object alive across scene loads, so the pool lasts beyond any single
		// scene.
		DontDestroyOnLoad(this);
		this.PoolObject.Clear();
	}

	protected override void Start()
	{
		base.Start();
	}
	#endregion

	#region 解放関数
	/// <summary>
	/// 指定したキーに紐づく登録情報を解放する
	/// </summary>
	public void Release(string assetBundle, string asset)
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(assetBundle)) { return; }
		//非登録アセット
		if (!this.PoolObject[assetBundle].ContainsKey(asset)) { return; }
		//情報が無かったら戻る
		if (this.PoolObject[assetBundle][asset] == null)
		{
			// Entries are components, so under Unity's equality an entry destroyed elsewhere also
			// compares equal to null. Such a key is just dropped, with no callbacks.
			this.PoolObject[assetBundle].Remove(asset);
			return;
		}
		//登録解放時の処理を実行
		this.PoolObject[assetBundle][asset].Invoke(cObjectPoolData.eEvntType.DestoryAwake);

		//ゲームオブジェクトの生成情報が存在している場合、ゲームオブジェクトをシーン上から削除する。
		if (this.PoolObject[assetBundle][asset].CreateObj != null && this.PoolObject[assetBundle][asset].CreateObj.GameObject != null)
		{
			// DestoryAwake has already run while the created instance still existed. The instance
			// is destroyed now, before the bundle is handed to cSystem.AssetBundleMgr.Release and
			// before the Destory callback fires.
			GameObject.Destroy(this.PoolObject[assetBundle][asset].CreateObj.GameObject);
		}

		//AssetBundleでリソースファイルを読み込んでいた場合、参照を解除する。
		if (this.PoolObject[assetBundle][asset].Data != null && assetBundle != NONE_ASSET_BUNDLE) { cSystem.AssetBundleMgr.Release(assetBundle); }
		//登録解放時の処理を実行
		this.PoolObject[assetBundle][asset].Invoke(cObjectPoolData.eEvntType.Destory);
		//登録解放時の処理を後始末
		this.PoolObject[assetBundle][asset].Clear();

		// Destroys the cObjectPoolData component itself, which Unity defers to the end of the
		// frame. The dictionary removal below happens at once, so a lookup in the same frame
		// already misses. For a bundle key, the inner dictionary is dropped once it is empty,
		// which is why SetObjectPool re-creates it after calling Release.
		GameObject.Destroy(this.PoolObject[assetBundle][asset]);
		//情報を捨てる
		this.PoolObject[assetBundle].Remove(asset);
		//ディレクトリが空だったら削除
		if (assetBundle != NONE_ASSET_BUNDLE && this.PoolObject[assetBundle].Count <= 0) { this.PoolObject.Remove(assetBundle); }

	}

	/// <summary>
	/// 登録している情報を全て解放する
	/// </summary>
	public void ReleaseAll()
	{
		// Keys are copied into lists first because Release removes entries, and sometimes a whole
		// bundle, from the dictionaries being walked. Changing a Dictionary during foreach would
		// throw.
		List<string> assetbundle_key = new List<string>(this.PoolObject.Keys);
		foreach (string ab in assetbundle_key)
		{
			List<string> asset_key = new List<string>(this.PoolObject[ab].Keys);
			foreach (string a in asset_key)
			{
				this.Release(ab, a);
			}
		}
		assetbundle_key.Clear();
		// Also empties the load queue, so LoadCount reads 0 afterwards.
		this.LoadList.Clear();
	}

	#endregion

	#region 取得関数
	/// <summary>
	/// 指定したキーに紐づく登録情報を返す
	/// </summary>
	public cObjectPoolData GetObjectPoolData(cAssetBundleInfo assetBundleInfo)
	{
		// Each cAssetBundleInfo overload checks for null, logs a warning and returns null;
		// otherwise it forwards AssetBundle and Asset to the matching string overload.
		if (assetBundleInfo == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		return this.GetObjectPoolData(assetBundleInfo.AssetBundle, assetBundleInfo.Asset);
	}

	/// <summary>
	/// 指定したキーに紐づく登録情報を返す
	/// </summary>
	public cObjectPoolData GetObjectPoolData(string key)
	{
		// A single key means an entry in the NONE_ASSET_BUNDLE group, as stored by the Resources
		// and data overloads of SetObjectPool.
		return this.GetObjectPoolData(NONE_ASSET_BUNDLE, key);
	}

	/// <summary>
	/// 指定したキーに紐づく登録情報を返す
	/// </summary>
	public cObjectPoolData GetObjectPoolData(string assetBundle, string asset)
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(assetBundle)) { return null; }
		//非登録アセット
		if (!this.PoolObject[assetBundle].ContainsKey(asset)) { return null; }

		//指定したキー情報が登録されているかを確認する
		return this.PoolObject[assetBundle][asset];
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Type GetObjectPoolData<Type>(cAssetBundleInfo assetBundleInfo) where Type : UnityEngine.Object
	{
		if (assetBundleInfo == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		return this.GetObjectPoolData<Type>(assetBundleInfo.AssetBundle, assetBundleInfo.Asset);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Type GetObjectPoolData<Type>(string key) where Type : UnityEngine.Object
	{
		return this.GetObjectPoolData<Type>(NONE_ASSET_BUNDLE, key);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Type GetObjectPoolData<Type>(string assetBundle, string asset) where Type : UnityEngine.Object
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(assetBundle)) { return null; }
		//非登録アセット
		if (!this.PoolObject[assetBundle].ContainsKey(asset)) { return null; }

		//指定したキー情報が登録されているかを確認する
		cObjectPoolData data = this.PoolObject[assetBundle][asset];

		//情報が無かったら戻る
		if (data == null) { return null; }

		// A missing bundle, a missing asset and a null entry all give null. Otherwise the entry
		// itself does the typed read.
		return data.GetLoadData<Type>();
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public GameObject GetReAttachShaderGameObject(cAssetBundleInfo assetBundleInfo)
	{
		if (assetBundleInfo == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		return this.GetReAttachShaderGameObject(assetBundleInfo.AssetBundle, assetBundleInfo.Asset);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public GameObject GetReAttachShaderGameObject(string assetBundle, string asset)
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(assetBundle)) { return null; }
		//非登録アセット
		if (!this.PoolObject[assetBundle].ContainsKey(asset)) { return null; }

		//指定したキー情報が登録されているかを確認する
		cObjectPoolData data = this.PoolObject[assetBundle][asset];

		//情報が無かったら戻る
		if (data == null) { return null; }

		// The instance is built lazily. The first call that finds no LoadGameObject asks the entry
		// to CreateGameObject, and later calls return that same cached instance, not a new copy.
		GameObject ret_go = data.LoadGameObject;

		if (ret_go != null) { return ret_go; }

		data.CreateGameObject();
		// Read again after creation; null reaches the caller if the entry still has no instance.
		return data.LoadGameObject;
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Sprite GetSprite(cAssetBundleInfo asset_bundle_info, string sprite_name = "")
	{
		if (asset_bundle_info == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		return this.GetSprite(asset_bundle_info.AssetBundle, asset_bundle_info.Asset, sprite_name);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Sprite GetSprite(string asset_bundle, string asset, string sprite_name = "")
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(asset_bundle)) { return null; }
		//非登録アセット
		if (!this.PoolObject[asset_bundle].ContainsKey(asset)) { return null; }

		//指定したキー情報が登録されているかを確認する
		cObjectPoolData data = this.PoolObject[asset_bundle][asset];

		//情報が無かったら戻る
		if (data == null) { return null; }

		// sprite_name is passed through unchanged for the entry to pick a sprite; the manager does
		// not check it.
		return data.GetLoadData_Sprite(sprite_name);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Material GetMaterial(cAssetBundleInfo asset_bundle_info)
	{
		if (asset_bundle_info == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		return this.GetMaterial(asset_bundle_info.AssetBundle, asset_bundle_info.Asset);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public Material GetMaterial(string asset_bundle, string asset)
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(asset_bundle)) { return null; }
		//非登録アセット
		if (!this.PoolObject[asset_bundle].ContainsKey(asset)) { return null; }

		//指定したキー情報が登録されているかを確認する
		cObjectPoolData data = this.PoolObject[asset_bundle][asset];

		//情報が無かったら戻る
		if (data == null) { return null; }

		// Same lazy pattern as GetReAttachShaderGameObject: the material is created on the first
		// request and reused afterwards.
		if (data.LoadMaterial == null)
		{
			data.CreateMaterial();
		}

		return data.LoadMaterial;
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public AudioSource RegisterAudioSource(cAssetBundleInfo assetBundleInfo)
	{
		if (assetBundleInfo == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		return this.RegisterAudioSource(assetBundleInfo.AssetBundle, assetBundleInfo.Asset);
	}

	/// <summary>
	/// 指定した型にキャストしたリソースファイルを返す
	/// </summary>
	public AudioSource RegisterAudioSource(string assetBundle, string asset)
	{
		//非登録キー
		if (!this.PoolObject.ContainsKey(assetBundle)) { return null; }
		//非登録アセット
		if (!this.PoolObject[assetBundle].ContainsKey(asset)) { return null; }

		//指定したキー情報が登録されているかを確認する
		cObjectPoolData data = this.PoolObject[assetBundle][asset];

		//情報が無かったら戻る
		if (data == null) { return null; }

		// Unlike the lazy getters, this returns whatever the entry's RegisterAudioSource gives on
		// each call; the manager caches nothing.
		return data.RegisterAudioSource();
	}
	#endregion

	#region 登録関数
	/// <summary>
	/// AssetBundleのリソースファイルを読み込み、オブジェクトプールに格納する。
	/// </summary>
	public cObjectPoolData SetObjectPool(cAssetBundleInfo assetBundleInfo, UnityAction<cObjectPoolData> loadComplete = null, UnityAction<cObjectPoolData> loadError = null, UnityAction<cObjectPoolData> loadTimeOut = null, UnityAction<cObjectPoolData> destoryAwake = null, UnityAction<cObjectPoolData> destory = null, object[] argument = null, bool interruptLoad = false, bool forthLoad = false)
	{
		if (assetBundleInfo == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		// isrequestroad is not forwarded, so this overload always requests the load.
		return this.SetObjectPool(assetBundleInfo.AssetBundle, assetBundleInfo.Asset, loadComplete, loadError, loadTimeOut, destoryAwake, destory, argument, interruptLoad, forthLoad);
	}

	/// <summary>
	/// AssetBundleのリソースファイルを読み込み、オブジェクトプールに格納する。
	/// </summary>
	public cObjectPoolData SetObjectPool(string assetBundle, string asset, UnityAction<cObjectPoolData> loadComplete = null, UnityAction<cObjectPoolData> loadError = null, UnityAction<cObjectPoolData> loadTimeOut = null, UnityAction<cObjectPoolData> destoryAwake = null, UnityAction<cObjectPoolData> destory = null, object[] argument = null, bool interruptLoad = false, bool forthLoad = false, bool isrequestroad = true)
	{
		// Untyped registration: typeof(object) and no multi-sprite loading are passed to the
		// entry.
		return this.SetObjectPool(assetBundle, asset, typeof(object), false, loadComplete, loadError, loadTimeOut, destoryAwake, destory, argument, interruptLoad, forthLoad, isrequestroad);
	}

	/// <summary>
	/// AssetBundleのリソースファイルを読み込み、オブジェクトプールに格納する。
	/// </summary>
	public cObjectPoolData SetObjectPool<Type>(cAssetBundleInfo assetBundleInfo, bool load_multi_sprite, UnityAction<cObjectPoolData> loadComplete = null, UnityAction<cObjectPoolData> loadError = null, UnityAction<cObjectPoolData> loadTimeOut = null, UnityAction<cObjectPoolData> destoryAwake = null, UnityAction<cObjectPoolData> destory = null, object[] argument = null, bool interruptLoad = false, bool forthLoad = false, bool isrequestroad = true)
	{
		if (assetBundleInfo == null)
		{
			Debug.LogWarning("AssetBundleInfoの情報の読み込みに失敗しました。");
			return null;
		}
		// The generic argument only supplies the System.Type handed to the entry. The
		// existing-entry check ignores type, so the same key registered with another type reuses
		// the old entry unless forthLoad is set.
		return this.SetObjectPool(assetBundleInfo.AssetBundle, assetBundleInfo.Asset, typeof(Type), load_multi_sprite, loadComplete, loadError, loadTimeOut, destoryAwake, destory, argument, interruptLoad, forthLoad, isrequestroad);
	}

	/// <summary>
	/// AssetBundleのリソースファイルを読み込み、オブジェクトプールに格納する。
	/// </summary>
	public cObjectPoolData SetObjectPool(string assetBundle, string asset, System.Type type, bool load_multi_sprite, UnityAction<cObjectPoolData> loadComplete = null, UnityAction<cObjectPoolData> loadError = null, UnityAction<cObjectPoolData> loadTimeOut = null, UnityAction<cObjectPoolData> destoryAwake = null, UnityAction<cObjectPoolData> destory = null, object[] argument = null, bool interruptLoad = false, bool forthLoad = false, bool isrequestroad = true)
	{

		//非登録キーの場合、ディレクトリを作成する。
		if (!this.PoolObject.ContainsKey(assetBundle))
		{
			this.PoolObject[assetBundle] = new Dictionary<string, cObjectPoolData>();
		}

		//「登録済みアセット」＆「リソースファイルの情報があり」の条件を満たした場合
		if (this.PoolObject[assetBundle].ContainsKey(asset) && this.PoolObject[assetBundle][asset] != null)
		{
			// Without forthLoad an existing entry is reused. Loaded data runs this call's
			// loadComplete for the new caller, and an entry still loading is returned as it is.
			// Only an entry in an error state falls through to a reload.
			if (!forthLoad)
			{
				//一度参照されているものなら終了
				//「登録済みアセット」＆「リソースファイルの情報があり」
				if (this.PoolObject[assetBundle][asset].Data != null)
				{
					//二重登録防止のため、登録時の処理を実行
					if (loadComplete != null) { loadComplete(this.PoolObject[assetBundle][asset]); }
					// The callbacks passed in this call are not attached to a reused entry. Only
					// this call's loadComplete runs, not the entry's own.
					return this.PoolObject[assetBundle][asset];
				}
				//読み込み中なら終了
				else if (this.PoolObject[assetBundle][asset].IsLoadError == false) { return this.PoolObject[assetBundle][asset]; }
			}
			//強制再読み込みを許可する場合、一度解放してから再度格納しなおす。
			this.Release(assetBundle, asset);
			//非登録キーの場合、ディレクトリを作成する。
			if (!this.PoolObject.ContainsKey(assetBundle))
			{
				// Release removes a bundle's inner dictionary when its last asset goes, so it may
				// need creating again before the new entry is stored.
				this.PoolObject[assetBundle] = new Dictionary<string, cObjectPoolData>();
			}
		}

		// Reached when the key is absent, holds a null entry (which is then overwritten), or was
		// just released. The new entry is a component added through _pInfo. All callbacks are
		// attached before RequestLoad so they are set when loading starts.
		cObjectPoolData data = _pInfo.GameObject.AddComponent<cObjectPoolData>();
		data.Initialize(this, assetBundle, asset, interruptLoad, argument, type, load_multi_sprite);
		data.Set(cObjectPoolData.eEvntType.LoadComplete, loadComplete);
		data.Set(cObjectPoolData.eEvntType.LoadError, loadError);
		data.Set(cObjectPoolData.eEvntType.LoadTimeOut, loadTimeOut);
		data.Set(cObjectPoolData.eEvntType.DestoryAwake, destoryAwake);
		data.Set(cObjectPoolData.eEvntType.Destory, destory);
		//ロード命令
		if (isrequestroad) { data.RequestLoad(); }

		//情報に登録
		this.PoolObject[assetBundle][asset] = data;
		// The entry is stored in PoolObject only after RequestLoad has been issued. It is returned
		// whether or not its load has finished.
		return this.PoolObject[assetBundle][asset];
	}
	/// <summary>
	/// リソースフォルダのリソースファイルを読み込み、オブジェクトプールに格納する。
	/// </summary>
	public cObjectPoolData SetObjectPool(string path, UnityAction<cObjectPoolData> loadComplete = null, UnityAction<cObjectPoolData> loadError = null, UnityAction<cObjectPoolData> destoryAwake = null, UnityAction<cObjectPoolData> destory = null, object[] argument = null, bool forthLoad = false)
	{
		if (string.IsNullOrEmpty(path))
		{
			Debug.LogWarning("リソースファイルのパスが無効な為、オブジェクトプールに格納する事が出来ません。");
			if (loadError != null) { loadError(null); }
			return null;
		}

		//リソースファイルを取得する
		UnityEngine.Object objs = Resources.Load(path);

		// Resources.Load returns null when nothing exists at the path. Like the invalid-path case,
		// this calls loadError with null, since no entry exists yet.
		if (objs == null)
		{
			Debug.LogWarning(@"リソースファイルの読み込みに失敗した為、オブジェクトプールに格納する事が出来ません。 path:" + path);
			if (loadError != null) { loadError(null); }
			return null;
		}

		// The object is wrapped in a one-element array and filed under the path as its key in the
		// NONE_ASSET_BUNDLE group. This overload defaults forthLoad to false, while the data
		// overload defaults it to true. It takes no timeout callback.
		return this.SetObjectPool(new object[] { objs }, path, loadComplete, loadError, destoryAwake, destory, argument, forthLoad);
	}

	/// <summary>
	/// 指定したリソースファイルを、キー登録する
	/// </summary>
	public cObjectPoolData SetObjectPool(object[] data, string key, UnityAction<cObjectPoolData> loadComplete = null, UnityAction<cObjectPoolData> loadError = null, UnityAction<cObjectPoolData> destoryAwake = null, UnityAction<cObjectPoolData> destory = null, object[] argument = null, bool forthLoad = true)
	{
		// loadError receives null here and below because no entry has been made yet.
		if (data == null)
		{
			Debug.LogWarning("データがnullの為、オブジェクトプールに格納する事が出来ません。");
			if (loadError != null) { loadError(null); }
			return null;
		}

		if (string.IsNullOrEmpty(key))
		{
			Debug.LogWarning("登録キーがnullの為、オブジェクトプールに格納する事が出来ません。");
			if (loadError != null) { loadError(null); }
			return null;
		}

		//非登録キーの場合、ディレクトリを作成する。
		if (!this.PoolObject.ContainsKey(NONE_ASSET_BUNDLE))
		{
			this.PoolObject[NONE_ASSET_BUNDLE] = new Dictionary<string, cObjectPoolData>();
		}

		//「登録済みアセット」＆「リソースファイルの情報があり」
		if (this.PoolObject[NONE_ASSET_BUNDLE].ContainsKey(key) && this.PoolObject[NONE_ASSET_BUNDLE][key] != null && this.PoolObject[NONE_ASSET_BUNDLE][key].Data != null)
		{
			// Only an entry that already holds Data counts as existing here. A key whose entry is
			// null or has no Data yet is replaced below.
			if (!forthLoad)
			{
				//二重登録防止のため、登録時の処理を実行
				if (loadComplete != null) { loadComplete(this.PoolObject[NONE_ASSET_BUNDLE][key]); }
				// In this case the existing entry reaches the caller only through loadComplete;
				// the method itself returns null.
				return null;
			}
			//強制再読み込みの場合、一度解放してから再度格納しなおす。
			this.Release(NONE_ASSET_BUNDLE, key);
			//非登録キーの場合、ディレクトリを作成する。
			if (!this.PoolObject.ContainsKey(NONE_ASSET_BUNDLE))
			{
				this.PoolObject[NONE_ASSET_BUNDLE] = new Dictionary<string, cObjectPoolData>();
			}
		}

		// Entries made this way are not loaded by request. They get interruptLoad false,
		// typeof(object) and no multi-sprite loading, and SetLoadData supplies the objects
		// directly.
		cObjectPoolData cache_data = _pInfo.GameObject.AddComponent<cObjectPoolData>();
		cache_data.Initialize(this, NONE_ASSET_BUNDLE, key, false, argument, typeof(object), false);
		cache_data.Set(cObjectPoolData.eEvntType.LoadComplete, loadComplete);
		cache_data.Set(cObjectPoolData.eEvntType.LoadError, loadError);
		cache_data.Set(cObjectPoolData.eEvntType.DestoryAwake, destoryAwake);
		cache_data.Set(cObjectPoolData.eEvntType.Destory, destory);
		//オブジェクトの情報を登録
		cache_data.SetLoadData(data);

		//情報に登録
		this.PoolObject[NONE_ASSET_BUNDLE][key] = cache_data;
		return cache_data;
	}
	#endregion
}
