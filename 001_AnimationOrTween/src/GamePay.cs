using System.Collections.Generic;
using UnityEngine;

public class GamePay 
{
	private const	string	ANDROID_KEY	= "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	protected static	GamePay	_instance	= null;

	public bool isProductLoad;
	public bool isProduct;
	public int response;

	private Status _paymentStatus;

	public GamePay()
	{
		GoogleIABManager.billingSupportedEvent			+= this.billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent		+= this.billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent	+= this.queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent		+= this.queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += this.purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent			+= this.purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent			+= this.purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent	+= this.consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent		+= this.consumePurchaseFailedEvent;
		LoadProduct();
	}

	public static GamePay instance
	{
		get
		{
			if( null == _instance )
			{
				_instance = new GamePay();
			}
			return _instance;
		}
	}

	public string serverToken
	{
		get { return PlayerPrefs.GetString("purchase_token"); }
		set
		{
			PlayerPrefs.SetString("purchase_token", value);
			PlayerPrefs.Save();
		}
	}

	public string purchaseSignature
	{
		get { return PlayerPrefs.GetString("purchase_signature"); }
		set
		{
			PlayerPrefs.SetString("purchase_signature", value);
			PlayerPrefs.Save();
		}
	}

	public string purchaseReceipt
	{
		get { return PlayerPrefs.GetString("purchase_receipt"); }
		set
		{
			PlayerPrefs.SetString("purchase_receipt", value);
			PlayerPrefs.Save();
		}
	}

	public string purchaseProductId
	{
		get { return PlayerPrefs.GetString("purchase_product_id"); }
		set
		{
			PlayerPrefs.SetString("purchase_product_id", value);
			PlayerPrefs.Save();
		}
	}

	public void Begin()
	{
		_paymentStatus = Status.None;
		response = 0;
	}

	public void Reset()
	{
		_paymentStatus = Status.None;
		purchaseProductId = string.Empty;
		purchaseReceipt = string.Empty;
		purchaseSignature = string.Empty;
		serverToken = string.Empty;
		response = 0;
	}

	public Status paymentStatus { get { return _paymentStatus; } }

	public void LoadProduct()
	{
		if (isProduct)
		{
			return;
		}

		// Set up the Google In-App Billing helper.
#if UNITY_ANDROID
		GoogleIAB.init(ANDROID_KEY);
		isProductLoad = true;
#elif UNITY_IOS
		// 課金準備済
		isProduct = true;
#endif
	}
	
	/// <summary>
	/// 課金処理
	/// </summary>
	/// <param name="code">課金処理用のSKU</param>
	public	void	ExecutePurchase( string code )
	{
		purchaseProductId = code;
		_paymentStatus = Status.ExecuteForPurchase;
#if UNITY_ANDROID
		GoogleIAB.purchaseProduct(code);
#elif UNITY_IOS
#endif
	}

	/// <summary>
	/// 消費処理
	/// </summary>
	public	void	ExecuteConsume()
	{
		_paymentStatus = Status.ExecuteForConsume;
#if UNITY_ANDROID
		GoogleIAB.consumeProduct(purchaseProductId);
#elif UNITY_IOS
#endif
	}
	
	/// <summary>
	/// 復元処理
	/// </summary>
	/// <param name="code">課金処理用のSKU</param>
	public	void	ExecuteRestore( string code )
	{
		_paymentStatus = Status.ExecuteForRestore;
		purchaseProductId = code;
#if UNITY_ANDROID
		GoogleIAB.queryInventory (new string[]{ code });
#elif UNITY_IOS
#endif
	}
	
	public	void	ExecuteRestore( List<string> codes )
	{
		_paymentStatus = Status.ExecuteForRestore;
#if UNITY_ANDROID
		GoogleIAB.queryInventory (codes.ToArray ());
#elif UNITY_IOS
#endif
	}

	private void billingSupportedEvent()
	{
		isProductLoad = false;
		isProduct = true;
	}
	
	private void billingNotSupportedEvent( string error )
	{
		isProductLoad = false;
		isProduct = false;
	}

	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		foreach ( var purchase in purchases )
		{
			if (purchase.productId == purchaseProductId)
			{
				purchaseSignature = purchase.signature;
				purchaseReceipt = purchase.originalJson;
			}
		}
		_paymentStatus = Status.SuccessForRestore;
	}
	
	private void queryInventoryFailedEvent( string error )
	{
		_paymentStatus = Status.FailedForRestore;
	}
	
	private void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{

	}
	
	private void purchaseSucceededEvent( GooglePurchase purchase )
	{
		purchaseProductId = purchase.productId;
		purchaseSignature = purchase.signature;
		purchaseReceipt = purchase.originalJson;
		_paymentStatus = Status.SuccessForPurchase;
	}
	
	private void purchaseFailedEvent( string error, int response )
	{
		this.response = response;
		_paymentStatus = Status.FailedForPurchase;
	}
	
	private void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		_paymentStatus = Status.SuccessForConsume;
	}
	
	private void consumePurchaseFailedEvent( string error )
	{
		_paymentStatus = Status.FailedForConsume;
	}

	/// <summary>
	/// 課金結果
	/// </summary>
	public	enum	Status
	{
		/// <summary>
		/// 既存
		/// </summary>
		None,
		/// <summary>
		/// 消費処理実行中
		/// </summary>
		ExecuteForConsume,
		/// <summary>
		/// 課金処理実行中
		/// </summary>
		ExecuteForPurchase,
		/// <summary>
		/// 復元処理実行中
		/// </summary>
		ExecuteForRestore,
		/// <summary>
		/// 消費処理成功
		/// </summary>
		SuccessForConsume,
		/// <summary>
		/// 課金処理成功
		/// </summary>
		SuccessForPurchase,
		/// <summary>
		/// 復元処理成功
		/// </summary>
		SuccessForRestore,
		/// <summary>
		/// 消費処理失敗
		/// </summary>
		FailedForConsume,
		/// <summary>
		/// 課金処理失敗
		/// </summary>
		FailedForPurchase,
		/// <summary>
		/// 復元処理失敗
		/// </summary>
		FailedForRestore,
	};

}
