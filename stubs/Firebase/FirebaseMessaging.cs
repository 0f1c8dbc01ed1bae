// Stand-in for Firebase Cloud Messaging (namespace Firebase.Messaging): no token or message ever arrives.
using System;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        /// <summary>
        /// Unlike Firebase, this fetches no token, and neither event is ever raised.
        /// </summary>
        public static bool TokenRegistrationOnInitEnabled { get; set; }
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; set; }
    }

    public sealed class FirebaseMessage
    {
        public string From { get; set; }
    }
}
