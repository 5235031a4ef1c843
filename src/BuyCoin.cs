/*
 * The store as the shop asks for it, over AndroidInterface's billing calls.
 */
public class BuyCoin {
	public static bool CanMakePurchase() {
		return AndroidInterface.Instance.isBillingSetupDone();
	}

	public static void InAppPurchase(string productId) {
		AndroidInterface.Instance.buyCoin(productId, UserInfoService.GetNumOfBoostItems(UserInfoService.currentItemBuy).ToString());
	}
}
