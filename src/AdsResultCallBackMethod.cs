// Told how a shown ad ended.
public delegate void AdsResultCallBackMethod(AdsResult _result);
