/*
 * Builds every server endpoint address by adding a path to one shared base constant. The additions
 * are between constants, so the compiler joins them at build time and each endpoint is itself a
 * const string. Changing Main changes every endpoint, but only in assemblies that are recompiled.
 * The paths are grouped under user, battle, history and facebook segments.
 */
namespace ObveZa.MonoBehaviour.WWW.Json
{
    public static class URL {
        public const string Main = "https://203.0.113.10:8080/jewels11web/rest";
        /// <summary>
        /// Each endpoint is Main followed by a path that starts with a slash, so Main must not end
        /// in a slash or the joined address would contain a double slash.
        /// </summary>
        public const string UpdateUserStatus = Main + "/user/updateUserStatus";
        public const string InsertUserScore = Main + "/battle/insertUserScore";
        public const string LoadRankingList = Main + "/battle/loadRankingList";
        public const string InsertUserLogin = Main + "/history/insertUserLogin";
        public const string InsertUserAction = Main + "/history/insertUserAction";
        
        public const string LoadStageUser = Main + "/user/loadStageUser";
        
        public const string LoadAdStatus = Main + "/user/loadAdStatus";
        public const string LoadAdStatusById = Main + "/user/loadAdStatusById";
        
        public const string LoadIncentiveFlgResource = Main + "/user/loadIncentiveFlgResource";
        
        public const string UtilFlags = Main + "/user/checkUtil";
        
        public const string SendUserInvitation = Main + "/user/sendUserInvitation";

        public const string InsertUserPurchase = Main + "/history/insertUserPurchase";
        public const string InsertUserItems    = Main + "/history/insertUserItems";
        
        public const string LoadStarRankingList = Main + "/battle/loadStarRankingList";
        
        public const string RequestPresentList    = Main + "/user/requestPresentList";
        public const string RequestPresentHistory = Main + "/user/requestPresentHistory";
        public const string RequestPresentItem    = Main + "/user/requestPresentItem";
        
        public const string LoadDateTime = Main + "/battle/loadDateTime";

        /// <summary>
        /// These three event paths begin with a capital letter, unlike the other paths. URL paths
        /// can be case-sensitive, so they must be kept exactly as written.
        /// </summary>
        public const string LoadCurrentEvent     = Main + "/battle/LoadCurrentEvent";
        public const string LoadEventRewards     = Main + "/battle/LoadEventRewards";
        public const string LoadEventUserRank    = Main + "/battle/LoadEventUserRank";
        public const string InsertEventUserScore = Main + "/battle/insertEventUserScore";
        
        public const string InsertFacebook = Main + "/facebook/insertFacebook";
        public const string UpdateFacebookUser = Main + "/facebook/updateFacebookUser";
        
    }
}
