/// <summary>
/// User-id request whose parameters the caller adds; replies parse as APIResponseGetUserID.
/// </summary>
public class APIRequestGetUserID : APIRequest {

	public APIRequestGetUserID() {
		setRequestURL("/api/user/getuserid");
	}
	
	public override APIResponse getResponse() {
		return new APIResponseGetUserID();
	}
}
