/// <summary>
/// Status codes from the server, kept as strings so they can be compared directly with string
/// values read from a response. Most reuse familiar HTTP numbers, while CONTINUE and
/// CHANGE_DEVICE_FAIL carry codes of their own.
/// </summary>
public class APIResponseStatus
{
    public const string SUCCESS = "200";
    public const string BAD_REQUEST = "400";
    public const string UNAUTHORIZED = "401";
    public const string API_NOT_FOUND = "404";
    public const string SESSION_TIME_OUT = "406";
    public const string RESET_DEVICE = "409";
    public const string USER_UNAVAILABLE = "410";
    public const string PARAM_INVALID = "412";
    public const string ACCOUNT_BANNED = "423";
    public const string FORCE_UPDATE = "426";
    public const string INTERNAL_SERVER_ERROR = "500";
    public const string SERVER_UNAVAILABLE = "503";

    public const string CONTINUE = "521";

    public const string CHANGE_DEVICE_FAIL = "5000";
}
