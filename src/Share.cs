/*
 * Destroys its own game object on Awake, so none of its serialized share settings are used.
 */
using UnityEngine;
using UnityEngine.UI;

public class Share : MonoBehaviour
{
    [SerializeField]
    GameObject SharePanel;
    [SerializeField]
    Texture2D ShareImage;
    [SerializeField]
    string ShareText;
    private bool added;
    [SerializeField]
    int reward = 10;
    void Awake()
    {
        Destroy(gameObject);
    }

    public void PressShare()
    {
    }
}
