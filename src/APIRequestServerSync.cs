/// <summary>
/// Server-data sync request whose parameters the caller adds; replies parse as
/// APIResponseServerSync.
/// </summary>
public class APIRequestServerSync : APIRequest {

	public APIRequestServerSync() {
		setRequestURL("/api/data/sync_server_data");
	}

	public override APIResponse getResponse() {   
		return new APIResponseServerSync();
	}
}
