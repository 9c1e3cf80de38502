using UnityEngine;
using UnityEngine.UI;
using Library.Common;

/// <summary>
/// Unityで利用出来るAssetBundleData情報をObjectPoolに登録する
/// </summary>
[RequireComponent(typeof(Graphic))]
[AddComponentMenu("Scripts/Behaviour/Common/Binder/GraphicPoolAutoBind")]
public sealed class cGraphicPoolAutoBind : cMonoBehaviourEx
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
	private UnityEngine.UI.Graphic m_Graphic;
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




	/// <summary>
	/// Image用スプライト指定用の名前
	/// </summary>
	[SerializeField]
	private string m_SpriteName = string.Empty;



	/// <summary>
	/// 初回だけAlphaを0にしておくかどうか
	/// </summary>
	[SerializeField]
	private bool m_ForceAwakeAlphaOFF = true;



	/// <summary>
	/// 失敗した場合Sprite情報を読み込ませるかどうか
	/// </summary>
	[SerializeField]
	private bool m_FailureAutoBind = true;
	#endregion





	#region Property
	/// <summary>
	/// 初期化済みかどうか
	/// </summary>
	public bool IsInit{ get; set; }



	/// <summary>
	/// 初期Alpha値
	/// </summary>
	public float FinishedAlpha
	{ private get; set; }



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
	/// 汎用アセットからロードする際に載せるスプライト名
	/// </summary>
	public string SpriteName
	{
		get{ return m_SpriteName; }
		set{ m_SpriteName = value; }
	}



	/// <summary>
	/// 強制初回はAlphaを0にするかどうか
	/// </summary>
	public bool ForceAwakeAlphaOff
	{
		// This only matters if set before Initialize runs, because Transmission is applied only
		// there.
		private get{ return m_ForceAwakeAlphaOFF; }
		set{ m_ForceAwakeAlphaOFF = value; }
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
	/// Graphic情報を簡易取得するため
	/// </summary>
	public Graphic pGraphic
	{
		get
		{
			// The Graphic is looked up on first use and cached. RequireComponent keeps one on the
			// object.
			if(m_Graphic == null)
				m_Graphic = GetComponent<Graphic>();

			return m_Graphic;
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

		//初期化
		Initialize();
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
		bool _Success = Load();

		//読み込み成功か
		if(_Success)
		{
			//コールバック(Editor)
			if(m_OnLoadFinishedEditor != null)
	            m_OnLoadFinishedEditor.Invoke();

			//コールバック
			if(m_OnLoadFinished != null)
			   m_OnLoadFinished();
		}
		else
		{
			//コールバック
			if(m_OnLoadError != null)
				m_OnLoadError();

			//失敗した場合は、Spriteをそのまま入れてあげる
			if(m_FailureAutoBind)
				cGraphicAutoBind.Create(this, AssetBundleName, AssetName, SpriteName);
		}

		// Unlike the other pool binders, this one is not destroyed on success, and m_LoadEnd alone
		// stops further attempts. After a failure the alpha stays as Transmission left it.
		m_LoadEnd = true;
	}
	#endregion





	#region PublicFuncton
	/// <summary>
	/// 初期化　・　多数を更新する場合は、Initialize → Load → Restoreの順で実行してください
	/// </summary>
	public void Initialize()
	{
		// Create and Start can both call this, and the second call returns here. FinishedAlpha is
		// saved before Transmission may zero it, so Restore can bring back the original value.
		if(IsInit)
			return;

		//初期化開始
		IsInit = true;

		//ターゲットのAlpha値を保存しておく
		FinishedAlpha = pGraphic.color.a;

		//AlphaOFF指定がされている場合
		if(m_ForceAwakeAlphaOFF)
			Transmission();
	}



	/// <summary>
	/// 読み込みと登録を行う
	/// </summary>
	public bool Load()
	{
		// An Error type, where neither Image nor RawImage is found, leaves this false. Restore
		// runs only on success, so a failed load keeps the hidden alpha.
		bool _Success = false;

		//タイプ毎に分岐
		switch(GetLoadObjectType())
		{
		case eLoadType.Sprite:
			_Success = SetImage();
			break;

		case eLoadType.Texture:
			_Success = SetRawImage();
			break;
		}

		//成功したか
		if(_Success)
		   Restore();

		return _Success;
	}



	/// <summary>
	/// テクスチャが読み込めるまでは、Alphaを最弱に仕込む
	/// </summary>
	public void Transmission()
	{
		//一応仮Alpha
		var _Alpha = pGraphic.color;
		// Alpha is zeroed only when an Image has no sprite or a RawImage has no texture. A graphic
		// that already shows something keeps its alpha.
		var _Image = pGraphic as UnityEngine.UI.Image;
		var _RawImage = pGraphic as UnityEngine.UI.RawImage;

		//Sprite・Textureが未登録の場合
		if((_Image != null && _Image.sprite == null)
		|| (_RawImage != null && _RawImage.texture == null))
			_Alpha.a = 0;

		//適用
		pGraphic.color = _Alpha;
	}



	/// <summary>
	/// Alpha情報を復帰させる
	/// </summary>
	public void Restore()
	{
		//データがきちんと読み込めたら、初期Alphaを適用
		var _Alpha = pGraphic.color;
			 // For example, an alpha of 0.8 saved by Initialize returns to 0.8 here. FinishedAlpha
			 // defaults to 0, so calling Restore before Initialize leaves the graphic fully
			 // transparent.
			 _Alpha.a = FinishedAlpha;

		pGraphic.color = _Alpha;
	}



	/// <summary>
	/// UGui:Image情報に読み込んだ情報を入れる
	/// </summary>
	/// <returns></returns>
	public bool SetImage()
	{
		//Image情報
		var _Graphi = m_pInfo.GetScript<UnityEngine.UI.Image>();
		// The pool result is assigned even when it is null, so a miss clears any sprite already
		// set.
		if(_Graphi == null)
			return false;

		//Spriteをロードしたデータを適用
		_Graphi.sprite = cSystem.ObjPoolMgr.GetSprite(m_AssetBundleName, m_AssetName, m_SpriteName);

		//成功したかどうか
		return (_Graphi.sprite != null);
	}



	/// <summary>
	/// UGui:RawImage情報に読み込んだ情報を入れる
	/// </summary>
	/// <returns></returns>
	public bool SetRawImage()
	{
		//Image情報
		var _Graphi = m_pInfo.GetScript<UnityEngine.UI.RawImage>();
		// The pool result is assigned even when it is null, so a miss clears any texture already
		// set.
		if(_Graphi == null)
			return false;

		//Textureをロードしたデータを適用
		_Graphi.texture = cSystem.ObjPoolMgr.GetObjectPoolData<Texture>(m_AssetBundleName, m_AssetName);

		//成功したかどうか
		return (_Graphi.texture != null);
	}



	/// <summary>
	/// 貼り付けられているComponentによってどの読み込み方法が最適かを返す
	/// </summary>
	/// <returns></returns>
	private eLoadType GetLoadObjectType()
	{
		// An Image takes priority over a RawImage when both are found.
		var _Image = m_pInfo.GetScript<UnityEngine.UI.Image>();
		if(_Image != null)
			return eLoadType.Sprite;

		var _RawImage = m_pInfo.GetScript<UnityEngine.UI.RawImage>();
		if(_RawImage != null)
			return eLoadType.Texture;

		//貼り付けられてない場合はエラー
		return eLoadType.Error;
	}
	#endregion





	#region CreateFunction
	/// <summary>
	/// 指定したオブジェクトのGraphicにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cGraphicPoolAutoBind Create(Component cmp, telvarenDefine.cAssetBundleInfo info)
	{
		// Overloads that take info pass no sprite name, so the serialized value is kept.
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset, null);
	}





	/// <summary>
	/// 指定したオブジェクトのImageにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="info"></param>
	/// <returns></returns>
	public static cGraphicPoolAutoBind Create(GameObject cmp, telvarenDefine.cAssetBundleInfo info)
	{
		return (info == null)? null : Create(cmp, info.AssetBundle, info.Asset, null);
	}





	/// <summary>
	/// 指定したオブジェクトのGraphicにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="cmp"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <param name="sprite_name"></param>
	/// <returns></returns>
	public static cGraphicPoolAutoBind Create(Component cmp, string asset_bundle_name, string asset_name, string sprite_name = null)
	{
		return (cmp == null)?
			null : Create(cmp.gameObject, asset_bundle_name, asset_name, sprite_name);
	}





	/// <summary>
	/// 指定したオブジェクトのGraphicにAssetBundle情報を登録するAutoBindを貼り付ける
	/// </summary>
	/// <param name="go"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <param name="sprite_name"></param>
	/// <returns></returns>
	public static cGraphicPoolAutoBind Create(GameObject go, string asset_bundle_name, string asset_name, string sprite_name = null)
	{
		if(go == null)
			return null;

		//元々属性が貼り付けられていた場合は挿し外しする
		cGraphicPoolAutoBind _AgeBind = go.GetComponent<cGraphicPoolAutoBind>();
		if(_AgeBind != null)
		{
			// The old binder's alpha is restored first. Destroy is deferred, so the old binder can
			// still be used below in this frame.
			_AgeBind.Restore();
			Destroy(_AgeBind);
		}

		//設定したいAssetBundleNameが入力されていない場合は、強制的にAlpha情報を守らせる
		if(string.IsNullOrEmpty(asset_bundle_name))
		{
			//AutoBind
			if(_AgeBind)
			{
				// With no bundle name, the old binder hides the graphic again if it has no sprite
				// or texture, and nothing new is added.
				_AgeBind.Transmission();
				_AgeBind = null;
			}
		}

		//AssetBundleName指定ありの場合
		else
		{
			//AutoBind
			_AgeBind = go.AddComponent<cGraphicPoolAutoBind>();
			_AgeBind.AssetBundleName = asset_bundle_name;
			_AgeBind.AssetName = asset_name;

			// A null or empty sprite_name keeps the serialized value.
			if(!string.IsNullOrEmpty(sprite_name))
				_AgeBind.SpriteName = sprite_name;

			//自動での初期化
			_AgeBind.Initialize();
		}

		// Initialize has already run, so the graphic is hidden in the same frame, and the later
		// call from Start returns early.
		return _AgeBind;
	}
	#endregion
}
