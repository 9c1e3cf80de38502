using UnityEngine;
using Library.Common;

/// <summary>
/// ParticleSystemで利用出来るAssetBundleData情報をObjectPoolに登録する
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/Binder/ShaderMaterialPoolAutoBind")]
[RequireComponent(typeof(ParticleSystemRenderer))]
public sealed class cShaderMaterialPoolAutoBind : cMonoBehaviourEx
{



	#region ENUM
	/// <summary>
	/// 読み込みタイプ
	/// </summary>
	private enum eLoadType : int
	{
		Error = 0,		//Error
		Sprite = 1,		//SpriteType
		Texture = 2,	//TextureType
	}
	#endregion





	#region Variable
	/// <summary>
	/// 実行時用の読み込み完了時のコールバック
	/// </summary>
	private System.Action m_OnLoadFinished = null;



	/// <summary>
	/// 実行時用の読み込み失敗時のコールバック
	/// </summary>
	private System.Action m_OnLoadError = null;



	/// <summary>
	/// 読み込み完了
	/// </summary>
	private bool m_LoadEnd;



	/// <summary>
	/// 一時Component情報
	/// </summary>
	private ParticleSystemRenderer m_Particle;
	#endregion





	#region EDITOR VARIABLE
	/// <summary>
	/// 読み込み完了時のコールバック
	/// </summary>
	[SerializeField]
	private UnityEngine.Events.UnityEvent m_OnLoadFinishedEditor = null;



	/// <summary>
	/// AssetBundle名
	/// </summary>
	[SerializeField]
	private string m_AssetBundleName = string.Empty;





	/// <summary>
	/// AssetBundle内のアセット名
	/// </summary>
	[SerializeField]
	private string m_AssetName = string.Empty;
	#endregion





	#region Property
	/// <summary>
	/// 初期化済みかどうか
	/// </summary>
	public bool IsInit{ get; set; }



	/// <summary>
	/// 設定するAssetBundleの名前
	/// </summary>
	public string AssetBundleName
	{
		get{ return m_AssetBundleName; }
		set{ m_AssetBundleName = value; }
	}



	/// <summary>
	/// AssetBundle内のアセット名
	/// </summary>
	public string AssetName
	{
		get{ return m_AssetName; }
		set{ m_AssetName = value; }
	}



	/// <summary>
	/// 読み込み成功時のコールバック
	/// </summary>
	public System.Action OnLoadFinished
	{ set { m_OnLoadFinished = value; } }



	/// <summary>
	/// 読み込み失敗時のコールバック
	/// </summary>
	public System.Action OnLoadError
	{ set { m_OnLoadError = value; } }



	/// <summary>
	/// ParticleSystemRenderer情報を簡易取得するため
	/// </summary>
	public ParticleSystemRenderer pParticle
	{
		get
		{
			// The renderer is looked up on first use and cached. RequireComponent keeps a
			// ParticleSystemRenderer on the object.
			if(m_Particle == null)
				m_Particle = GetComponent<ParticleSystemRenderer>();

			return m_Particle;
		}
	}
	#endregion





	#region MonoBehaviour
	/// <summary>
	/// Start()Messageを使用するため、override使用用
	/// </summary>
	protected override void Start()
	{
		//O.K
		base.Start();
	}



	/// <summary>
	/// Update
	/// </summary>
	protected override void Update()
	{
		//読み込みが終わっていれば、なにもしない
		if(m_LoadEnd)
			return;

		//かならずフレームを遅らせてロードさせて良いかどうかの確認を取るのではなく、投げ出す
		bool _Success = SetShaderMaterial();

		//読み込み成功か
		if(_Success)
		{
			//コールバック(Editor)
			if(m_OnLoadFinishedEditor != null)
	            m_OnLoadFinishedEditor.Invoke();

			//コールバック
			if(m_OnLoadFinished != null)
			   m_OnLoadFinished();

			// Only a successful binder removes itself. After a failure it stays attached with
			// m_LoadEnd set and never retries.
			Destroy(this);
		}
		else
		{
			//コールバック
			if(m_OnLoadError != null)
				m_OnLoadError();
		}

		m_LoadEnd = true;
	}
	#endregion





	#region PublicFuncton
	/// <summary>
	/// ShaderMaterial情報を読み込む
	/// </summary>
	public bool SetShaderMaterial()
	{
		// Only one attempt is made, on the first Update, so the pool must already hold the
		// material by then. It is assigned as sharedMaterial, so no per-renderer copy is made, and
		// a null result clears the material already set.
		if(pParticle == null)
			return false;

		//ParticleSystemRendererにロードしたデータを適用
		pParticle.sharedMaterial = cSystem.ObjPoolMgr.GetObjectPoolData<Material>(m_AssetBundleName, m_AssetName);

		//成功したかどうか
		return (pParticle.sharedMaterial != null);
	}
	#endregion





	#region CreateFunction
	/// <summary>
	/// 指定したオブジェクトのParticleSystemRendererにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cShaderMaterialPoolAutoBind Create(Component cmp, telvarenDefine.cAssetBundleInfo info)
	{
		// A null info returns null without touching an existing binder.
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset);
	}





	/// <summary>
	/// 指定したオブジェクトのParticleSystemRendererにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cShaderMaterialPoolAutoBind Create(GameObject cmp, telvarenDefine.cAssetBundleInfo info)
	{
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset);
	}





	/// <summary>
	/// 指定したオブジェクトのParticleSystemRendererにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	public static cShaderMaterialPoolAutoBind Create(Component cmp, string asset_bundle_name, string asset_name)
	{
		return (cmp == null)?
			null : Create(cmp.gameObject, asset_bundle_name, asset_name);
	}





	/// <summary>
	/// 指定したオブジェクトのParticleSystemRendererにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="go"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	public static cShaderMaterialPoolAutoBind Create(GameObject go, string asset_bundle_name, string asset_name)
	{
		if(go == null)
			return null;

		//元々属性が貼り付けられていた場合は挿し替え
		cShaderMaterialPoolAutoBind _AgeBind = go.GetComponent<cShaderMaterialPoolAutoBind>();
		// Destroy is deferred to the end of the frame, so the old and new binders both exist until
		// then.
		if(_AgeBind != null)
			Destroy(_AgeBind);

		//設定したいAssetBundleNameが入力されていない場合
		if(string.IsNullOrEmpty(asset_bundle_name))
		{
			// An empty bundle name only removes the old binder. asset_name is not checked on
			// either branch.
			_AgeBind = null;
		}

		//AssetBundleName指定ありの場合
		else
		{
			_AgeBind = go.AddComponent<cShaderMaterialPoolAutoBind>();
			_AgeBind.AssetBundleName = asset_bundle_name;
			_AgeBind.AssetName = asset_name;
		}

		return _AgeBind;
	}
	#endregion
}
