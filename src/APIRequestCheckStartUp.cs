/// <summary>
/// Parameterless startup-check request; replies parse as APIResponseCheckStartUp.
/// </summary>
public class APIRequestCheckStartUp : APIRequest {

	public APIRequestCheckStartUp () {
		setRequestURL("/api/system/checkstartup");
	}

	public override APIResponse getResponse() {
		return new APIResponseCheckStartUp();
	}
}
