/*
 * Collects the field-name strings used as keys in the JSON bodies posted to the server, along with
 * a few version values that are not keys. Every member is a const, so the C# compiler copies each
 * value into the code that uses it. Code in other assemblies keeps the old value until it is
 * recompiled. The server matches these keys by their exact spelling, so the string values must
 * stay as written even where they differ from the C# names.
 */
namespace ObveZa.MonoBehaviour.WWW.Json
{
    public static class Post {

        /// <summary>
        /// The key strings are lowercase snake_case, while the C# names are PascalCase; only the
        /// string value is sent.
        /// </summary>
        public const string DeviceID = "device_id";
        public const string CountryCode = "country_code";

        public const string UserName = "user_name";
        public const string UserValue01 = "user_value01";
        
        public const string Period = "period";
        public const string SortType = "sort_type";
        public const string TotalPlaytime = "total_playtime";
        public const string Comment = "comment";

        /// <summary>
        /// The numbered series pads its keys to two digits: UserState1 maps to "user_state01" and
        /// UserState10 to "user_state10".
        /// </summary>
        public const string UserState1 = "user_state01";
        public const string UserState2 = "user_state02";
        public const string UserState3 = "user_state03";
        public const string UserState4 = "user_state04";
        public const string UserState5 = "user_state05";
        public const string UserState6 = "user_state06";
        public const string UserState7 = "user_state07";
        public const string UserState8 = "user_state08";
        public const string UserState9 = "user_state09";
        public const string UserState10 = "user_state10";

        public const string ActionCategory = "action_category";
        public const string ActionState01 = "action_state01";
        public const string ActionState02 = "action_state02";
        public const string ActionState03 = "action_state03";
        
        public const string DispType = "disp_type";
        
        /// <summary>
        /// AppVerStr is a key, while AppVer is the string value sent under it. AppVerCode is a
        /// separate int.
        /// </summary>
        public const string AppVerStr = "app_ver";
        public const string AppVer = "3";
        public const int    AppVerCode = 21;
        
        public const string ItemCategory = "item_category";
        public const string ItemRank = "item_rank";
        public const string ItemBefore = "item_before";
        public const string ItemAfter = "item_after";
        
        public const string CompleteStatus = "complete_status";
        public const string PruductId = "pruduct_id";
        public const string CashValue = "cash_value";
        public const string OrderNumber = "order_number";
        
        public const string Id = "id";
        public const string ItemId = "item_id";
        public const string IconId = "icon_id";

        public const string CoinType = "coin_type";
        public const string CoinUsage = "coin_usage";
        
        public const string CoinBefore = "coin_before";
        public const string CoinAfter = "coin_after";
        
        public const string PresentId = "present_id";
        public const string ResisteredId = "resistered_id";

        public const string EventId = "event_id";
        public const string TypeId = "type_id";
        
        /// <summary>
        /// UserValue1 has the same string as UserValue01 above, so both names produce the same JSON
        /// field.
        /// </summary>
        public const string UserValue1 = "user_value01";
        public const string UserValue2 = "user_value02";
        public const string UserValue3 = "user_value03";
        public const string UserValue4 = "user_value04";
        public const string UserValue5 = "user_value05";
        
        public const string FacebookId = "facebook_id";
        public const string RequestId = "request_id";
        
        /// <summary>
        /// The generic numbered keys Int01 to Int05 and String01 to String05 follow the same
        /// two-digit padding.
        /// </summary>
        public const string Int01 = "int01";
        public const string Int02 = "int02";
        public const string Int03 = "int03";
        public const string Int04 = "int04";
        public const string Int05 = "int05";
        
        public const string String01 = "string01";
        public const string String02 = "string02";
        public const string String03 = "string03";
        public const string String04 = "string04";
        public const string String05 = "string05";
    }
}
