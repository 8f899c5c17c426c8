/*
 * Exposes one static call that shows the default Unity Ads placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

    public static void ShowDefaultAd()
    {
        Advertisement.Show();
    }
}
