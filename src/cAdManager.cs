/*
 * Shows and hides a bottom banner ad through one of two ad SDKs picked by an enum value, and plays
 * a sound when a banner is clicked. Start sets up AppsFlyer conversion tracking from global config
 * keys. Show stores the chosen SDK in m_AdSDKType, and Hide reads it back, so Hide acts on
 * whichever SDK Show last used. AdViewId works as a first-time flag: while it is zero, Show builds
 * the banner, and later calls only make it visible again. Both click handlers go through
 * PlayBannerSe.
 */
using System;
using UnityEngine;
using Library.DesignPattern;
using UnityEngine.Events;


/// <summary>
/// 【AdManager】
/// AD系SDK実行制御クラス
/// </summary>
[AddComponentMenu("Scripts/Manager/AdManager")]
public class cAdManager : cSingleton<cAdManager>
{
    //--------------------------------------------
    // 列挙定義
    //--------------------------------------------
    public enum eAdSDKType
    {
        /// <summary>
        /// Show() casts the integer adType to this enum, so these values are what adType must hold.
        /// </summary>
        None = 0,
        iMobile = 1,
        Nend    = 2,
    }


    //--------------------------------------------
    // プロパティ宣言
    //--------------------------------------------
    public int AdViewId { get; private set; }

    //--------------------------------------------
    //  メンバー変数
    //-------------------------------------------
    NendUnityPlugin.AD.NendAdBanner m_NendAdBanner;
    GameObject m_AdSE;

    // 広告タイプ
    public int adType { get; set; }
    /// <summary>
    /// Starts as iMobile, so a Hide before any Show targets the iMobile SDK.
    /// </summary>
    private eAdSDKType m_AdSDKType = eAdSDKType.iMobile;

