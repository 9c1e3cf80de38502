/*
 * Binds a uGUI Image or RawImage to an asset-bundle asset. At start it shows a placeholder, asks
 * the asset bundle manager for the asset, and writes the result into the graphic when the manager
 * notifies it. Initialize, run from Start or OnEnable, sets the placeholder and records whether
 * the Image was tiled. The base class drives LoadObject, which sends one request and then reports
 * completion by checking IsLoadFinished. Notify receives the loaded sprite or texture, picks a
 * named sprite when SpriteName is set, restores tiling and fires the load-finished callbacks. The
 * static Create overloads attach a fresh binder at runtime, replacing any existing one.
 */
using System;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIコンポーネントに設定するバインダー
/// </summary>
[AddComponentMenu( "Scripts/Behaviour/Common/Binder/GraphicAutoBind" )]
[RequireComponent( typeof( Graphic ) )]
public class cGraphicAutoBind : cAutoBind
{
    /// <summary>
    /// どのUIコンポーネントのタイプか
    /// </summary>
    private enum eLoadType
    {
        /// <summary>
        /// Error is the zero value, returned by GetLoadObjectType when the component has neither an
        /// Image nor a RawImage; LoadObject then logs and gives up.
        /// </summary>
        Error = 0,      // 未設定
        Sprite,         // UI.Image
        Texture,        // UI.RawImage
    }


    // ==============================
    // private変数
    // ==============================
    /// <summary>
    /// 表示するスプライト名
    /// </summary>
    [SerializeField]
    private string m_SpriteName = string.Empty;

    /// <summary>
    /// ネイティブサイズに自動設定するか
    /// </summary>
    [SerializeField]
    private bool m_SyncNativeSize;

    /// <summary>
    /// ロード後にアルファ値をOFFにするか
    /// </summary>
    [SerializeField]
    private bool m_ForceAwakeAlphaOFF;

    /// <summary>
    /// ロード中であることを考慮しなくていいか
    /// </summary>
    [SerializeField]
    private bool m_InterruptLoad;

    /// <summary>
    /// 透明時に表示するテクスチャ
    /// </summary>
    [SerializeField]
    private Sprite m_Transparency;

    /// <summary>
    /// 複数スプライトを読み込むときにスプライト名を考慮するか
    /// </summary>
    private bool m_LoadMultiSprite;

    /// <summary>
    /// 表示する値
    /// </summary>
    private Graphic m_Data;

    /// <summary>
    /// タイルとして貼り付ける
    /// </summary>
    private bool isTiled;



    // ==============================
    // プロパティ
    // ==============================
    public string AssetName
    {
        get { return m_AssetName; }
        set { m_AssetName = value; }
    }

    public string SpriteName
    {
        get { return m_SpriteName; }
        set
        {
            m_SpriteName = value;
            // Any non-empty name switches Notify into name-filtered sprite selection; null or
            // empty makes it take the first returned object instead.
            m_LoadMultiSprite = !string.IsNullOrEmpty( value );
        }
    }

    public bool ForceAwakeAlphaOff
    {
        private get { return m_ForceAwakeAlphaOFF; }
        set { m_ForceAwakeAlphaOFF = value; }
    }

    /// <summary>
    /// When true, LoadObject requests with interrupt mode Always, otherwise Never; Create always
    /// sets it to true.
    /// </summary>
    public bool InterruptLoad { set { m_InterruptLoad = value; } }

    /// <summary>
    /// Set once by Initialize and used as the guard that keeps Initialize and OnEnable from running
    /// setup twice; SetTransparency also reads it to know a load is under way.
    /// </summary>
    public bool IsLoad
    {
        get; set;
    }

    public float FinishedAlpha
    {
        private get;
        set;
    }

    public Sprite Transparency
    {
        get { return m_Transparency; }
        set { m_Transparency = value; }
    }

    private Graphic Data
    {
        get
        {
            // Caches the Graphic from the first successful lookup; a null result is not cached, so
            // the lookup is repeated on each access until a Graphic is found.
            if (m_Data != null)
            {
                return m_Data;
            }
            m_Data = GetComponent<Graphic>();
            return m_Data;
        }
    }



    // ==============================
    // MonoBehavior関数
    // ==============================
    protected override void Start()
    {
        base.Start();

        Initialize();
    }

