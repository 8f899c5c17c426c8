/*
 * Runs each time the end-of-match screen is enabled. It hides the listed objects and every end
 * text and turns off the crosshair. It then picks one end text based on mode and outcome, fills in
 * kills, record or place, and adds rewards to the saved "wam" and "wax" counters. Mode 3 compares
 * kills against a saved record, mode 2 shows no text and grants nothing, and other modes rank the
 * player: offline from the player counter, online by death times. The public methods are button
 * handlers that leave the match by loading another scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndScreenGui : MonoBehaviour
{

    /// <summary>
    /// Objects switched off as soon as the end screen appears.
    /// </summary>
    [SerializeField]
    private GameObject[] Hides;

    public static int pcgcount = 0;

    /// <summary>
    /// Result panels by index: 0 new record, 1 record not beaten, 2 win, 3 placed; each writes to
    /// child 0 and, except the win panel, child 1.
    /// </summary>
    [SerializeField]
    private Transform[] EndTexts;

    [SerializeField]
    private AudioClip WinGong;

    void OnEnable()
    {



        foreach (GameObject go in Hides)
        {
            go.SetActive(false);
        }

        PlayerCounterGui PlayerCounter = FindObjectOfType<PlayerCounterGui>();
        KillCounterGui killCounter = FindObjectOfType<KillCounterGui>();

        foreach (var obj in EndTexts)
        {
            obj.gameObject.SetActive(false);
        }

        IngameManager.instance.Camera.IsCrosshairEnabled = false;

        if (PlayerPrefs.GetInt("Mode", 1) == 3)
        {
            int record = SaveSystem.GetInt("infinityrecord", 0);
            // The comparison is strictly greater, so equalling the record keeps it and shows panel
            // 1; both panels show this run's kills over the previous record.
            if (killCounter.count > record)
            {
                SaveSystem.SetInt("infinityrecord", killCounter.count);

                var tr = EndTexts[0];

                tr.gameObject.SetActive(true);

                tr.GetChild(0).GetComponent<Text>().text = killCounter.count + " kills!";
                tr.GetChild(1).GetComponent<Text>().text = record + " kills!";
            }
            else
            {
                var tr = EndTexts[1];

                tr.gameObject.SetActive(true);

                tr.GetChild(0).GetComponent<Text>().text = killCounter.count + " kills!";
                tr.GetChild(1).GetComponent<Text>().text = record + " kills!";
            }

            // Integer division happens before rounding, so 7 kills add 3 to "wam" and 70 to "wax".
            SaveSystem.SetInt("wam", SaveSystem.GetInt("wam") + Mathf.RoundToInt(killCounter.count / 2));
            SaveSystem.SetInt("wax", SaveSystem.GetInt("wax") + Mathf.RoundToInt(killCounter.count * 10));


        }
        else
        {
            if (PlayerPrefs.GetInt("Mode", 1) != 2)
            {
                int extraxp = 0;
                int place = 0;


                //offline
                if (PhotonNetwork.offlineMode)
                {
                    // Offline, a win gives place 0; otherwise the player counter's count is used
                    // as the place, shown later as place + 1.
                    if (PlayerCounter.win)
                    {
                        place = 0;
                    }
                    else
                    {
                        place = PlayerCounter.count;
                    }

                }
                else
                {
                    Dictionary<int, int> deaths = IngameManager.instance.DeathTimes;

                    int mydeath = 0;
                    int[] keys = IngameManager.instance.PlayerIDs;
                    int[] vals = new int[keys.Length];


                    // Each player gets a death time, or the current server time if none is
                    // recorded, so players still alive sort after every death.
                    for (int i = 0; i < keys.Length; i++)
                    {
                        int time;
                        if (deaths.TryGetValue(keys[i], out time))
                            vals[i] = time;
                        else
                            vals[i] = PhotonNetwork.ServerTimestamp;

                        if (PhotonNetwork.player.ID == keys[i])
                            mydeath = vals[i];
                    }

                    System.Array.Sort(vals);


                    string x = string.Empty;
                    for (int i = 0; i < vals.Length; i++)
                        x = x + vals[i] + ", ";

                    Debug.LogError("Pokalac: " + mydeath + " to: " + x);


                    // Place counts how many sorted times come after the local player's: deaths at
                    // 100 and 200, mine at 300 and a survivor at 500 give [100,200,300,500], place
                    // 1, shown as #2.
                    for (int i = vals.Length - 1; i >= 0 && vals[i] != mydeath; i--)
                    {
                        place++;
                    }




                }


                // Place 0 is the win case: gong, win panel, 3 bonus points and a buffered
                // ShowWinner call that players joining later also receive.
                if (place == 0)
                {
                    Instantiate(IngameManager.instance.WinGong);

                    var tr = EndTexts[2];

                    tr.gameObject.SetActive(true);

                    tr.GetChild(0).GetComponent<Text>().text = killCounter.count + " kills!";
                    extraxp = 3;

                    // The multiplayer win tally only grows online and when the manager marks the
                    // win as valid.
                    if (!PhotonNetwork.offlineMode && IngameManager.instance.isValidWin)
                    {
                        SaveSystem.SetInt("multirecord", SaveSystem.GetInt("multirecord", 0) + 1);
                    }

                    IngameManager.instance.GetComponent<PhotonView>().RPC("ShowWinner", PhotonTargets.AllBuffered, PhotonNetwork.playerName);

                    if (!PhotonNetwork.offlineMode)
                        GetComponent<Image>().raycastTarget = false;


                }
                else
                {
                    GuiManager.instance.EndScreenHider();

                    Debug.LogError((PhotonNetwork.ServerTimestamp - IngameManager.instance.StartTime) / 1000f);
                    // The bonus needs more than 100 s of server time, e.g. 125000 ms gives 125; it
                    // is 2 points, or 3 for places #2 and #3.
                    if (((PhotonNetwork.ServerTimestamp - IngameManager.instance.StartTime) / 1000f) > 100f)
                    {
                        extraxp = 2;
                        if (place + 1 < 4)
                            extraxp = 3;
                    }

                    var tr = EndTexts[3];

                    tr.gameObject.SetActive(true);

                    tr.GetChild(0).GetComponent<Text>().text = "#" + (place + 1);
                    tr.GetChild(1).GetComponent<Text>().text = killCounter.count + " kills!";
                }
                if (PhotonNetwork.offlineMode)
                {
                    // Offline rewards: 7 kills with 3 bonus add 3 + 3 = 6 to "wam" and (7 + 3) *
                    // 10 = 100 to "wax".
                    SaveSystem.SetInt("wam", SaveSystem.GetInt("wam") + Mathf.RoundToInt(killCounter.count / 2) + extraxp);
                    SaveSystem.SetInt("wax", SaveSystem.GetInt("wax") + Mathf.RoundToInt((killCounter.count + extraxp) * 10));

                }
                else
                {
                    // Online kills count double: 5 kills as winner add 13 to "wam" and 130 to
                    // "wax".
                    SaveSystem.SetInt("wam", SaveSystem.GetInt("wam") + Mathf.RoundToInt(killCounter.count * 2) + extraxp);
                    SaveSystem.SetInt("wax", SaveSystem.GetInt("wax") + Mathf.RoundToInt((killCounter.count * 2 + extraxp) * 10));
                }

            }
        }

        if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
        {
            // In royale mode the kill cam is switched on 2.5 seconds after the screen opens.
            StartCoroutine(KillCamdelay());
        }

 
        YAdsController.ShowInsert(6, "胜利失败界面插屏");
        YAdsController.ShowFullVideo(1, "胜利失败界面全屏视频");
    }

    /// <summary>
    /// Seconds that delayedReset waits before loading the scene named by LoadLevel.
    /// </summary>
    public int Delay = 6;

    IEnumerator delayedReset()
    {
        yield return new WaitForSeconds(Delay);

        SceneManager.LoadScene(LoadLevel);

    }

    IEnumerator KillCamdelay()
    {
        yield return new WaitForSeconds(2.5f);

        IngameManager.instance.KillCamOn();
    }


    public string LoadLevel = "Menu";

    /// <summary>
    /// Loads the scene named "Reset" after the two controller calls.
    /// </summary>
    public void Reset()
    {

        YAdsController.ShowVideo(1, "刷新按钮激励视屏");
        YAdsController.ShowInsert(3, "刷新按钮插屏");

        SceneManager.LoadScene("Reset");
    }

    public void Menu()
    {
        YAdsController.ShowInsert(1, "返回菜单展示插屏");

        // Leaves the room, disconnects, then loads build index 0 through Photon's level loading.
        PhotonNetwork.LeaveRoom(true);
        PhotonNetwork.Disconnect();
        PhotonNetwork.LoadLevel(0);

    }



}
