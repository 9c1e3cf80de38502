//
// PurchaseManager.cs
//

//==============================================================================
//	Inlcudes
//==============================================================================
using System.Linq;

using Library.Common;
using Library.DesignPattern;

using UnityEngine;
using UnityEngine.UI;

//==============================================================================
//	PreDeclear
//==============================================================================
#if UNITY_ANDROID
using System.Collections.Generic;
using Prime31;
#endif	// UNITY_ANDROID




//==============================================================================
//	Class
//==============================================================================




[UnityEngine.AddComponentMenu("Scripts/Manager/PurchaseManager")]
public sealed class cPurchaseManager :
cSingleton< cPurchaseManager >
{
	#region プロパティ
	//------------------------------------------------------------
	// プロパティ
	//------------------------------------------------------------
	private cPurchaseItem m_Data;
	private cPurchaseItem Data
	{
		get	{
			if( m_Data != null ){ return m_Data; }
			GameObject game_object = new GameObject( "PurchaseItem" );
			game_object.SafeSetParent( this );
#if UNITY_ANDROID
			m_Data = game_object.AddComponent< cPurchase_Android >();
#endif	// UNITY_ANDROID
			return m_Data;
		}
	}
	public bool IsPurchase
	{
		get	{
			if( Data == null ){ return true; }
			if( Data.IsPurchasing ){ return true; }
			return false;
		}
	}
	//------------------------------------------------------------
	#endregion
	
	
	#region メソッド
	//------------------------------------------------------------
	// メソッド
	//------------------------------------------------------------
	public void RequestProductData( cMonoBehaviourEx obs, string[] id )
	{
		if( obs == null ){ return; }
		ClearObserver();
		AttachObserver( obs );
		Data.RequestProductData( this, id );
	}
	public void Purchase( cMonoBehaviourEx obs, string id, string developerPayload )
	{
		if( obs == null ){ return; }
		if( Data == null || Data.IsPurchasing ){
			m_pSubjectData.Clear();
			m_pSubjectData.Add( telvarenDefine.eSendType.PurchaseFailed, new object[]{ "現在購入処理中です", -1 } );
			obs.Notify( this );
			return;
		}
		ClearObserver();
		AttachObserver( obs );
		Data.Purchase( this, id, developerPayload );
	}
	public void ConsumePurchase( cMonoBehaviourEx obs, string product_id )
	{
		if( obs == null ){ return; }
		ClearObserver();
		AttachObserver( obs );
		Data.ConsumePurchase( this, product_id );
	}
	public void Restore( cMonoBehaviourEx obs, params string[] id )
	{
		if( obs == null ){ return; }
		if( Data == null || Data.IsPurchasing ){
			m_pSubjectData.Clear();
			m_pSubjectData.Add( telvarenDefine.eSendType.RestoreFailed, new object[]{ "現在購入処理中です" } );
			obs.Notify( this );
			return;
		}
		ClearObserver();
		AttachObserver( obs );
		Data.Restore( this, id );
	}
	private void OnEnable()
	{
		if( Data == null ){ return; }
		Data.OnEnable();
	}
	private void OnDisable()
	{
		if( Data == null ){ return; }
		Data.OnDisable();
	}
	private void OnApplicationQuit()
	{
		if( Data == null ){ return; }
		Data.OnApplicationQuit();
	}
	public override bool Notify( cMonoBehaviourEx subject )
	{
		if( subject && subject.SubjectData != null && subject is cPurchaseItem ){
			for( int i = 0; i < subject.SubjectData.Count(); ++i ){
				m_pSubjectData.Clear();
				m_pSubjectData.Add( subject.SubjectData[i].Command, subject.SubjectData[i].Argument );
				SendSubject();
			}
		}
		if( !telvarenUtility.CheckNotifyConnectError( subject ) ){ return false; }
		return base.Notify( subject );
	}
	//------------------------------------------------------------
	#endregion
	
	
	
	//==============================================================================
	// 非パブリック定義
	//==============================================================================
	private abstract class cPurchaseItem : cMonoBehaviourEx
	{
		// プロパティ
		protected bool IsInit{ get; private set; }
		protected bool IsCallbackInit{ get; set; }
		public bool IsPurchasing{ get; protected set; }
		protected string[] ProductID{ get; private set; }
		protected string DeveloperPayload{ get; private set; }
		public abstract void OnDisable();
		
		// メソッド
		public virtual void RequestProductData( cMonoBehaviourEx obs, string[] id )
		{
			ClearObserver();
			AttachObserver( obs );
		}
		public virtual void Purchase( cMonoBehaviourEx obs, string id, string developerPayload )
		{
			ClearObserver();
			AttachObserver( obs );
			IsPurchasing = true;
			ProductID = new string[]{ id };
			DeveloperPayload = developerPayload;
		}
		public virtual void ConsumePurchase( cMonoBehaviourEx obs, string product_id )
		{
			ClearObserver();
			AttachObserver( obs );
		}
		public virtual void Restore( cMonoBehaviourEx obs, string[] id = null )
		{
			ClearObserver();
			AttachObserver( obs );
			IsPurchasing = true;
			ProductID = id;
			DeveloperPayload = string.Empty;
		}
		public virtual void OnEnable()
		{
			IsInit = true;
		}
		public virtual void OnApplicationQuit()
		{
			IsInit = false;
		}
		
		// サブメソッド
		protected bool SendSubjectMessage( telvarenDefine.eSendType type, params object[] obj )
		{
			m_pSubjectData.Clear();
			m_pSubjectData.Add( type, obj );
			return SendSubject();
		}
	}
	private sealed class cPurchase_Android : cPurchaseItem
	{
#if UNITY_ANDROID
		// メソッド
		public override void RequestProductData( cMonoBehaviourEx obs, string[] id )
		{
			base.RequestProductData( obs, id );
			SendSubjectMessage( telvarenDefine.eSendType.ProductListRequestFailed, "課金アイテムの情報取得はiOS専用の機能です。" );
		}
		public override void Purchase( cMonoBehaviourEx obs, string id, string developerPayload )
		{
			base.Purchase( obs, id, developerPayload );
			GoogleIAB.purchaseProduct( id, developerPayload );
		}
		public override void ConsumePurchase( cMonoBehaviourEx obs, string product_id )
		{
			base.ConsumePurchase( obs, product_id );
			GoogleIAB.consumeProduct( product_id );
		}
		public override void Restore( cMonoBehaviourEx obs, string[] product_id = null )
		{
			base.Restore( obs, product_id );
			GoogleIAB.queryInventory( product_id );
		}
		public override void OnEnable()
		{
			if( IsCallbackInit == false ){
				GoogleIABManager.billingSupportedEvent							+= this.OnBillingSupported;
				GoogleIABManager.billingNotSupportedEvent						+= this.OnBillingNotSupported;
				GoogleIABManager.queryInventorySucceededEvent					+= this.OnQueryInventorySucceeded;
				GoogleIABManager.queryInventoryFailedEvent						+= this.OnQueryInventoryFailed;
				GoogleIABManager.purchaseSucceededEvent							+= this.OnPurchaseSucceeded;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent		+= this.OnPurchaseCompleteAwaitingVerification;
				GoogleIABManager.purchaseFailedEvent							+= this.OnPurchaseFailed;
				GoogleIABManager.consumePurchaseSucceededEvent					+= this.OnConsumePurchaseSucceeded;
				GoogleIABManager.consumePurchaseFailedEvent						+= this.OnConsumePurchaseFailed;
				IsCallbackInit = true;
			}
			if( IsInit == false && cSystem.GlobalDefine != null ){
				GoogleIAB.init( cSystem.GlobalDefine.GetValue( "LICENSE_KEY_ANDROID" ) );
			}
			GoogleIAB.enableLogging( false );
			base.OnEnable();
		}
		public override void OnDisable()
		{
			if( IsCallbackInit ){
				GoogleIABManager.billingSupportedEvent							-= this.OnBillingSupported;
				GoogleIABManager.billingNotSupportedEvent						-= this.OnBillingNotSupported;
				GoogleIABManager.queryInventorySucceededEvent					-= this.OnQueryInventorySucceeded;
				GoogleIABManager.queryInventoryFailedEvent						-= this.OnQueryInventoryFailed;
				GoogleIABManager.purchaseSucceededEvent							-= this.OnPurchaseSucceeded;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent		-= this.OnPurchaseCompleteAwaitingVerification;
				GoogleIABManager.purchaseFailedEvent							-= this.OnPurchaseFailed;
				GoogleIABManager.consumePurchaseSucceededEvent					-= this.OnConsumePurchaseSucceeded;
				GoogleIABManager.consumePurchaseFailedEvent						-= this.OnConsumePurchaseFailed;
				IsCallbackInit = false;
			}
		}
		public override void OnApplicationQuit()
		{
			if( IsInit ){
				GoogleIAB.unbindService();
			}
			base.OnApplicationQuit();
		}

		// コールバックメソッド
		void OnBillingSupported()
		{
			GoogleIAB.queryInventory( ProductID );
			SendSubjectMessage( telvarenDefine.eSendType.BillingSupported );
		}
		void OnBillingNotSupported( string error_message )
		{ 
			IsPurchasing = false;
			SendSubjectMessage( telvarenDefine.eSendType.BillingNotSupported, error_message );
		}
		void OnPurchaseSucceeded( GooglePurchase purchase )
		{
			SendSubjectMessage( telvarenDefine.eSendType.PurchaseSucceeded, purchase );
		}
		void OnPurchaseFailed( string error_message, int response )
		{
			IsPurchasing = false;
			SendSubjectMessage( telvarenDefine.eSendType.PurchaseFailed, error_message, response );
		}
		void OnPurchaseCompleteAwaitingVerification( string data, string signature )
		{
			SendSubjectMessage( telvarenDefine.eSendType.ReceiptSucceeded, data, signature );
		}
		void OnQueryInventorySucceeded( List< GooglePurchase > purchases, List< GoogleSkuInfo > skus )
		{
			SendSubjectMessage( telvarenDefine.eSendType.RestoreFinished, purchases, skus );
		}
		void OnQueryInventoryFailed( string error_message )
		{
			IsPurchasing = false;
			SendSubjectMessage( telvarenDefine.eSendType.RestoreFailed, error_message );
		}
		void OnConsumePurchaseSucceeded( GooglePurchase purchase )
		{
			IsPurchasing = false;
			SendSubjectMessage( telvarenDefine.eSendType.ConsumePurchaseSucceeded, purchase );
		}
		void OnConsumePurchaseFailed( string error_message )
		{
			IsPurchasing = false;
			SendSubjectMessage( telvarenDefine.eSendType.ConsumePurchaseFailed, error_message );
		}
#endif	// UNITY_ANDROID
	}
}	// cPurchaseManager
