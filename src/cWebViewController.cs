/*
 * Opens an embedded web view inside a margin rectangle and hides it again. The enum-based Show
 * activates the viewer panel, sets the title from the enum's label, converts the inspector margins
 * from canvas reference units to screen pixels and loads a page. The URL overloads strip a path
 * segment and load the given address, and one of them first derives the margins from a
 * RectTransform. Each Show registers CallFromJS, makes the view visible and injects script that
 * reports page clicks back through it.
 */
using UnityEngine;
using Library.Common;
using Library.Database;

/// <summary>
/// 内蔵WEB表示制御クラス.
/// </summary>
[RequireComponent(typeof(WebViewObject))]
[AddComponentMenu("Scripts/Behaviour/Common/WebViewController")]
public class cWebViewController : cMonoBehaviourEx
{
	[SerializeField]
	private GameObject m_Viewer;
	[SerializeField]
	private cText m_Title;
	[SerializeField]
	private RectTransform m_TargetRect;
	/// <summary>
	/// Left, top, right and bottom insets in that order, passed to SetMargins; the default leaves
	/// 100 units at the top. The enum Show scales them from reference resolution, while the URL
	/// overloads pass them unchanged as pixels.
	/// </summary>
	[SerializeField]
	private Rect m_Margins = new Rect(0f, 100f, 0f, 0f);
	/// <summary>
	/// Set in Start; Show(string) fetches or adds one itself.
	/// </summary>
	private WebViewObject m_WebViewObject;

	/// <summary>
	/// Webビューの表示位置とサイズの設定.
	/// </summary>
	public Rect Margins
	{
		set { m_Margins = value; }
	}

	//---------------------------------------------------------------
	// cMonoBehaviour override
	//---------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void Start()
	{
		base.Start();
		// Until this runs, the enum-based Show returns without doing anything.
		m_WebViewObject = GetComponent<WebViewObject>();
	}

