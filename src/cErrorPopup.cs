/*
 * Shows an error or update notice with up to three buttons and runs the action chosen for
 * whichever button is pressed. Each OnError method fills in the title and body text, labels the
 * buttons it uses and stores their callbacks and errorType. It then activates mainObj and those
 * buttons. The OnErrorButton methods run the stored callback if one is set. Every callback hides
 * mainObj and all three buttons, which closes the popup.
 */
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

//######################################################################
public class cErrorPopup : MonoBehaviour 
{
	/// <summary>
	/// Each OnError method stores its own code in errorType, and Awake resets it to ERROR_NONE.
	/// </summary>
	private const   int	  ERROR_NONE      = 0;
	private const   int	  ERROR_CONNECT   = 1;
	private const   int	  ERROR_DOWNLOAD  = 2;
	private const   int	  ERROR_UPDATE    = 3;
	
	delegate void CallBackButton();
	
	[SerializeField]	private PlayMakerFSM		playmakerFsm;
	
	[SerializeField]	private GameObject			mainObj;
	
	[SerializeField]	private GameObject			errorWindow;
	[SerializeField]	private Text				errorTitleText;
	[SerializeField]	private Text				errorMainText;
	
	[SerializeField]	private GameObject			buttonLeft;
	[SerializeField]	private Text				buttonLeftText;
	[SerializeField]	private GameObject			buttonCenter;
	[SerializeField]	private Text				buttonCenterText;
	[SerializeField]	private GameObject			buttonRight;
	[SerializeField]	private Text				buttonRightText;
	
	private int						errorType;
	private string					errorCodeText;
	private bool					dispFlg;
	/// <summary>
	/// The OnError methods set these, and nothing clears them when the popup closes, so an older
	/// callback stays until it is overwritten.
	/// </summary>
	private CallBackButton			callbackLeft;
	private CallBackButton			callbackCenter;
	private CallBackButton			callbackRight;

	//----------------------------------------------------------------------
	void Awake()
	{	
		errorType		= ERROR_NONE;
		errorCodeText	= string.Empty;
		
		// Awake dereferences these Text fields, so they must be assigned in the inspector.
		errorTitleText.text	= string.Empty;
		errorMainText.text	= string.Empty;
		
		dispFlg				= false;
		
		callbackLeft   = null;
		callbackCenter = null;
		callbackRight  = null;	
	}
	
	//----------------------------------------------------------------------
	void Update()
	{
	}
	
	//######################################################################
	//----------------------------------------------------------------------
	public void OnErrorButtonLeft()
	{
		// Pressing a button whose callback was never set does nothing.
		if( callbackLeft != null )
		{
			callbackLeft();
		}
	}
	//----------------------------------------------------------------------
	public void OnErrorButtonCenter()
	{
		if( callbackCenter != null )
		{
			callbackCenter();
		}
	}
	//----------------------------------------------------------------------
	public void OnErrorButtonRight()
	{
		if( callbackRight != null )
		{
			callbackRight();
		}
	}

	//######################################################################
	//----------------------------------------------------------------------
	public void OnErrorConnect( string error_code )
	{
		errorTitleText.text  = "通信エラー";
		// The error code is appended after a blank line, so it stands apart from the message.
		errorMainText.text   = "サーバーとの通信に失敗しました。" 
								+ "\n" + "通信環境の良いところでリトライしてください。" 
								+ "\n" + "\n" + "エラーコード："+error_code;
		
		buttonLeftText.text  = "タイトルへ戻る";
		buttonRightText.text = "リトライ";
		
		// Here both the left and right actions only hide the popup.
		callbackLeft   = OnGotoTitle;
		callbackRight  = OnRetry;
		
		errorType = ERROR_CONNECT;
		
		mainObj.SetActive( true );
		
		// Only the left and right buttons are activated, and the center button keeps its current
		// state, so an earlier close must already have hidden it.
		buttonLeft.SetActive(true);
		buttonRight.SetActive(true);
	}
	
	//----------------------------------------------------------------------
	public void OnGotoTitle()
	{
		// All three buttons are hidden, not only the ones this error used, so the next OnError
		// method only has to show its own buttons.
		mainObj.SetActive( false );
		
		buttonLeft.SetActive(false);
		buttonCenter.SetActive(false);
		buttonRight.SetActive(false);
	}
	
	//----------------------------------------------------------------------
	public void OnRetry()
	{
		{
			mainObj.SetActive( false );
			
			buttonLeft.SetActive(false);
			buttonCenter.SetActive(false);
			buttonRight.SetActive(false);
		}
	}
	
	//----------------------------------------------------------------------
	public void OnGameClose()
	{
		mainObj.SetActive( false );
		
		buttonLeft.SetActive(false);
		buttonCenter.SetActive(false);
		buttonRight.SetActive(false);
	}
	
	//----------------------------------------------------------------------
	public void OnGameUpdate()
	{
		mainObj.SetActive( false );
		
		buttonLeft.SetActive(false);
		buttonCenter.SetActive(false);
		buttonRight.SetActive(false);
	}
	
	//######################################################################
	//----------------------------------------------------------------------
	public void OnErrorDownload( string error_code )
	{
		errorTitleText.text  = "リソースダウンロードエラー";
		errorMainText.text   = "リソースのダウンロードに失敗しました。" 
								+ "\n" + "\n" + "エラーコード："+error_code;
		
		// Download errors use a single center button. Left and right are left as they are, so they
		// are hidden only if the previous popup was closed first.
		buttonCenterText.text = "タイトルへ戻る";
		
		callbackCenter = OnGotoTitle;
		
		errorType = ERROR_DOWNLOAD;
		
		mainObj.SetActive( true );
		
		buttonCenter.SetActive(true);
	}
	
	//######################################################################
	//----------------------------------------------------------------------
	public void OnErrorUpdate()
	{
		errorTitleText.text  = "アップデート情報";
		// The last three lines sit inside a rich-text color tag, which Text renders in that color
		// when rich text is enabled on it.
		errorMainText.text   = "ストアで最新版がリリースされています。" 
								+ "\n" + "アプリのアップデートを行ってください。" 
								+ "\n" + "\n" + "<color=#ff0000>3G/LTE環境では、"
								+ "\n" + "通信料金が発生する可能性があります。"
								+ "\n" + "アップデートはWiFi環境で行ってください。</color>";
		
		buttonLeftText.text   = "閉じる";
		buttonRightText.text  = "アップデート";
		
		// Both of these actions only hide the popup.
		callbackLeft   = OnGameClose;
		callbackRight  = OnGameUpdate;
		
		errorType = ERROR_UPDATE;
		
		mainObj.SetActive( true );
		
		buttonLeft.SetActive(true);
		buttonRight.SetActive(true);
	}
}
