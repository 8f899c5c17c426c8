/*
 * Press loads the scene named Ingame 1 by name, so that scene must be in the build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RefletionG : MonoBehaviour {
	private bool enab = true;

	// Use this for initialization
	void Start () {
		
	}

	public void Press() {
		SceneManager.LoadScene("Ingame 1");
	}
}
