/// <summary>
/// Session request carrying the user_id and sig parameters, each settable once; replies parse as
/// APIResponseGetSessionId.
/// </summary>
public class APIRequestGetSessionId : APIRequest {

	public APIRequestGetSessionId () {
		setRequestURL("/api/system/getsession");
	}
	
	public override APIResponse getResponse() {
		return new APIResponseGetSessionId();
	}

	public void setUserId(string userId){
		setRequestParameter("user_id", userId);
	}
	
	public void setSig(string sig){
		setRequestParameter("sig", sig);
	}

}
