/*
 * A panel that hides itself and either runs the linked Share component's PressShare again or just
 * closes.
 */
using UnityEngine;

public class SharePanel : MonoBehaviour
{
    [SerializeField]
    private Share share;

    public void ShareAgain()
    {
        gameObject.SetActive(false);
        share.PressShare();
    }
    public void Later()
    {
        gameObject.SetActive(false);
    }
}
