// Stand-in for the publisher's channel SDK (IAPHelper): the store is open; commits are only logged, no payment.
using UnityEngine;

public class IAPHelper
{
    public static IAPHelper inst;
    public bool AllowIAP;

    public static void Create()
    {
        if (inst == null)
            inst = new IAPHelper();
    }

    public void Request_IAPFlag()
    {
        AllowIAP = true;
    }

    public void Request_CommitIAP(string productId)
    {
        Debug.Log("IAPHelper: commit " + productId);
    }
}
