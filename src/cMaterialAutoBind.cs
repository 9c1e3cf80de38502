/*
 * Loads a Texture from an asset bundle and assigns it as the main texture of the MeshRenderer on
 * the same object. Initialize only marks the component as set up. The base class calls LoadObject,
 * which sends one request to the asset bundle manager and then waits until Notify, receiving the
 * manager's GetAssetBundle message, stores the texture and sets IsLoadFinished. Create attaches a
 * fresh binder at runtime, replacing any existing one, and returns null for an empty bundle name.
 */
using System;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MeshRendererコンポーネントに設定するバインダー
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/Binder/MaterialAutoBind")]
public class cMaterialAutoBind : cAutoBind
{
    // ==============================
    // private変数
    // ==============================
    /// <summary>
    /// ロード中であることを考慮しなくていいか
    /// </summary>
    [SerializeField]
    private bool m_InterruptLoad;

    /// <summary>
    /// テクスチャを設定するメッシュレンダラー
    /// </summary>
    private MeshRenderer m_Data;



    // ==============================
    // プロパティ
    // ==============================

    public string AssetName
    {
        get { return m_AssetName; }
        set { m_AssetName = value; }
    }

    /// <summary>
    /// Chooses interrupt mode Always when true and Never when false; Create sets it to true.
    /// </summary>
    public bool InterruptLoad { set { m_InterruptLoad = value; } }

    public bool IsLoad
    {
        get;
        set;
    }

    private MeshRenderer Data
    {
        get
        {
            // Caches the MeshRenderer on the first successful lookup; the class does not require
            // one, so the value may be null, and Notify checks it.
            if (m_Data != null)
            {
                return m_Data;
            }
            m_Data = GetComponent<MeshRenderer>();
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
        // Unity calls OnEnable before Start, so first activation runs setup here; IsLoad then
        // makes Initialize in Start return early.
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
        if (IsLoad)
        {
            return;
        }
        IsLoad = true;
    }

    /// <summary>
    /// 数値をもとに戻す
    /// </summary>
    public void Restore()
    {
    }

    /// <summary>
    /// マテリアルにデータ設定を行う
    /// </summary>
    /// <returns></returns>
    protected override bool LoadObject()
    {
        if (base.LoadObject())
        {
            return true;
        }
        if (IsWaitLoad)
        {
            return false;
        }

        // The request is sent at most once; m_RequestObject is set even when no config exists,
        // which leaves a single warning and no retry.
        if (!m_RequestObject)
        {
            var config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(m_AssetBundleName);
            if (config != null)
            {
                config.Interrupt = m_InterruptLoad ? cAssetBundleManager.eInterruptMode.Always : cAssetBundleManager.eInterruptMode.Never;
                cSystem.AssetBundleMgr.RequestLoad<Texture>( this, m_AssetBundleName, m_AssetName, config);
            }
            else
            {
                Debug.LogWarning("[WARNING] cMaterialAutoBind => " + m_AssetBundleName + "の" + m_AssetName + "が読み込めません。(" + Library.Common.telvarenUtility.GetHierarchyName(this) + ")");
            }
            m_RequestObject = true;
        }
        // Completion is reported only after Notify has set IsLoadFinished.
        if (IsLoadFinished)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 実行時にコンポーネントを登録する
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static cMaterialAutoBind Create(Component cmp, telvarenDefine.cAssetBundleInfo info)
    {
        if(info == null)
        {
            return null;
        }
        return Create(cmp, info.AssetBundle, info.Asset);
    }
    public static cMaterialAutoBind Create(GameObject cmp, telvarenDefine.cAssetBundleInfo info)
    {
        if(info == null)
        {
            return null;
        }
        return Create(cmp, info.AssetBundle, info.Asset);
    }
    public static cMaterialAutoBind Create(Component cmp, string asset_bundle_name, string asset_name)
    {
        if(cmp == null)
        {
            return null;
        }
        return Create(cmp.gameObject, asset_bundle_name, asset_name);
    }
    public static cMaterialAutoBind Create(GameObject go, string asset_bundle_name, string asset_name)
    {
        if(go == null)
        {
            return null;
        }

        // 登録されているなら削除する
        var abind = go.GetComponent<cMaterialAutoBind>();
        // The old binder is destroyed immediately so the new one replaces it on the same object.
        if (abind != null)
        {
            abind.Restore();
            UnityEngine.Object.DestroyImmediate(abind);
        }

        // 空文字を入れられたら登録しない
        if (string.IsNullOrEmpty(asset_bundle_name))
        {
            // Unlike the graphic binder, an empty bundle name leaves the renderer's texture
            // unchanged and just returns null.
            abind = null;
        }
        else
        {
            // 登録する
            abind = go.AddComponent<cMaterialAutoBind>();
            abind.AssetBundleName = asset_bundle_name;
            abind.AssetName = asset_name;

            abind.InterruptLoad = true;
            abind.AutoSync = false;
        }
        return abind;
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
        // A destroyed component compares equal to null through Unity's equality, so late
        // notifications are ignored.
        if (this == null)
        {
            return false;
        }

        if( subject && subject.SubjectData != null && subject is cAssetBundleManager )
        {
            for( int i = 0; i < subject.SubjectData.Count(); ++i )
            {
                switch( subject.SubjectData[i].Command )
                {
                case telvarenDefine.eSendType.GetAssetBundle:
                    if (Data)
                    {
                        var mesh_render = Data;
                        // Reading Renderer.material gives this renderer its own material instance,
                        // so the texture change does not reach other renderers sharing the
                        // original material; a first argument that is not a Texture is ignored
                        // without a warning.
                        if (mesh_render && (subject.SubjectData[i].Argument != null) && (subject.SubjectData[i].Argument.Length > 0) && (subject.SubjectData[i].Argument[0] is Texture))
                        {
                            Data.material.mainTexture = subject.SubjectData[i].Argument[0] as Texture;
                        }
                    }

                    // 処理終了
                    IsLoadFinished = true;

                    // The load is marked finished and the callbacks fire even when no texture was
                    // applied.
                    if (m_OnLoadFinished != null)
                    {
                        m_OnLoadFinished.Invoke();
                    }

                    if (m_OnLoadFinishedEditor != null)
                    {
                        m_OnLoadFinishedEditor.Invoke();
                    }
                    break;

                // Errors and timeouts do nothing here and leave IsLoadFinished false.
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
