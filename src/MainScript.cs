/*
 * Shows the chosen game mode on the menu. Start makes sure an object named AndroidCallUnity with a
 * YAdsController exists, then reads the saved mode index and passes it to SetModeElements, which
 * turns on only that mode's element group and writes its name and, for modes 2, 3 and 5, its saved
 * record. NextSelectMode shows an insert through YAdsController, advances the saved index and
 * refreshes the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainScript : MonoBehaviour
{
	[System.Serializable]
	public class Elements
	{
		public GameObject[] e;
		public void SetActive(bool b)
		{
			for (int i = 0; i < e.Length; i++) {
				e [i].SetActive (b);
			}
		}
	}
	public Elements[] ModeElements;
	public Text GameModeText;
	public Text RecordText;
	public Button StartBtn;
	/// <summary>
	/// Indexed by the saved mode id alongside ModeElements; Start replaces these names.
	/// </summary>
	string[] modes = new string[] { "Player vs AI", "Battle Royale", "RocketRide", "Infinity Battle", "Building", "Online" };
	public GameObject OnlineAlert;
	void Start()
	{
		if (!GameObject.Find ("AndroidCallUnity")) {
			GameObject callbacks = new GameObject();
			callbacks.name = "AndroidCallUnity";
			callbacks.AddComponent<YAdsController>();
		}
		modes = new string[] { "玩家对决机器人", "大逃杀", "", "无尽之战", "建筑", ""};
		if (!PlayerPrefs.HasKey ("Mode")) {
			PlayerPrefs.SetInt ("Mode", 5);
			PlayerPrefs.SetInt ("Mode", 1);
		}
		int id = PlayerPrefs.GetInt ("Mode", 1);
		SetModeElements (id);
	}
	void SetModeElements(int id)
	{
		for (int i = 0; i < ModeElements.Length; i++) {
			ModeElements [i].SetActive (false);
		}
		// Every group is switched off first, so id must be a valid index into both ModeElements
		// and modes.
		ModeElements [id].SetActive (true);
		GameModeText.isProcess = true;
		GameModeText.text = "GameMode: " + modes [id];
		GameModeText.text = "模式: " + modes [id];
		GameModeText.isProcess = false;
		RecordText.isProcess = true;
		if (id == 2) {
			RecordText.text = "Record: " + SaveSystem.GetInt ("rocketrecord") + " Score";
			RecordText.text = "记录: " + SaveSystem.GetInt ("rocketrecord") + " 分";
		} else if (id == 3) {
			RecordText.text = "Record: " + SaveSystem.GetInt ("infinityrecord") + " Kills";
			RecordText.text = "记录: " + SaveSystem.GetInt ("infinityrecord") + " 击杀";
		} else if (id == 5) {
			RecordText.text = "Record: " + SaveSystem.GetInt ("multirecord") + " Wins";
			RecordText.text = "记录: " + SaveSystem.GetInt ("multirecord") + " 胜利";
		}
		RecordText.isProcess = false;
	}
	public void NextSelectMode()
	{
		YAdsController.ShowInsert (4, "模式切换插屏");
		int i = PlayerPrefs.GetInt ("Mode", 1);
		// Cycling skips 2 and wraps to 0 at 5 or at the array end, so from 1 it goes to 3, then 4,
		// then 0.
		i++;
		if (i == 2) {
			i = 3;
		}
		if (i == modes.Length || i == 5) {
			i = 0;
		}
		PlayerPrefs.SetInt ("Mode", i);
		SetModeElements (i);
	}
}
