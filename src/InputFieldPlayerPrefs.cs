/*
 * Binds an input field to one integer PlayerPrefs key. The field shows the stored value or
 * DefaultValue, and each parsed edit is clamped and saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldPlayerPrefs : MonoBehaviour
{
    public string PlayerPrefname;
    public int DefaultValue;

    /// <summary>
    /// -1 disables a limit, so -1 itself cannot be used as a bound.
    /// </summary>
    public int limitUp = -1;
    public int limitDown = -1;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<InputField>().text = PlayerPrefs.GetInt(PlayerPrefname, DefaultValue).ToString();
    }


    public void ValueChanged(string s)
    {
        int a;
        // Text that does not parse, such as empty or "-", is neither saved nor reset.
        if (int.TryParse(s, out a))
        {
            if (limitUp != -1)
            {
                // For example, with limitUp 10, typing 25 writes 10 back to the field and saves
                // 10.
                if(limitUp<a)
                {
                    a = limitUp;
                    GetComponent<InputField>().text = a.ToString();
                }
            }

            if (limitDown != -1)
            {
                if (limitDown > a)
                {
                    a = limitDown;
                    GetComponent<InputField>().text = a.ToString();
                }
            }

            PlayerPrefs.SetInt(PlayerPrefname, a);
        }
    }
}
