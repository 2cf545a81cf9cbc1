using TelriNex.Event;
using UnityEngine;

/// <summary>
/// Wraps the ad network as a single persistent object; each result of showing an ad
/// ("onAdDismissed", "adUnready", "onAdFailed", "onAdClick") is sent on under EventDefine.Ads.
/// </summary>
public class AdsManager : MonoBehaviour
{
    static AdsManager manager;
    public static AdsManager Instance
    {
        get
        {
            if (manager == null)
            {
                manager = new GameObject("AdsManager").AddComponent<AdsManager>();
            }
            return manager;
        }
    }

    public void Awake()
    {
        if (manager == null)
        {
            manager = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (manager != this)
        {
            Destroy(gameObject);
        }
    }

    public void CacheAds()
    {
        AdNetwork.AdNetwork.Cache();
    }

    public void ShowAds()
    {
        AdNetwork.AdNetwork.Show(OnAdResult);
    }

    void OnAdResult(string result)
    {
        EventRegister<string>.Dispatch(EventDefine.Ads, result);
    }
}
