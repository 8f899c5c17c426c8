/*
 * Fills the room name field from the saved RoomName, or with a random default from Room1 to
 * Room9999, and saves edits when Change is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomName : MonoBehaviour {
	private InputField inputField;

	private void Start() {
		inputField = GetComponent<InputField>();
		if (PlayerPrefs.HasKey("RoomName")) {
			inputField.text = PlayerPrefs.GetString("RoomName");
		} else {
			inputField.text = "Room" + Random.Range(1, 10000);
		}
	}

	public void Change() {
		PlayerPrefs.SetString("RoomName", inputField.text);
	}

	void Update() {
	}
}