	protected override void Update()
	{
		base.Update();
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	//---------------------------------------------------------------
	// public method
	//---------------------------------------------------------------
	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowNotice()
	{
		Show(cDatabaseManager.eWebViewType.Notice, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowTermsOfUse()
	{
		Show(cDatabaseManager.eWebViewType.TermsOfUse, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowSpecifiedCommercialTransactionLaw()
	{
		Show(cDatabaseManager.eWebViewType.SCTL, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowPrivacyPolicy()
	{
		Show(cDatabaseManager.eWebViewType.PrivacyPolicy, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowDoner()
	{
		Show(cDatabaseManager.eWebViewType.Doner, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowBehaviourModel()
	{
		Show(cDatabaseManager.eWebViewType.BehaviourModel, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowContact()
	{
		Show(cDatabaseManager.eWebViewType.Contact, string.Empty);
	}

	public void ShowPresentBox()
	{
		Show(cDatabaseManager.eWebViewType.PresentBox, "SessionKeyをいれてね！");
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowFundSettlementMethod()
	{
		Show(cDatabaseManager.eWebViewType.FSM, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowUserHelp()
	{
		Show(cDatabaseManager.eWebViewType.UserHelp, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowCopyright()
	{
		Show(cDatabaseManager.eWebViewType.Copyright, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	public void ShowCredit()
	{
		Show(cDatabaseManager.eWebViewType.Credit, string.Empty);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	/// <param name="type"></param>
	public void Show(cDatabaseManager.eWebViewType type, string param="")
	{
		if(m_WebViewObject == null)
		{
			return;
		}

		if(m_Viewer != null)
		{
			m_Viewer.SetActive(true);
		}

		if(m_Title != null)
		{
			m_Title.SetMessage(LabeledEnumAttribute.GetLabel(type));
		}

		// 遷移先URLの選定.
		string URL = "http://www.yahoo.co.jp";

		Rect margin = m_Margins;
		UnityEngine.UI.CanvasScaler scaler = this.GetComponentInParent<UnityEngine.UI.CanvasScaler>();
		if(scaler != null)
		{
			// Per-axis ratio of reference resolution to screen size; dividing by it converts to
			// pixels. Example: a reference of 750 by 1334 on a 1500 by 2668 screen gives 0.5, so a
			// top margin of 100 becomes 200.
			SizeF reference = new SizeF(scaler.referenceResolution.x / Screen.width, scaler.referenceResolution.y / Screen.height);
			margin.x /= reference.w;
			margin.y /= reference.h;
			margin.width /= reference.w;
			margin.height /= reference.h;
		}

		// 戻るを入力する用の関数の登録.
		m_WebViewObject.Init(CallFromJS);

		// URLの設定.
		m_WebViewObject.LoadURL(URL);

		// Webビューの表示位置とサイズの設定.
		m_WebViewObject.SetMargins((int)margin.x, (int)margin.y, (int)margin.width, (int)margin.height);

		// Webビューの表示/非表示の設定.
		m_WebViewObject.SetVisibility(true);

		// jsに[戻る]を押下したか判定するコールバック.
		m_WebViewObject.EvaluateJS(@"
			window.addEventListener('load', function()
			{
				window.addEventListener('click', function()
				{
					Unity.call('clicked');
				}, false);
			}, false);
		");
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	/// <param name="rect">対象サイズ.</param>
	public void Show(string URL, RectTransform rect)
	{
		// Replace removes every occurrence of the segment, wherever it appears in the URL.
		URL = URL.Replace("/v1", string.Empty);
		Canvas canvas = this.GetComponentInParent<Canvas>();
		RectTransform rectTransform = canvas.GetComponent<RectTransform>();
		// Screen pixels per canvas unit, taken from the width and used for both axes.
		float diff = Screen.width / rectTransform.sizeDelta.x;
		// Converts the rect's edges into insets from each canvas edge. Example: canvas 750 by 1334
		// on a 1500-wide screen (diff 2), rect 600 by 800 with pivot 0.5 and anchoredPosition 0:
		// left (-300 + 375) * 2 = 150, top (1334 - (-400 + 667 + 800)) * 2 = 534, right (750 -
		// (-300 + 375 + 600)) * 2 = 150, bottom (-400 + 667) * 2 = 534.
		var margin = new Rect(
			(rect.rect.x + rectTransform.sizeDelta.x * rect.pivot.x + rect.anchoredPosition.x) * diff,
			(rectTransform.sizeDelta.y - (rect.rect.y + rectTransform.sizeDelta.y * rect.pivot.y + rect.anchoredPosition.y + rect.rect.height)) * diff,
			(rectTransform.sizeDelta.x - (rect.rect.x + rectTransform.sizeDelta.x * rect.pivot.x + rect.anchoredPosition.x + rect.rect.width)) * diff,
			(rect.rect.y + rectTransform.sizeDelta.y * rect.pivot.y + rect.anchoredPosition.y) * diff);
		// Stored in m_Margins, so Show(URL) uses them and they also stay for later calls.
		Margins = margin;

		Show(URL);
	}

	/// <summary>
	/// Webビューの表示.
	/// </summary>
	/// <param name="URL">URL.</param>
	public void Show(string URL)
	{
		URL = URL.Replace("/v1", string.Empty);
		// Fetching or adding the component here lets this overload work even before Start.
		m_WebViewObject = GetComponent<WebViewObject>();
		if(m_WebViewObject == null)
		{
			m_WebViewObject = gameObject.AddComponent<WebViewObject>();
		}

		// 戻るを入力する用の関数の登録.
		m_WebViewObject.Init(CallFromJS);

		// URLの設定.
		m_WebViewObject.LoadURL(URL);

		// Webビューの表示位置とサイズの設定.
		m_WebViewObject.SetMargins((int)m_Margins.x, (int)m_Margins.y, (int)m_Margins.width, (int)m_Margins.height);

		// Webビューの表示/非表示の設定.
		m_WebViewObject.SetVisibility(true);

		// jsに[戻る]を押下したか判定するコールバック.
		m_WebViewObject.EvaluateJS(@"
			window.addEventListener('load', function()
			{
				window.addEventListener('click', function()
				{
					Unity.call('clicked');
				}, false);
			}, false);
		");
	}

	/// <summary>
	/// Webビューを閉じる、非表示.
	/// </summary>
	public void Close()
	{
		// Only hides the view and the panel; the WebViewObject stays for the next Show.
		if(m_WebViewObject != null)
		{
			m_WebViewObject.SetVisibility(false);
		}

		if(m_Viewer != null)
		{
			m_Viewer.SetActive(false);
		}
	}

	/// <summary>
	/// WEBビューURLの取得.
	/// </summary>
	/// <param name="page"></param>
	/// <returns></returns>
	public string GetWebViewURL(string page)
	{
		// Joins the server's web-view base address, a slash and the GlobalDefine value stored
		// under page.
		return cSystem.ServerMgr.GetConnectURL(cServerConnectManager.eConnectType.WebView) + "/" + cSystem.GlobalDefine.GetValue(page);
	}

	//---------------------------------------------------------------
	// private method
	//---------------------------------------------------------------
	private void CallFromJS(string message)
	{
		// Receives messages from page script, such as the one sent by the injected click listener,
		// and only logs them.
		Debug.Log("[WEBVIEW] Call => " + message);
	}
}
