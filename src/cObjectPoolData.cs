/*
 * Tracks one asset-bundle load request for an object pool and turns its result into usable
 * objects. Initialize stores the names and options, RequestLoad registers with the pool manager
 * and asks the asset bundle manager to load, and Notify receives the outcome, storing data through
 * SetLoadData or setting the error flag. Listeners added per event type are called on completion,
 * error or timeout. Once data is present, CreateGameObject, CreateMaterial and the GetLoadData
 * methods read the first element of Data and reassign shaders by name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

public class cObjectPoolData : cMonoBehaviourEx
{
	private cObjectPoolManager m_ObjPoolMgr;

	[SerializeField]
	private bool		m_LoadFinished;
	[SerializeField]
	private bool		m_LoadError;
	[SerializeField]
	private string		m_AssetBundleName;
	[SerializeField]
	private string		m_AssetName;
	[SerializeField]
	private object[]	m_Data;
	[SerializeField]
	private bool		m_InterruptLoad;
	[SerializeField]
	private object[]	m_Argument;

	public System.Type	LoadType		{ protected get; set; }
	public bool			LoadMultiSprite	{ protected get; set; }
	
	public bool		IsLoadFinished	{ get { return m_LoadFinished; } }
	public bool		IsLoadError		{ get { return m_LoadError; } }
	public string	AssetBundleName	{ get { return m_AssetBundleName; } }
	public string	AssetName		{ get { return m_AssetName; } }
	public object[]	Data			{ get { return m_Data; } }
	public bool		InterruptLoad	{ get { return m_InterruptLoad; } }
	public object[]	Argument		{ get { return m_Argument; } }
	
	public cObjectInfo		CreateObj		{ get; private set; }
	public GameObject		LoadGameObject	{ get; private set; }
	public Material			LoadMaterial	{ get; private set; }

	/// <summary>
	/// Holds one event slot per eEvntType value, indexed by the enum's integer, so the enum order
	/// must match the array. Slots stay null until Add creates them.
	/// </summary>
	private PoolDataEvent[] m_Event = new PoolDataEvent[System.Enum.GetNames(typeof(cObjectPoolData.eEvntType)).Length];

	/// <summary>
	/// Resets the request fields but not m_LoadError, the listeners, CreateObj, LoadGameObject or
	/// LoadMaterial, so a reused instance keeps those until they are cleared or overwritten.
	/// </summary>
	public void Initialize(
		cObjectPoolManager	objPoolMgr,
		string				assetBundleName,
		string				assetName,
		bool				interruptLoad,
		object[]			argument,
		System.Type			type,
		bool				load_multi_sprite)
	{
		m_ObjPoolMgr		= objPoolMgr;
		m_LoadFinished		= false;
		m_AssetBundleName	= assetBundleName;
		m_AssetName			= assetName;
		m_Data				= null;
		m_InterruptLoad		= interruptLoad;
		m_Argument			= argument;
		LoadType			= type;
		LoadMultiSprite		= load_multi_sprite;
	}

	public void SetLoadData(object[] data)
	{
		// The finished flag is set before LoadComplete fires, so listeners already see
		// IsLoadFinished true and Data filled.
		m_LoadFinished	= true;
		m_Data			= data;
		Invoke(eEvntType.LoadComplete);
	}

	public void CreateGameObject()
	{
		// Builds the wrapper only once; later calls return at once.
		if (this.CreateObj != null)				{ return; }
		if (this.Data == null)					{ return; }
		// The instance comes back inactive, so the pooled object stays hidden until something
		// activates it.
		this.LoadGameObject = this.GetLoadData_GameObject(false);
		if (this.LoadGameObject == null)		
		{
			Debug.LogWarning("先読みしようとしたデータの読み込みに失敗しました。 AssetBundle:"+this.AssetBundleName + " Asset:"+this.AssetName);
			return;
		}
		// The wrapper is an empty GameObject named bundle_asset, for example "ui_icon" plus "_"
		// plus "star" gives "ui_icon_star", and it sits under this pool object.
		GameObject obj = new GameObject(this.AssetBundleName + "_" + this.AssetName);
		this.CreateObj = new cObjectInfo();
		this.CreateObj.Initialize(obj);
		this.CreateObj.SafeSetParent(this.gameObject);
		// UI objects are parented with worldPositionStays false so their anchored layout values
		// stay relative to the new parent instead of being adjusted to keep their world position.
		if (LoadGameObject.transform is RectTransform)
		{
			this.LoadGameObject.transform.SetParent(this.CreateObj.Transform, false);
		}
		else
		{
			this.LoadGameObject.transform.SetParent(this.CreateObj.Transform);
		}
	}

	public void CreateMaterial()
	{
		if (LoadMaterial != null)			{ return; }
		if (this.Data == null)				{ return; }
		if (this.Data.Length <= 0)			{ return; }
		// Only the first element is used; if it is not a Material the field stays null and the
		// next call tries again.
		LoadMaterial = m_Data[0] as Material;
		if (LoadMaterial != null)
		{
			// Looking the shader up by its own name swaps the reference for the shader available
			// in the running player.
			LoadMaterial.shader = Shader.Find(LoadMaterial.shader.name);
		}
	}

	public AudioSource RegisterAudioSource()
	{
		// Reads the loaded prefab asset itself, not an instance, and registers its AudioSource
		// under the object's name.
		GameObject obj = this.GetLoadData<GameObject>();
		if (obj == null)					{ return null; }
		AudioSource source = obj.GetComponent<AudioSource>();
		if (source == null)					{ return null; }
		cSystem.AudioMgr.RegisterValue(source.name, source);
		return source;
	}

	public Type GetLoadData<Type>() where Type : UnityEngine.Object
	{
		// A non-null Data is expected to hold at least one element here.
		if (Data == null)	{ return null; }
		return Data[0] as Type;
	}

	public GameObject GetLoadData_GameObject(bool active)
	{
		// Returns the cached object once CreateGameObject has run; before that every call makes a
		// new instance.
		if (this.LoadGameObject != null)	{ return this.LoadGameObject; }
		if (Data == null)					{ return null; }
		if (Data.Length <= 0)				{ return null; }
		GameObject obj = Data[0] as GameObject;
		if (obj == null)					{ return null; }
		GameObject ret = UnityEngine.Object.Instantiate(obj);
		ret.AddComponent<cAutoDestroyMaterials>();
		Graphic[] graphics = ret.GetComponentsInChildren<Graphic>(true);
		if (graphics != null)
		{
			foreach (Graphic graphic in graphics)
			{
				if (graphic.material == null)		{ continue; }
				graphic.material.shader = Shader.Find(graphic.material.shader.name);
			}
		}
		Renderer[] renderers = ret.GetComponentsInChildren<Renderer>(true);
		if (renderers != null)
		{
			foreach (Renderer renderer in renderers)
			{
				// sharedMaterials are the asset materials, so these shader reassignments affect
				// every user of the same material.
				Material[] materials = renderer.sharedMaterials;
				if (materials != null)
				{
					foreach (Material material in materials)
					{
						if (material == null)		{ continue; }
						if (material.shader == null){ continue; }
						material.shader = Shader.Find(material.shader.name);
					}
				}
			}
		}
		ret.SetActive(active);
		// Instantiate appends "(Clone)"; it is removed so the instance name matches the asset
		// name.
		ret.name = ret.name.Replace("(Clone)", string.Empty);
		return ret;
	}

	public Sprite GetLoadData_Sprite(string sprite_name)
	{
		if (Data == null)																		{ return null; }
		// A name is only used when Data's runtime type is UnityEngine.Object[], which is what a
		// load with all sub-assets delivers; otherwise the first element is returned if it is a
		// Sprite.
		if (!string.IsNullOrEmpty(sprite_name) && Data is UnityEngine.Object[])					{ return GetLoadData_MultiSprite(sprite_name); }
		else if (Data.Length > 0 && Data[0] is Sprite)											{ return Data[0] as Sprite; }
		return null;
	}

	public Sprite GetLoadData_MultiSprite(string sprite_name)
	{
		// When Data is not an Object[], a lone Sprite is still returned with a warning rather than
		// null.
		UnityEngine.Object[] list = Data as UnityEngine.Object[];
		if (list == null)
		{
			if (Data != null && Data.Length > 0 && Data[0] is Sprite)
			{
				Debug.LogWarning("[WARNING] " + this.AssetBundleName + "の" + this.AssetName + "は、マルチスプライトではありませんでした。シンプルSpriteに変換して返します。 指定されてSprite名:" + sprite_name);
				return (Sprite)Data[0];
			}
			Debug.LogWarning("[WARNING] " + this.AssetBundleName + "の" + this.AssetName + "は、マルチスプライトでも画像でもありませんでした。 指定されたSprite名:" + sprite_name);
			return null;
		}
		foreach (UnityEngine.Object obj in list)
		{
			// Returns the first object whose name matches exactly; a match that is not a Sprite
			// yields null.
			if (obj.name != sprite_name)	{ continue; }
			return obj as Sprite;
		}
		Debug.LogWarning("[WARNING] " + this.AssetBundleName + "の" + this.AssetName + "のマルチスプライトに" + sprite_name + "が含まれていませんでした。");
		return null;
	}

	public void RequestLoad()
	{
		cAssetBundleManager.cRequestConfig req = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(AssetBundleName);
		// Without a config the LoadError event fires at once and the object is never added to the
		// manager's load list.
		if (req != null)
		{
			if (m_ObjPoolMgr != null)	{ m_ObjPoolMgr.AddLoadList(this); }
			// InterruptLoad chooses AllowSync over Deny, and LoadMultiSprite asks for all
			// sub-assets so named sprites can be found later.
			req.Interrupt				= InterruptLoad ? cAssetBundleManager.eInterruptMode.AllowSync : cAssetBundleManager.eInterruptMode.Deny;
			req.IsRetrieveAllSubAsset	= LoadMultiSprite;
			cSystem.AssetBundleMgr.RequestLoad(this, AssetBundleName, AssetName, LoadType, req);
		}
		else
		{
			Debug.LogWarning("指定されたAssetBundleが「manifest.bytes」に記述されていません。\n" + "読み込みに失敗したAssetBundle: " + this.AssetBundleName);
			m_LoadError = true;
			Invoke(eEvntType.LoadError);
		}
	}

	public void Invoke(eEvntType type)
	{
		// Nothing happens for types that have no listeners.
		if (m_Event[(int)type] != null)	{ m_Event[(int)type].Invoke(this); }
	}

	public void Add(eEvntType type, UnityEngine.Events.UnityAction<cObjectPoolData> call)
	{
		if (call == null)					{ return; }
		if (m_Event[(int)type] == null)		{ m_Event[(int)type] = new PoolDataEvent(); }
		m_Event[(int)type].AddListener(call);
	}

	public void Set(eEvntType type, UnityEngine.Events.UnityAction<cObjectPoolData> call)
	{
		// Replaces every listener of that type with the single given call.
		Clear(type);
		Add(type, call);
	}

	public void Clear(eEvntType type)
	{
		if (m_Event[(int)type] != null)		{ m_Event[(int)type].RemoveAllListeners(); }
		// The event object is dropped so a later Add starts with a fresh one.
		m_Event[(int)type] = null;
	}

	public void Clear()
	{
		foreach (eEvntType type in System.Enum.GetValues(typeof(cObjectPoolData.eEvntType)))
		{
			Clear(type);
		}
	}

	public void Remove(eEvntType type, UnityEngine.Events.UnityAction<cObjectPoolData> call)
	{
		if (m_Event[(int)type] != null)		{ m_Event[(int)type].RemoveListener(call); }
	}

	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Unity's overloaded equality makes this true for a destroyed object, so late
		// notifications are ignored.
		if (this == null)					{ return false; }
		if (subject == null)				{ return false; }
		if (subject.SubjectData == null)	{ return false; }
		if (subject is cAssetBundleManager)
		{
			// Every entry is handled in turn, so several results in one notification each raise
			// their own events.
			for (int i = 0; i < subject.SubjectData.Count(); ++i)
			{
				switch (subject.SubjectData[i].Command)
				{
				case telvarenDefine.eSendType.GetAssetBundle:
					// An empty result sets the error flag and raises the LoadError event.
					if (subject.SubjectData[i].Argument == null || subject.SubjectData[i].Argument.Length <= 0)
					{
						Debug.LogWarning("AssetBundleの読み込みに失敗しました。 AssetBundleName:" + this.AssetBundleName + " AssetName:" + this.AssetName);
						m_LoadError = true;
						Invoke(eEvntType.LoadError);
						continue;
					}
					// A successful result clears an error left by an earlier failed attempt.
					m_LoadError = false;
					SetLoadData(subject.SubjectData[i].Argument);
					break;
				case telvarenDefine.eSendType.ConnectError:
					m_LoadError = true;
					Invoke(eEvntType.LoadError);
					break;
				case telvarenDefine.eSendType.ConnectTimeOut:
					m_LoadError = true;
					Invoke(eEvntType.LoadTimeOut);
					break;
				}
			}
			if (m_ObjPoolMgr != null)
			{
				// The object leaves the manager's load list after any asset bundle notification,
				// whatever its outcome.
				m_ObjPoolMgr.SubLoadList(this);
			}
		}
		// When this connection check fails, false is returned and the base Notify is skipped.
		if (!telvarenUtility.CheckNotifyConnectError(subject, null, false, null, null))
		{
			return false;
		}
		return base.Notify(subject);
	}

	public enum eEvntType
	{
		LoadComplete,
		LoadError,
		LoadTimeOut,
		DestoryAwake,
		Destory,
	}

	/// <summary>
	/// A concrete subclass of the generic UnityEvent, used for each event slot.
	/// </summary>
	public class PoolDataEvent : UnityEngine.Events.UnityEvent<cObjectPoolData> { }
}
