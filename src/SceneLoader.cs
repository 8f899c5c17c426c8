/*
 * Draws a bottom-left box whose Next and Back buttons step through build scenes 1 to the last,
 * wrapping around and skipping index 0.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {

	void OnGUI()
	{

        GUI.Box(new Rect(10, Screen.height-100, 100, 90), "Change Scene");

        if (GUI.Button(new Rect(20, Screen.height-70, 80, 20), "Next"))
		{
			LoadNextScene();
		}
		if (GUI.Button(new Rect(20, Screen.height-40, 80, 20), "Back"))
		{
			LoadPreScene();
		}	
	}

	void LoadPreScene()
	{
		int prevScene = Application.loadedLevel - 1;
		// Back from scene 1 wraps to the last index. For example, levelCount 5 gives 4.
		if (prevScene < 1)
		{
			prevScene = Application.levelCount - 1;
		}
		Application.LoadLevel(prevScene);
	}
	void LoadNextScene()
	{
		int nextScene = Application.loadedLevel + 1;
		// With levelCount 5, Next from index 4 wraps to 1, never to 0.
		if (nextScene >= Application.levelCount)
		{
				nextScene = 1;
		}

		Application.LoadLevel(nextScene);
	}
}
