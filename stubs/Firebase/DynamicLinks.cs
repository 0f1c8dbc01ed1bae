// Stand-in for Firebase Dynamic Links (namespace Firebase.DynamicLinks): no link ever arrives.
using System;

namespace Firebase.DynamicLinks
{
    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;
    }

    public sealed class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink { get; set; }
    }

    public sealed class ReceivedDynamicLink
    {
        public Uri Url { get; set; }
    }
}
