/*
 * Exposes the most recently awakened instance statically so other code can post messages, each a
 * fresh copy of a text prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventDisp : MonoBehaviour
{

    [SerializeField]
    private GameObject TextPref;

    public static EventDisp instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowEvent(string text)
    {
        GameObject obj = Instantiate(TextPref, transform);

        obj.SetActive(true);
        // Newest message goes first in child order, ahead of older ones.
        obj.transform.SetAsFirstSibling();

        obj.GetComponent<Text>().text = text;
    }
}
