/*
 * Keeps an input field in step with the saved player name, creating a random name and a four-digit
 * ID the first time no name is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldName : MonoBehaviour
{
    private InputField inf;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("yourname"))
        {
            PlayerPrefs.SetString("yourID", Random.Range(1000, 9999).ToString());
            PlayerPrefs.SetString("yourname", "Player" + Random.Range(1, 9999));
        }

        inf = GetComponent<InputField>();
        inf.text = PlayerPrefs.GetString("yourname");
    }


    public void OnValueChanged(string s)
    {
        // Saves the field's current text rather than the passed argument.
        PlayerPrefs.SetString("yourname", inf.text);
    }
}