    //--------------------------------------------
    // メソッド領域
    //--------------------------------------------
    protected override void Start()
    {
        base.Start();

        // AppsFlyer解析用データ取得
        AppsFlyer.init(cSystem.GlobalDefine.GetValue("APPSFLYER_KEY"));
        AppsFlyer.setIsDebug(false);
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
        AppsFlyer.setCurrencyCode("JPY");
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 広告表示
    /// </summary>
    public void Show()
    {
        // The cast is unchecked, so an adType of 0 or any unlisted number matches no case: nothing
        // is shown, but m_AdSDKType is still overwritten.
        Show((cAdManager.eAdSDKType)adType);
    }

    /// <summary>
    /// 広告表示
    /// </summary>
    public void Show(eAdSDKType type)
    {
        // Stored before the switch so a later Hide targets this SDK. AdViewId is one field shared
        // by both SDKs, so it is checked the same way in each branch.
        m_AdSDKType = type;

        switch (m_AdSDKType)
        {
            case eAdSDKType.iMobile:
                {
                    string placementId = cSystem.GlobalDefine.GetValue("IMOBILE_PID");
                    // Only the iPhone player takes the iOS IDs. Every other platform, the editor
                    // included, takes the Android ones.
                    string mediaId = (Application.platform == RuntimePlatform.IPhonePlayer) ? cSystem.GlobalDefine.GetValue("IMOBILE_MID_IOS") : cSystem.GlobalDefine.GetValue("IMOBILE_MID_ANDROID");
                    string spotId = (Application.platform == RuntimePlatform.IPhonePlayer) ? cSystem.GlobalDefine.GetValue("IMOBILE_SID_IOS") : cSystem.GlobalDefine.GetValue("IMOBILE_SID_ANDROID");

                    // On the first call the spot is registered, started and shown. The view id
                    // returned by show is kept for setVisibility.
                    if (AdViewId == 0)
                    {
                        // 広告を登録
                        IMobileSdkAdsUnityPlugin.registerInline(placementId, mediaId, spotId);
                        // 広告開始
                        IMobileSdkAdsUnityPlugin.start(spotId);
                        // 広告表示
                        AdViewId = IMobileSdkAdsUnityPlugin.show(spotId
                            , IMobileSdkAdsUnityPlugin.AdType.IMOBILE_AD_TYPE_INLINE
                            , IMobileSdkAdsUnityPlugin.AdAlignPosition.IMOBILE_AD_ALIGN_POSITION_CENTER
                            , IMobileSdkAdsUnityPlugin.AdValignPosition.IMOBILE_AD_VALIGN_POSITION_BOTTOM
                            , false);
                        Debug.Log("AdViewID=" + AdViewId);
                    }
                    else
                    {
                        // After the first call the existing view is only made visible again.
                        IMobileSdkAdsUnityPlugin.setVisibility(AdViewId, true);
                    }
                }
                break;
            case eAdSDKType.Nend:
                {
                    // 広告インスタンス作成
                    if (m_NendAdBanner == null)
                    {
                        // The prefab is loaded, instantiated and parented under this object, then
                        // its component is cached so the banner is created once.
                        var nendAd = Instantiate(Resources.Load("Prefab/UI/NendAdBanner")) as GameObject;
                        nendAd.SafeSetParent(this);
                        m_NendAdBanner = nendAd.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
                    }

                    // Unity's Object-to-bool check is false when the reference is null or
                    // destroyed, for example when the prefab lacks the component.
                    if (m_NendAdBanner)
                    {
                        // 広告設定
                        if (AdViewId == 0)
                        {
                            m_NendAdBanner.account.android.apiKey = cSystem.GlobalDefine.GetValue("NEND_APIKEY_ANDROID");
                            // TryParse writes straight into spotID and leaves 0 there if the
                            // config value is not a number.
                            int.TryParse(cSystem.GlobalDefine.GetValue("NEND_SID_ANDROID"), out m_NendAdBanner.account.android.spotID);
                            m_NendAdBanner.gameObject.SetActive(true);
                            // Subscribed only on first setup, so each click raises OnClickNendAd
                            // once.
                            m_NendAdBanner.AdClicked += OnClickNendAd;
                            // Nend returns no view id, so 1 only marks that setup is done.
                            AdViewId = 1;
                        }
                        else
                        {
                            // Resume then Show reverse Hide's Pause then Hide.
                            m_NendAdBanner.Resume();
                            m_NendAdBanner.Show();
                        }
                    }

                }
                break;
        }
    }

    /// <summary>
    /// 広告非表示
    /// </summary>
    public void Hide()
    {
        switch (m_AdSDKType)
        {
            case eAdSDKType.iMobile:
                {
                    IMobileSdkAdsUnityPlugin.setVisibility(AdViewId, false);
                }
                break;
            case eAdSDKType.Nend:
                {
                    // Checked because Hide can run before a Nend banner has been created.
                    if (m_NendAdBanner != null)
                    {
                        m_NendAdBanner.Pause();
                        m_NendAdBanner.Hide();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// バナー広告SE再生タイミングがiMobileと違うので、こっちで鳴らすようにする
    /// </summary>
    private void PlayBannerSe()
    {
        // リソース読み込み
        if (m_AdSE == null)
        {
            // Loaded only on the first click and cached; each click still instantiates a new copy
            // to play.
            m_AdSE = Resources.Load("Sound/Prefab/SE_003") as GameObject;
        }


        if (m_AdSE != null)
        {
            GameObject go = Instantiate(m_AdSE) as GameObject;
            AudioSource adChangeAudioSource = go.GetComponent<AudioSource>();

            cSystem.AudioMgr.Play(adChangeAudioSource, cAudioManager.eSoundType.Master, 0f, null);
        }
    }

    /// <summary>
    /// バナークリック時SE再生
    /// </summary>
    private void imobileSdkAdsSpotDidClick(string value)
    {
        Debug.Log("iMobile広告がクリックされました");

        // 共通の処理
        PlayBannerSe();
    }

    /// <summary>
    /// バナークリック時SE再生
    /// </summary>
    public void OnClickNendAd(object sender, EventArgs args)
    {
        // Reached through the AdClicked subscription made in Show.
        Debug.Log("Nend広告がクリックされました");

        // 共通の処理
        PlayBannerSe();
    }

}
