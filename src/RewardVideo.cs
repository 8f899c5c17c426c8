/*
 * Shows an ad through MyAdsManager and maps its boolean result onto a Unity Ads ShowResult. A
 * finished ad grants money through MoneyPanelScript.AddMoney(5, 2). On enable, the object hides
 * itself when no ad is available.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardVideo : MonoBehaviour
{

    public void PressVideo()
    {
        ShowRewardedAd();
    }

    public void ShowRewardedAd()
    {
        // The callback is registered before ShowAds, so the result reaches OnAdsResult.
        MyAdsManager.Instance.SetCallback(OnAdsResult);
        MyAdsManager.Instance.ShowAds();
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                MoneyPanelScript.AddMoney(5,2);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void OnAdsResult(bool result)
    {
        HandleShowResult(result ? ShowResult.Finished : ShowResult.Failed);
    }

    /// <summary>
    /// 可见物体 防止报错
    /// </summary>
    public void OnEnable()
    {
        // Calling SetActive(false) from inside OnEnable switches the object off as soon as it is
        // enabled.
        this.gameObject.SetActive(MyAdsManager.Instance.IsAdsAvailable());
    }
}
