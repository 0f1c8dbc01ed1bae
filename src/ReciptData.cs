/// <summary>
/// Receipt fields filled by JsonUtility; CheckPurchase forwards Payload to the core manager.
/// </summary>
public class ReciptData
{
	public string Store = string.Empty;

	public string TransactionID = string.Empty;

	public string Payload = string.Empty;
}
