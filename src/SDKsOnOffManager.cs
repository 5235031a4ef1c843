/*
 * Keeps one persistent object holding on/off flags for SDK and promotion features, reached through
 * the static instance. Awake removes same-named copies across scene loads, and Start turns every
 * flag on.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// SDKのON／OFFを管理
/// </summary>
public class SDKsOnOffManager : MonoBehaviour
{
    public static SDKsOnOffManager instance = null;
    public bool isPromotionActive { get; set; }
    public bool isGameFeatActive { get; set; }
    public bool isNendActive { get; set; }
    public bool isiMobileActive { get; set; }
    public bool isFlurryActive { get; set; }
    public bool isGoogleAnalyticActive { get; set; }
    public bool isPOPActive { get; set; }
    public bool isARTActive { get; set; }
    public bool isReviewActive { get; set; }
    public bool isInviteFriendActive { get; set; }
    public bool isPromotion { get; set; }
    public string promoWebviewUrl { get; set; }

    private static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);

        // The cache is static and keyed by GameObject name, so a later object under an already
        // registered name, such as the same scene loaded again, is destroyed at once and the first
        // one is kept.
        if (SDKsOnOffManager.cache.ContainsKey(name))
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            SDKsOnOffManager.cache[name] = this.gameObject;
        }
    }

    void Start()
    {
        // Until Start runs, every flag reads false, so code that checks them earlier sees all
        // features off; promoWebviewUrl is not set here.
        isPromotionActive = true;
        isGameFeatActive = true;
        isNendActive = true;
        isiMobileActive = true;
        isFlurryActive = true;
        isGoogleAnalyticActive = true;
        isARTActive = true;
        isReviewActive = true;
        isInviteFriendActive = true;
        isPromotion = true;
        isPOPActive = true;
    }
}
