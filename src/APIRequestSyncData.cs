/// <summary>
/// App-data sync request filled through setData; replies parse as APIResponseSyncData.
/// </summary>
public class APIRequestSyncData : APIRequest {

	public APIRequestSyncData () {
		setRequestURL("/api/data/sync_app_data");
	}
	
	public override APIResponse getResponse() {
		return new APIResponseSyncData();
	}
}
