/*
 * Wraps Unity IAP for the game's in-app items. Initialize registers every item from the game's
 * in-app list as a consumable keyed by its google_id, keeps a game-ID-to-store-ID table, starts
 * UnityPurchasing and yields until OnInitialized or OnInitializeFailed clears the wait flag.
 * BuyProduct turns a game ID into a store product, starts the purchase and stores the caller's
 * callback. ProcessPurchase maps the bought product back to a game ID and passes the receipt
 * payload to the core manager. The result comes back through the buy-item event hooked up in Start
 * and reaches the stored callback as Complete or Fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Filled the first time instance is read. Start compares against it, so instance must be read
	/// before Start runs. Otherwise _instance is still null and this object destroys itself.
	/// </summary>
	private static IAPManager _instance = null;

	/// <summary>
	/// True from the UnityPurchasing.Initialize call until either init callback runs. Initialize's
	/// coroutine loops on it with no timeout.
	/// </summary>
	private bool data_IsWaitForInit = false;

	private BoolCallbackMethod data_InitializeCallback = null;

	/// <summary>
	/// Cleared and rebuilt by Initialize. BuyProduct and ProcessPurchase scan it linearly, and with
	/// duplicate IDs the last match wins.
	/// </summary>
	private List<Inapp_Data> data_inappData = new List<Inapp_Data>();

	/// <summary>
	/// Set only when a purchase starts and never reset. Later NotFound, Fail or Complete reports go
	/// to the most recent buyer's callback.
	/// </summary>
	private PurchaseResultCallBackMethod data_PurchaseCallBack = null;

	/// <summary>
	/// The controller and extensions are static, so isInitialize stays true after a scene change.
	/// </summary>
	private static IStoreController static_storeController;

	private static IExtensionProvider static_storeExtensionProvider;

	public static IAPManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<IAPManager>();
				UnityEngine.Object.DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public static bool isInitialize
	{
		get
		{
			return static_storeController != null && static_storeExtensionProvider != null;
		}
	}

	private void Start()
	{
		if (this != _instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		FENRARIXCoreManager.Instance.AddBuyInappEvent(CallBackIAPResult);
	}

	public IEnumerator Initialize(BoolCallbackMethod _callback = null)
	{
		// Once initialized, the coroutine ends at once and _callback is never invoked.
		if (!isInitialize)
		{
			data_inappData.Clear();
			ConfigurationBuilder _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			List<InapperchaseBO> _inappData = GameManager.Instance.InApps;
			for (int i = 0; i < _inappData.Count; i++)
			{
				_builder.AddProduct(_inappData[i].google_id, ProductType.Consumable);
				data_inappData.Add(new Inapp_Data(_inappData[i].id, _inappData[i].google_id));
			}
			data_IsWaitForInit = true;
			data_InitializeCallback = _callback;
			UnityPurchasing.Initialize(this, _builder);
			// Yields one frame at a time until OnInitialized or OnInitializeFailed clears the
			// flag.
			while (data_IsWaitForInit)
			{
				yield return null;
			}
		}
	}

	public void BuyProduct(int _id, PurchaseResultCallBackMethod _callback = null)
	{
		if (!isInitialize)
		{
			if (_callback != null)
			{
				_callback(PurchaseResult.Fail);
			}
			return;
		}
		string data_InappStoreID = string.Empty;
		// The loop does not break, so a duplicate game ID resolves to its last entry.
		for (int i = 0; i < data_inappData.Count; i++)
		{
			if (data_inappData[i].data_inappID == _id)
			{
				data_InappStoreID = data_inappData[i].data_InappStoreID;
			}
		}
		if (string.IsNullOrEmpty(data_InappStoreID))
		{
			if (data_PurchaseCallBack != null)
			{
				data_PurchaseCallBack(PurchaseResult.NotFound);
			}
			return;
		}
		// Products were added under google_id, so that same string finds them here.
		Product val = static_storeController.products.WithID(data_InappStoreID);
		if (val != null && val.availableToPurchase)
		{
			static_storeController.InitiatePurchase(val);
			// Kept so that ProcessPurchase, OnPurchaseFailed or the core manager's event can
			// report the outcome later.
			data_PurchaseCallBack = _callback;
		}
		else if (_callback != null)
		{
			_callback(PurchaseResult.Fail);
		}
	}

	private void CheckPurchase(PurchaseEventArgs _purchaseData)
	{
		ReciptData reciptData = JsonUtility.FromJson<ReciptData>(_purchaseData.purchasedProduct.receipt);
		int num = 0;
		int inappID = 0;
		// num becomes 1 once the list has any entry and stays 0 for an empty list. inappID stays 0
		// when no google_id matches.
		for (int i = 0; i < GameManager.Instance.InApps.Count; i++)
		{
			num = 1;
			if (GameManager.Instance.InApps[i].google_id == _purchaseData.purchasedProduct.definition.storeSpecificId)
			{
				inappID = GameManager.Instance.InApps[i].id;
			}
		}
		// The final result arrives asynchronously through CallBackIAPResult.
		FENRARIXCoreManager.Instance.BuyItemInapp(num, inappID, reciptData.Payload);
	}

	private void CallBackIAPResult(bool _isSuccess, string _error)
	{
		Debug.Log(_isSuccess + " : " + _error);
		// No purchase has been started yet, so the result is only logged.
		if (data_PurchaseCallBack == null)
		{
			return;
		}
		if (_isSuccess)
		{
			data_PurchaseCallBack(PurchaseResult.Complete);
		}
		else
		{
			data_PurchaseCallBack(PurchaseResult.Fail);
		}
	}

	public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
	{
		static_storeController = _controller;
		static_storeExtensionProvider = _extensions;
		data_IsWaitForInit = false;
		if (data_InitializeCallback != null)
		{
			data_InitializeCallback(true);
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		data_IsWaitForInit = false;
		if (data_InitializeCallback != null)
		{
			data_InitializeCallback(false);
		}
	}

	/// <summary>
	/// Both branches return Complete, so the store considers the transaction finished. The
	/// game-side outcome comes later through the event.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		int num = -1;
		for (int i = 0; i < data_inappData.Count; i++)
		{
			if (args.purchasedProduct.definition.id == data_inappData[i].data_InappStoreID)
			{
				num = data_inappData[i].data_inappID;
			}
		}
		if (num < 0)
		{
			if (data_PurchaseCallBack != null)
			{
				data_PurchaseCallBack(PurchaseResult.NotFound);
			}
			return PurchaseProcessingResult.Complete;
		}
		CheckPurchase(args);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		if (data_PurchaseCallBack != null)
		{
			data_PurchaseCallBack(PurchaseResult.Fail);
		}
	}

	internal class Inapp_Data
	{
		public int data_inappID;

		public string data_InappStoreID;

		public Inapp_Data(int _data_inappID, string _dataInappStoreID)
		{
			data_inappID = _data_inappID;
			data_InappStoreID = _dataInappStoreID;
		}
	}
}
