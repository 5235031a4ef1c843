/// <summary>
/// Request with a single invite_code parameter; replies parse as APIResponseSendInviteCode.
/// </summary>
public class APIRequestSendInviteCode : APIRequest {

	public APIRequestSendInviteCode() {
		setRequestURL("/api/invitation/input_code");
	}

	public override APIResponse getResponse() {
		return new APIResponseSendInviteCode();
	}

	public void setInviteCode(string code) {
		setRequestParameter("invite_code", code);
	}
}
