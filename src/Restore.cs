/*
 * Button handler for IAPManager's restore, which acts only on Apple platforms.
 */
using UnityEngine;

public class Restore : MonoBehaviour
{
    public void Click()
    {
        IAPManager.INSTANCE.RestorePurchase();
    }
}
