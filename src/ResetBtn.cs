/*
 * When the Reset button is pressed through CF2Input, asks YAdsController for a rewarded video and
 * an interstitial, then loads the Reset scene.
 */
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetBtn : MonoBehaviour {

	void Update() {
		if (CF2Input.GetButtonDown("Reset")) {
            YAdsController .ShowVideo(1,"刷新按钮激励视屏");
            YAdsController.ShowInsert(3, "刷新按钮插屏");
            SceneManager.LoadScene("Reset");
		}
	}
}
