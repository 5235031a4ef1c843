/// <summary>
/// Shared request constants: app identity and version, host and protocol, content types, endpoint
/// paths, and the JSON keys used in request and response bodies. Each full URL is PROTOCOL plus
/// "://" plus HOST plus a path; for example, GET_SESSIONID gives the URL that APIGetSessionId posts
/// to. That class writes its URL and header values out as literals rather than reading them from
/// here, so editing these constants does not change it.
/// </summary>
public class APIs
{
    public const string APP_ID = "jp.belvoto.chonmage.adr";
    public const string APP_VERSION = "1.0.1";
    public const string APP_VERSION_EX = "150108";
    public const string PROTOCOL = "https";
    public const string HOST = "api.game-server.example";

    public const string CTYPE_JSON = "application/json";
    public const string CTYPE_ENCRYPT = "text/plain";

    public const string GET_USER_ID = "/api/user/getuserid";
    public const string SYNC_DATA = "/api/data/sync_app_data";
    public const string SERVER_SYNC = "/api/data/sync_server_data";
    public const string GET_SESSIONID = "/api/system/getsession";
    public const string VERIFY_PURCHASE = "/api/purchase/verify_purchase_ios";
    public const string ADD_TOKEN = "/api/system/addtoken";
    public const string CHECK_STARTUP = "/api/system/checkstartup";
    public const string INVITE_CODE_REQ = "/api/invitation/input_code";


    public const string STATUS = "status";
    public const string DATA = "data";
    public const string USER_ID = "user_id";
    public const string SIG = "sig";
    public const string SESSIONID = "session_id";
    public const string RECEIPT = "receipt";
    public const string CURRENT_ITEM = "current_num_item";

    public const string CURRENT_TIME = "time";
    public const string TOKEN = "token";
    public const string INVITE_CODE = "invite_code";
}
