/*
 * Holds fixed settings for the client's web API: a compile-time server selection, the base request
 * address, the action names that go after that address, and the string result codes the server
 * sends back. getServerDomain returns the same address whatever SERVER_CONFIG holds. APP_VER is
 * the only value here that can change at runtime.
 */
using UnityEngine;




namespace bakumatsu.api
{
    public static class ServerDefine
    {
        /// <summary>
        /// サーバ設定
        /// </summary>
        public const SERVER_TYPE SERVER_CONFIG = SERVER_TYPE.PRODUCT;

        /// <summary>
        /// サーバタイプ
        /// </summary>
        public enum SERVER_TYPE
        {
            /// <summary>
            /// SERVER_CONFIG is a const set to PRODUCT, so switching to TEST means editing that
            /// line and rebuilding, because every use of the constant is fixed at compile time.
            /// </summary>
            TEST,       //検証
            PRODUCT,    //本番
        }

        /// <summary>
        /// サーバドメイン取得
        /// </summary>
        /// <returns></returns>
        public static string getServerDomain()
        {
            // The address ends in an open query parameter, so it only makes a complete request
            // once one of the API name constants below is appended after it.
            string domain = "https://game.example/q?act=";//PRODUCTION
            return domain;
        }

        //API 名
        public const string API_REGIST = "reg";
        /// <summary>
        /// Each value is an action name that goes after the base address from getServerDomain.
        /// </summary>
        public const string API_LOGIN = "auth";
        public const string API_NAME_CHANGE = "nameChange";
        public const string API_ITEM_LIST = "itemList";
        public const string API_USE_ITEM = "itemUse";
        public const string API_TRANS = "trans";
        public const string API_TRANS_2 = "trans2";
        public const string AII_TRANS_CANCEL = "tran_cancel";
        public const string API_TRANS_Intimacy = "tran_Intimacy";
        public const string API_Reset_Intimacy = "reset_Intimacy";
        public const string API_PRE_BUY_ENERGY = "preBuyEnergy";
        public const string API_CMP_BUY_ENERGY = "cmpBuyEnergy";
        public const string API_RECEIPT_CHECK_IOS = "receiptCheck";
        public const string API_RECEIPT_CHECK_ANDROID = "receiptCheckIAB";
        public const string API_EPISODE_PROCESS = "episodeProceed";
        public const string API_STORY_MAP = "map";
        public const string API_STROLL = "quest";
        public const string API_PLAYER_DATA = "playerData";
        public const string API_CHARACTER_DATA = "castMaster";
        public const string API_SHOP_DATA = "shopMaster";
        public const string API_EPISODE_CHECK = "episodeCheck";
        public const string API_APP_CHECKSTATUS = "status";

        //API 共通のレスポンスエラーコード
        public const string RESULT_SUCCESS = "0000";
        /// <summary>
        /// These codes are strings and are matched as such, so their leading zeros count: "0100"
        /// and "100" are different values, and only the exact text "0000" means success.
        /// </summary>
        public const string ERR_INVALID_NAME_LENGTH = "0100";
        public const string ERR_INVALID_WORD = "0101";
        public const string ERR_PROHIBITION_WORD = "0102";
        public const string ERR_BLANK_WORD = "0103";
        public const string ERR_INVALID_ITEM_ID = "0300";
        public const string ERR_INVALID_NUMBER = "0301";
        public const string ERR_INVALID_PRESENT_ID = "3302";
        public const string ERR_ALREADY_PRESENT_GET = "3303";
        public const string ERR_INVALID_PERIOD = "3304";
        public const string ERR_LESS_ENERGY = "0307";
		public const string ERR_OVER_ITEM_LENGTH = "0308";
        public const string ERR_LESS_STAMINA = "0400";
        public const string ERR_INVALID_FRIEND_ID = "0500";
        public const string ERR_OWN_FRIEND_ID = "0501";
        public const string ERR_ALREADY_FRIEND = "0502";
        public const string ERR_FRIEND_MAX = "0503";
        public const string ERR_APPLY_SHORT = "0504";
        public const string ERR_ALREADY_APPROVED = "0506";
        public const string ERR_ALREADY_REJECT = "0507";
        public const string ERR_NOT_FRIEND_APPLY = "0508";
        public const string ERR_ALREADY_APPROVED2 = "0509";
        public const string ERR_ALREADY_REJECT2 = "0510";
        public const string ERR_ALREADY_CANCELED = "0511";
        public const string ERR_INVALID_INVITE = "0512";
        public const string ERR_ALREADY_INVITE = "0513";
        public const string ERR_CONNOT_PRESENT = "0514";
        public const string ERR_ALREADY_ISSUED = "0700";
        public const string ERR_NO_PLAYER = "0701";
        public const string ERR_NO_LOGIN = "0702";
        /// <summary>
        /// The codes starting with 98 name purchase and payment outcomes, and 9900 is the catch-all
        /// error.
        /// </summary>
        public const string ERR_PURCHASE_ID_NOT_FOUND = "9800";
        public const string ERR_PAYMENT_NOT_COMPLETED = "9801";
        public const string ERR_ERROR = "9900";

        /// <summary>
        /// Unlike the constants, APP_VER is a mutable static field. It starts empty and can be
        /// assigned at runtime, and every caller shares the one value.
        /// </summary>
        public static string APP_VER = "";

    
    }
}
