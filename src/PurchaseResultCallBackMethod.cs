// Told how an in-app purchase ended.
public delegate void PurchaseResultCallBackMethod(PurchaseResult _result);
