// Stand-in for Firebase Analytics (namespace Firebase.Analytics): each call prints what it would log.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly string EventAddPaymentInfo = "add_payment_info";
        public static readonly string EventEcommercePurchase = "ecommerce_purchase";
        public static readonly string EventLogin = "login";
        public static readonly string EventSignUp = "sign_up";
        public static readonly string EventTutorialBegin = "tutorial_begin";
        public static readonly string EventTutorialComplete = "tutorial_complete";
        public static readonly string EventViewItem = "view_item";
        public static readonly string ParameterAchievementId = "achievement_id";
        public static readonly string ParameterCurrency = "currency";
        public static readonly string ParameterItemCategory = "item_category";
        public static readonly string ParameterItemId = "item_id";
        public static readonly string ParameterItemName = "item_name";
        public static readonly string ParameterLevel = "level";
        public static readonly string ParameterPrice = "price";
        public static readonly string ParameterQuantity = "quantity";
        public static readonly string ParameterValue = "value";
        public static readonly string ParameterVirtualCurrencyName = "virtual_currency_name";
        public static readonly string UserPropertySignUpMethod = "sign_up_method";

        public static void LogEvent(string name)
        {
            // Only writes the event to standard output, while the Firebase SDK queues it for
            // upload to Analytics.
            Print("LogEvent " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Print("LogEvent " + name + " " + string.Join(" ", (object[])parameters));
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            // This is only printed, so later LogEvent calls still print, whereas Firebase stops
            // collecting once this is disabled.
            Print("SetAnalyticsCollectionEnabled " + enabled);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Print("SetCurrentScreen " + screenName + " (" + screenClass + ")");
        }

        public static void SetUserId(string userId)
        {
            Print("SetUserId " + userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            Print("SetUserProperty " + name + "=" + property);
        }

        private static void Print(string line)
        {
            Console.Out.WriteLine("[FirebaseAnalytics] " + line);
        }
    }

    public class Parameter
    {
        private string _name;
        private string _value;

        public Parameter(string parameterName, string parameterValue)
        {
            _name = parameterName;
            _value = parameterValue;
        }

        public override string ToString()
        {
            return _name + "=" + _value;
        }
    }
}
