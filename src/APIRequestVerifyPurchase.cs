/// <summary>
/// Purchase verification request carrying receipt, time, current item count and optional data
/// parameters. Each setter works once, because parameters are added rather than replaced. Replies
/// parse as APIResponseVerifyPurchase.
/// </summary>
public class APIRequestVerifyPurchase : APIRequest {
	
	public APIRequestVerifyPurchase() {
		setRequestURL("/api/purchase/verify_purchase_ios");
	}
	
	public override APIResponse getResponse() {
		return new APIResponseVerifyPurchase();
	}
	
	public void setReceipt(string receipt) {
		setRequestParameter("receipt", receipt);
	}

	public void setCurrentTime(long val) {
		setRequestParameter("time", val);
	}

	public void setCurrentCoin(long currentItems) {
		setRequestParameter("current_num_item", currentItems);
	}
	public void setData(string data) {
		setRequestParameter ("data",data);
	}
}
