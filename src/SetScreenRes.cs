/*
 * Drives the screen resolution from a slider that holds a fraction of MenuScript.ScreenW. It keeps
 * the MenuScript aspect ratio, saves the result to PlayerPrefs and shows the current resolution as
 * text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScreenRes : MonoBehaviour
{
    [SerializeField]
    Slider slider;
    [SerializeField]
    Text text;
    private void Start()
    {
        // Starts the slider at the display's current width as a fraction of ScreenW.
        slider.value = (float)Screen.currentResolution.width / MenuScript.ScreenW;
    }
    public void SetSlider()
    {
        int resW = Mathf.RoundToInt(MenuScript.ScreenW * slider.value);
        // Width has a floor of 400 pixels. The slider is moved back to match, so the UI shows what
        // was applied.
        if(resW < 400)
        {
            resW = 400;
            slider.value = (float)resW / MenuScript.ScreenW;
        }
        // Height follows the ScreenW:ScreenH ratio: with 1920x1080 and a slider at 0.6, width is
        // 1152 and height is 648.
        int resH = Mathf.RoundToInt(resW * ((float)MenuScript.ScreenH / MenuScript.ScreenW));
        Screen.SetResolution(resW, resH, Screen.fullScreen);
        // Saved as "ResW" and "ResH" for later runs to read.
        PlayerPrefs.SetInt("ResW", resW);
        PlayerPrefs.SetInt("ResH", resH);
    }
    private void Update()
    {
        text.isProcess = true;
        text.text = Screen.currentResolution.width.ToString() + "X" + Screen.currentResolution.height;
        text.isProcess = false;
    }
    /// <summary>
    /// Takes a width in pixels, turns it into a slider fraction, and applies it through the same
    /// path as a slider change.
    /// </summary>
    public void SetRes(float value)
    {
        slider.value = value / MenuScript.ScreenW;
        SetSlider();
    }
}
