/// <summary>
/// Posts a token to the add-token path; replies parse as APIResponseAddToken.
/// </summary>
public class APIRequestAddToken : APIRequest {

	public APIRequestAddToken () {
		setRequestURL("/api/system/addtoken");
	}

	public override APIResponse getResponse() {
		return new APIResponseAddToken();
	}
	
	public void setToken(string token){
		setRequestParameter("token",token);
	}

}
