using UnityEngine;

public class UnityAds : MonoBehaviour {

    /// <summary>
    /// Does nothing, so callers never get an ad.
    /// </summary>
    public static void ShowDefaultAd()
    {
    }
}
