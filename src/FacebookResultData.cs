/// <summary>
/// Plain data holder for a result's cancelled flag, error text and callback id.
/// </summary>
public class FacebookResultData
{
    public bool cancelled;
    public string error;
    public string callback_id;
}
