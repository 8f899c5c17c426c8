/*
 * UI hook that buys its configured product through IAPManager. If a price Text is wired, it shows
 * that product's localized store price at Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAP_Button : MonoBehaviour
{
    [SerializeField]
    private Text Price;

    [SerializeField]
    string ProductID = string.Empty;

    public void Buy()
    {
        Debug.Log("BUUUY");
        IAPManager.BUY_S(ProductID);
    }

    void Start()
    {
        if (Price)
        {
            IAPManager.MyProduct _product = IAPManager.GetProduct(ProductID);
            // Needs OnInitialized to have linked the product's store data before this Start runs.
            Price.text = _product.localizedPriceString;
        }
    }
}
