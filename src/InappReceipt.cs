/*
 * Two plain classes with only public fields hold in-app purchase receipt data: one pairs a JSON
 * string with a signature, the other an app id, secret and payload.
 */
using LitJson;

public class PayloadDataGoogle
{
    public string json = string.Empty;
    public string signature = "ktQ1Nk6r41Snk6dmWDMS2lkz5r0hIAqEwZfmZaeX3Z2B/eUL7bJs6HU+rEaagV5044Bjv6ZOPCS3xvCTWu6lXNYpq5A+JyFIeCrp08IWK26Ka5cV0n8L67rNer3QlQFUJCSbEoay57oAzogKimeL9zQhHmcFxsqLJzE5fn1w1Qbn6WppKdocV9/pd+IEXqYJEhGo9S/R0hlbwY5kiBwpXggpPiXyQRRbM9TlWQjgl4Jp8QG3jjYKE8WLQ1363yXr0EihOOt73HlRbMVxjI02lzS4aNP/xD/MVQ4/40YcQl/41aLohAZ2gqjYywuFgW3hmlMbbe5rKcFeZdlSN2SquQ==";
}
public class PayLoadInappApple {
    public int app_id = 1;
    public string app_secret = "YOUR_APP_SECRET";
    /// <summary>
    /// Starts empty rather than null, like json, so a new instance never holds a null string.
    /// </summary>
    public string payload = string.Empty;
}