    protected void OnEnable()
    {
        // Unity calls OnEnable before Start, so on first activation this path performs setup; the
        // later Start still calls base.Start, but Initialize then returns early because IsLoad is
        // already true.
        if (!IsLoad)
        {
            base.Start();

            Initialize();
        }
    }


    // ==============================
    // public関数
    // ==============================
    /// <summary>
    /// 初期化。
    /// Assetの読み込みを始める前に必ず変数をセットしておくこと。
    /// Start関数とOnEnable関数から呼ばれる。
    /// </summary>
    public void Initialize()
    {
        // IsLoad makes this run once per component; set variables such as Transparency before it
        // runs, since later changes reach the graphic only through SetTransparency.
        if (IsLoad)
        {
            return;
        }
        IsLoad = true;

        if (Data is Image)
        {
            // A tiled Image is switched to Simple while it shows the placeholder, and isTiled
            // tells Notify to switch it back to Tiled once the real sprite is assigned.
            if ((Data as Image).type == Image.Type.Tiled)
            {
                isTiled = true;
                (Data as Image).type = Image.Type.Simple;
            }

            // A per-instance Transparency sprite takes the place of the shared placeholder from
            // cSystem.TransparencyImage.
            if (Transparency == null)
            {
                (Data as Image).sprite = cSystem.TransparencyImage.Sprite;
            }
            else
            {
                (Data as Image).sprite = Transparency;
            }
        }
        else if (Data is RawImage)
        {
            (Data as RawImage).texture = cSystem.TransparencyImage.Texture;
        }
        else
        {
            Debug.LogWarning("[WARNING] cGraphicAutoBind => 不明なGraphic情報です (" + Data + ")");
        }
        // Recomputed here because m_SpriteName can be set in the inspector without going through
        // the SpriteName setter.
        m_LoadMultiSprite = !string.IsNullOrEmpty(m_SpriteName);
    }

    /// <summary>
    /// 数値をもとに戻す
    /// </summary>
    public void Restore()
    {
    }

