// Stand-in for the ad network SDK behind AdsManager: it holds no ads, so nothing is ever shown.
using UnityEngine;

namespace AdNetwork
{
    public static class AdNetwork
    {
        public static void Cache()
        {
            Debug.Log("[AdNetwork] Cache: no ads to load");
        }

        // Answers at once through the callback: "adUnready".
        public static void Show(System.Action<string> onResult)
        {
            Debug.Log("[AdNetwork] Show: adUnready");
            if (onResult != null)
            {
                onResult("adUnready");
            }
        }
    }
}
