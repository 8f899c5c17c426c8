/*
 * Shows the tutorial text for the saved game mode (default 1) on this object's Text, or destroys
 * the object when that entry is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public string[] TutorialTexts;
    
	void Start () {
        if (TutorialTexts[PlayerPrefs.GetInt("Mode", 1)] == string.Empty)
        {
            Destroy(gameObject);
        }
        else
        {
            GetComponent<Text>().text = TutorialTexts[PlayerPrefs.GetInt("Mode", 1)];
        }
	}

    public void DestroyG()
    {
        Destroy(gameObject);
    }
}