    /// <summary>
    /// uGUIコンポーネントにデータ設定を行う
    /// </summary>
    /// <returns></returns>
    protected override bool LoadObject()
    {
        // Returns true when loading is complete: a true result from the base ends the work at
        // once, and while IsWaitLoad holds, the request is put off to a later call.
        if (base.LoadObject())
        {
            return true;
        }
        if (IsWaitLoad)
        {
            return false;
        }

        var type = GetLoadObjectType();
        // m_RequestObject makes the request go out at most once; it is set even when no config is
        // found, so a missing config logs one warning and the binder then only waits on
        // IsLoadFinished.
        if (!m_RequestObject)
        {
            var config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(m_AssetBundleName);
            if (config != null)
            {
                config.Interrupt = m_InterruptLoad ? cAssetBundleManager.eInterruptMode.Always : cAssetBundleManager.eInterruptMode.Never;

                switch( type )
                {
                    // Only the Sprite request passes SpriteName along; the Texture request has no
                    // sprite argument.
                    case eLoadType.Sprite:
                        cSystem.AssetBundleMgr.RequestLoad<Sprite>( this, m_AssetBundleName, m_AssetName, SpriteName, config );
                        break;

                    case eLoadType.Texture:
                        cSystem.AssetBundleMgr.RequestLoad<Texture>( this, m_AssetBundleName, m_AssetName, config );
                        break;

                    default:
                        Debug.LogError( "[ERROR] cGraphicAutoBind => 読み込めるタイプが存在しません。 (" + m_AssetBundleName + " / " + m_AssetName + ")" );
                        // Returning true reports the binder as finished, so no request is sent and
                        // the graphic keeps its placeholder.
                        return true;
                }
            }
            else
            {
                Debug.LogWarning("[WARNING] cGraphicAutoBind => " + m_AssetBundleName + "の" + m_AssetName + "が読み込めません。(" + telvarenUtility.GetHierarchyName(this) + ")");
            }
            m_RequestObject = true;
        }
        // IsLoadFinished is set by Notify when the manager delivers the asset, so until then each
        // call returns false.
        if (IsLoadFinished)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 透明時に表示する画像を設定する
    /// </summary>
    public void SetTransparency(Sprite sprite)
    {
        Transparency = sprite;

        // Applied only while a load is pending; after Notify has set the real sprite, a new
        // Transparency is stored but not shown, and before Initialize it is picked up there
        // instead.
        if (IsLoad && !IsLoadFinished)
        {
            if (Data is Image && Transparency != null)
            {
                (Data as Image).sprite = Transparency;
            }
        }
    }

    /// <summary>
    /// 実行時にコンポーネントを登録する
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static cGraphicAutoBind Create(Component cmp, telvarenDefine.cAssetBundleInfo info)
    {
        // Each info-based overload returns null on a null info and forwards to the string-based
        // Create; the sub-asset forms also pass the sprite name.
        if(info == null)
        {
            return null;
        }
        return Create(cmp, info.AssetBundle, info.Asset);
    }
    public static cGraphicAutoBind Create(GameObject cmp, telvarenDefine.cAssetBundleInfo info)
    {
        if(info == null)
        {
            return null;
        }
        return Create(cmp, info.AssetBundle, info.Asset);
    }
    public static cGraphicAutoBind Create(Component cmp, telvarenDefine.cSubAssetBundleInfo info)
    {
        if(info == null)
        {
            return null;
        }
        return Create(cmp, info.AssetBundle, info.Asset, info.SubAsset);
    }
    public static cGraphicAutoBind Create(GameObject cmp, telvarenDefine.cSubAssetBundleInfo info)
    {
        if(info == null)
        {
            return null;
        }
        return Create(cmp, info.AssetBundle, info.Asset, info.SubAsset);
    }

    public static cGraphicAutoBind Create(Component cmp, string asset_bundle_name, string asset_name, string sprite_name = null)
    {
        if(cmp == null)
        {
            return null;
        }
        return Create(cmp.gameObject, asset_bundle_name, asset_name, sprite_name);
    }
    public static cGraphicAutoBind Create(GameObject go, string asset_bundle_name, string asset_name, string sprite_name = null)
    {
        if(go == null)
        {
            return null;
        }

        // 登録されているなら削除する
        var abind = go.GetComponent<cGraphicAutoBind>();
        // An existing binder is destroyed immediately rather than at the end of the frame, so it
        // is gone before the new one is added.
        if (abind != null)
        {
            abind.Restore();
            UnityEngine.Object.DestroyImmediate(abind);
        }

        // 空文字を入れられたら空要素を表示する
        if (string.IsNullOrEmpty(asset_bundle_name))
        {
            // With no bundle name the graphic is cleared to the shared placeholder and null is
            // returned, so the caller gets no binder to wait on.
            var graphcmp = go.GetComponent<Graphic>();

            if (graphcmp is Image)
            {
                (graphcmp as Image).sprite = cSystem.TransparencyImage.Sprite;
            }
            else if (graphcmp is RawImage)
            {
                (graphcmp as RawImage).texture = cSystem.TransparencyImage.Texture;
            }
            else
            {
                Debug.LogWarning("[WARNING] cGraphicAutoBind => 不明なGraphic情報です (" + graphcmp + ")");
            }
            abind = null;
        }
        else
        {
            // 登録する
            abind = go.AddComponent<cGraphicAutoBind>();
            abind.AssetBundleName = asset_bundle_name;
            abind.AssetName = asset_name;

            // The sprite name is applied only when non-empty, which leaves name filtering off
            // otherwise.
            if (!string.IsNullOrEmpty(sprite_name))
            {
                abind.SpriteName = sprite_name;
            }
            abind.InterruptLoad = true;
            abind.AutoSync = false;
        }
        // Callers must set any further properties, such as Transparency, before the binder's Start
        // runs Initialize.
        return abind;
    }



    // ==============================
    // private関数
    // ==============================
    /// <summary>
    /// 読み込むタイプを判別する
    /// </summary>
    /// <returns>読み込むタイプ</returns>
    private eLoadType GetLoadObjectType()
    {
        // Decides the request type from the component lookups in m_pInfo: Image wins over
        // RawImage, and neither gives Error.
        var image = m_pInfo.GetScript<Image>();
        if (image != null)
        {
            return eLoadType.Sprite;
        }
        var raw_image = m_pInfo.GetScript<RawImage>();
        if (raw_image != null)
        {
            return eLoadType.Texture;
        }
        return eLoadType.Error;
    }


    // ==============================
    // override関数
    // ==============================
    /// <summary>
    /// 通知を受け取ったときの動作
    /// </summary>
    /// <param name="subject">送り主</param>
    /// <returns></returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // notification arriving after destruction returns false without touching the graphic.
        if (this == null)
        {
            return false;
        }

        // Only batches from cAssetBundleManager are handled; any other subject goes straight to
        // base.Notify.
        if( subject && subject.SubjectData != null && subject is cAssetBundleManager )
        {
            for( int i = 0; i < subject.SubjectData.Count(); ++i )
            {
                switch( subject.SubjectData[i].Command )
                {
                case telvarenDefine.eSendType.GetAssetBundle:
                    // If the Graphic is missing the asset is dropped, but the load is still marked
                    // finished below.
                    if (Data)
                    {
                        var type = GetLoadObjectType();
                        switch (type)
                        {
                            case eLoadType.Sprite:
                                {
                                    var image = Data as Image;
                                    if (image && (subject.SubjectData[i].Argument != null) && (subject.SubjectData[i].Argument.Length > 0))
                                    {
                                        // With a sprite name, the arguments are scanned for the
                                        // first Sprite whose name equals m_SpriteName, skipping
                                        // nulls and non-sprites. Example: arguments [Texture,
                                        // Sprite "a", Sprite "b"] with name "b" pick the third
                                        // element; with name "c" nothing matches and the
                                        // placeholder stays.
                                        if (m_LoadMultiSprite)
                                        {
                                            Sprite select_sprite = null;
                                            foreach (var data in subject.SubjectData[i].Argument)
                                            {
                                                if (data == null)
                                                {
                                                    continue;
                                                }

                                                select_sprite = data as Sprite;
                                                if (select_sprite == null)
                                                {
                                                    continue;
                                                }

                                                if (select_sprite.name != m_SpriteName)
                                                {
                                                    select_sprite = null;
                                                    continue;
                                                }
                                                break;
                                            }

                                            if (select_sprite == null)
                                            {
                                                Debug.LogWarning("[WARNING] " + m_AssetBundleName + "の" + m_AssetName + "に" + m_SpriteName + "が含まれていませんでした。");
                                            }
                                            else
                                            {
                                                image.sprite = select_sprite;

                                                if (isTiled)
                                                {
                                                    image.type = Image.Type.Tiled;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a name only the first argument is used, and
                                            // it must be a Sprite.
                                            if (subject.SubjectData[i].Argument[0] is Sprite)
                                            {
                                                image.sprite = subject.SubjectData[i].Argument[0] as Sprite;

                                                if (isTiled)
                                                {
                                                    image.type = Image.Type.Tiled;
                                                }
                                            }
                                            else
                                            {
                                                Debug.LogWarning("[WARNING] ImageにSpriteを設定できませんでした。(" + AssetBundleName + " : " + AssetName + " : " + SpriteName + ")");
                                            }
                                        }
                                    }
                                    break;
                                }

                            case eLoadType.Texture:
                                {
                                    var raw_image = Data as RawImage;
                                    if (raw_image && (subject.SubjectData[i].Argument != null) && (subject.SubjectData[i].Argument.Length > 0) && (subject.SubjectData[i].Argument[0] is Texture))
                                    {
                                        raw_image.texture = subject.SubjectData[i].Argument[0] as Texture;
                                    }
                                    else
                                    {
                                        Debug.LogWarning("[WARNING] RawImageにTextureを設定できませんでした。(" + AssetBundleName + " : " + AssetName + ")");
                                    }
                                    break;
                                }
                        }

                        //グラフィックの作成
                        //マテリアル
                        var tmp_mat = Data.material;
                        // The material's shader is swapped for the shader Shader.Find returns
                        // under the same name; a material without a shader is left alone.
                        if (Data.material && Data.material.shader)
                        {
                            Data.material.shader = Shader.Find(Data.material.shader.name);
                        }
                    }

                    // 処理終了
                    IsLoadFinished = true;

                    // IsLoadFinished is set whatever happened above, even after a warning, so
                    // LoadObject stops waiting and both callbacks fire.
                    if (m_OnLoadFinished != null)
                    {
                        m_OnLoadFinished.Invoke();
                    }

                    if (m_OnLoadFinishedEditor != null)
                    {
                        m_OnLoadFinishedEditor.Invoke();
                    }
                    break;

                // Connection errors and timeouts are ignored here; this class does not mark the
                // load finished for them.
                case telvarenDefine.eSendType.ConnectError:
                    break;

                case telvarenDefine.eSendType.ConnectTimeOut:
                    break;
                }
            }
        }

        // 基本処理
        return base.Notify(subject);
    }
}
