/// <summary>
/// Groups an app id (default 1), a secret, a key string and a freshly created nested payload.
/// </summary>
public class PayLoadInappGoogle
{
    public int app_id = 1;
    public string app_secret = "YOUR_APP_SECRET";
    public string pkeyValue = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    public PayloadDataGoogle payload = new PayloadDataGoogle();
}
