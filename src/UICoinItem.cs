/*
 * One entry in a coin shop list. Start sets the price label from the coin amount. Buy either
 * starts an in-app purchase for this entry or shares a fixed message and image to Facebook or
 * Twitter, depending on its type.
 */
using UnityEngine;

public class UICoinItem : MonoBehaviour
{
    public string packageNameIOS;
    public string packageNameADR;
    public int receivedCoin;
    public UILabel lableCoin;
    public CoinItemType type;
    public ItemType itemType;
    public enum CoinItemType
    {
        BUY,
        SHARE_FACEBOOK,
        SHARE_TWITTER
    }
    public GameObject blackbolder;
    void Start()
    {
        // Only 4, 15, 35 and 100 coins have price text; any other amount leaves the label as it
        // is.
        switch (receivedCoin)
        {
            case 4: lableCoin.text = "107円"; break;
            case 15: lableCoin.text = "321円"; break;
            case 35: lableCoin.text = "535円"; break;
            case 100: lableCoin.text = "1070円"; break;
        }
    }

    public void Buy()
    {
        // The blocking overlay is shown before any branch, the share branches included.
        blackbolder.SetActive(true);
        if (type == CoinItemType.BUY)
        {
            UIIndicator.Show();
            if (BuyCoin.CanMakePurchase())
            {               
                // The item type is stored before the purchase call, while the coin amount is
                // stored just after it.
                UserInfoService.currentItemBuy = itemType;
                BuyCoin.InAppPurchase(packageNameADR);
                InAppPurchaseManager.instance.currentCoin = receivedCoin;
            }

        }
        else if (type == CoinItemType.SHARE_FACEBOOK)
        {
            string message = "Share SNS and receive coin";
            string url = "http://img.gamefaqs.net/box/1/6/9/94169_front.jpg";
            SocialShare.ShareFacebook(message, url);
        }
        else if (type == CoinItemType.SHARE_TWITTER)
        {
            string message = "Share SNS and receive coin";
            string url = "http://img.gamefaqs.net/box/1/6/9/94169_front.jpg";
            SocialShare.ShareTwitter(message, url);
        }
    }
}
