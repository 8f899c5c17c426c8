/*
 * One button per quality level; pressing it sets the render width, the Unity quality level and the
 * post-processing profile. The static Selected outline is shared by all buttons, so only the last
 * chosen button stays highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGraphics : MonoBehaviour
{
    public int id;
    public static Outline Selected;
    string[] names;
    [SerializeField]
    SetScreenRes setScreenRes;
    // Start is called before the first frame update
    void Start()
    {
        names = QualitySettings.names;
        // id indexes QualitySettings.names, so it must be below the number of quality levels.
        GetComponentInChildren<Text>().text = names[id];
        if(QualitySettings.GetQualityLevel() == id)
        {
            Selected = GetComponent<Outline>();
            Selected.enabled = true;
        }
    }

    public void Set()
    {
        
        // Level 0 renders at 60% of MenuScript.ScreenW and level 1 at 70%; any other level uses
        // the full width. For a 1920 width, id 0 asks for 1152.
        if (id == 0)
        {
            FindObjectOfType<SetScreenRes>().SetRes(MenuScript.ScreenW * 0.6f);
        }
        else if (id == 1)
        {
            FindObjectOfType<SetScreenRes>().SetRes(MenuScript.ScreenW * 0.7f);
        }
        else
        {
            FindObjectOfType<SetScreenRes>().SetRes(MenuScript.ScreenW );
        }
        // The quality level is set after the resolution. The true argument also applies settings
        // that are costly to change.
        QualitySettings.SetQualityLevel(id, true);
        // SetPostProcess rereads the quality level at the end of the frame, picking up the level
        // set just above.
        FindObjectOfType<SetPostProcess>().Refresh();
        // Selected is null before any button matches the current level, hence the check.
        if (Selected)
        {
            Selected.enabled = false;
        }
        Selected = GetComponent<Outline>();
        Selected.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
