/*
 * Collects the event, parameter, user-property and screen names used for analytics reporting into
 * one static class, so callers pass the same strings everywhere. Some values come from the
 * Firebase Analytics SDK's predefined constants, so they match the names Firebase already
 * recognises; the rest are custom literal names. FirebaseManager compares user-property keys
 * against prop_user_id, so that entry decides which key goes to SetUserId instead of becoming an
 * ordinary user property.
 */
using Firebase.Analytics;
public static class FirebaseAnalyticsDefine
{
    /// <summary>
    /// Fields are static readonly rather than const because the Firebase names are read from SDK
    /// fields when the type initialises; as a result none of these values can appear in switch case
    /// labels or attribute arguments.
    /// </summary>
    public static readonly string event_user_signup = FirebaseAnalytics.EventSignUp;
    public static readonly string event_user_login = FirebaseAnalytics.EventLogin;
    public static readonly string event_view_item = FirebaseAnalytics.EventViewItem;
    public static readonly string event_iap_purchase = FirebaseAnalytics.EventEcommercePurchase;
    public static readonly string event_tutorial_begin = FirebaseAnalytics.EventTutorialBegin;
    public static readonly string event_tutorial_complete = FirebaseAnalytics.EventTutorialComplete;
    /// <summary>
    /// From here the event names are custom literals, so renaming one means events logged before
    /// and after the change are reported under two different names.
    /// </summary>
    public static readonly string event_item_purchase = "item_purchase";
    public static readonly string event_charm_purchase = "charm_purchase";
    public static readonly string event_claim_daily_reward = "claim_daily_reward";
    public static readonly string event_claim_ads_reward = "claim_ads_reward";
    public static readonly string event_claim_achievement_reward = "claim_achievement_reward";
    public static readonly string event_claim_inbox_item = "claim_inbox_item";
    public static readonly string event_claim_all_inbox_item = "claim_all_inbox_item";
    public static readonly string event_read_news = "read_news";
    public static readonly string event_spin_wheelfortune = "spin_wheelfortune";

    /// <summary>
    /// Keys for event parameters; this block reuses Firebase's predefined parameter names, while
    /// the later blocks are custom snake_case strings.
    /// </summary>
    public static readonly string param_user_level = FirebaseAnalytics.ParameterLevel;
    public static readonly string param_payment_info = FirebaseAnalytics.EventAddPaymentInfo;
    public static readonly string param_achievement_id = FirebaseAnalytics.ParameterAchievementId;

    public static readonly string param_item_id = FirebaseAnalytics.ParameterItemId;
    public static readonly string param_item_name = FirebaseAnalytics.ParameterItemName;
    public static readonly string param_item_type = FirebaseAnalytics.ParameterItemCategory;
    public static readonly string param_price = FirebaseAnalytics.ParameterPrice;
    public static readonly string param_value = FirebaseAnalytics.ParameterValue;
    public static readonly string param_quanity = FirebaseAnalytics.ParameterQuantity;
    public static readonly string param_game_currency = FirebaseAnalytics.ParameterCurrency;
    public static readonly string param_virtual_currency = FirebaseAnalytics.ParameterVirtualCurrencyName;
    public static readonly string param_current_time = "current_time";
    public static readonly string param_current_scene = "current_scene";

    /// <summary>
    /// The diamond key's string drops the user_ prefix that its neighbours carry, so it is reported
    /// as current_diamond.
    /// </summary>
    public static readonly string param_user_current_exp = "user_current_exp";
    public static readonly string param_user_current_chip = "user_current_chip";
    public static readonly string param_user_current_diamond = "current_diamond";
    public static readonly string param_user_total_win = "user_total_win";

    public static readonly string param_achievement_name = "achievement_name";
    public static readonly string param_achievement_type = "achievement_type";

    public static readonly string param_news_id = "news_id";
    public static readonly string param_news_type = "news_type";

    public static readonly string param_ads_reward_type = "ads_reward_type";
    public static readonly string param_reward_type = "reward_type";
    public static readonly string param_reward_id = "reward_id";

    public static readonly string param_inbox_id = "inbox_id";
    public static readonly string param_inbox_type = "inbox_type";
    public static readonly string param_inbox_name = "inbox_name";
    public static readonly string param_inbox_item_list = "inbox_item_list";

    public static readonly string param_item_discount = "item_discount";
    public static readonly string param_buy_for = "buy_item_for";

    public static readonly string param_double_reward = "double_reward";

    /// <summary>
    /// User-property keys; prop_user_id is special because FirebaseManager.AnalyticsSetUserProperty
    /// sends a container with this key to SetUserId instead of SetUserProperty.
    /// </summary>
    public static readonly string prop_signup_type = FirebaseAnalytics.UserPropertySignUpMethod;
    public static readonly string prop_user_gender = "user_gender";
    public static readonly string prop_user_id = "user_id";
    public static readonly string prop_user_name = "user_name";
    public static readonly string prop_user_vip = "user_vip";

    /// <summary>
    /// Screen names are plain text with spaces and mixed case, unlike the snake_case keys above, so
    /// any comparison against them must match the exact spelling, including the lower-case "scene"
    /// in screen_name_vj.
    /// </summary>
    public static readonly string screen_name_login = "Login Scene";
    public static readonly string screen_name_lobby = "Lobby Scene";
    public static readonly string screen_name_gameplay = "GamePlay Scene";
    public static readonly string screen_name_viewer = "Viewer Scene";
    public static readonly string screen_name_vj = "VJ GamePlay scene";

    public static readonly string screen_name_tutorial = "Tutorial Lobby";

    /// <summary>
    /// Single shared screen-class string for callers that have no class name of their own.
    /// </summary>
    public static readonly string screen_class_default = "UnityPlayerActivity";
}
