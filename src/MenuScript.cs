/*
 * Drives the main menu scene. Each Awake saves data on reloads, advances a daily counter from a
 * stored start date, seeds starting inventory, shows the saved character, and drops any Photon
 * connection; on first launch it also picks quality and resolution from system memory. A coroutine
 * then credits pending money and experience, one second apart. Shop methods turn CurrentShopType
 * into save keys and previews: hats and skins go through the character's SkinManager, while
 * chainsaws and parachutes are spawned under ItemShowPos with the character hidden. ShowMenu
 * switches panels by activating only the child whose name matches.
 */
using ControlFreak2;
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the object from the most recently loaded menu scene.
    /// </summary>
    public static MenuScript instatiate;



    /// <summary>
    /// Extra hours added to the current time before the daily check; for example 24 makes every
    /// Awake count as at least one day later.
    /// </summary>
    public int debugTime;
    public Text MenuName;
    public GameObject[] CharacterPrefabs;
    public GameObject CurrentCharacter;

    [SerializeField] private GameObject NotEnoughRamPanel, DisconnectedPanel;
    /// <summary>
    /// Static so it survives scene loads; Awake consumes it once and spawns DisconnectedPanel.
    /// </summary>
    public static bool Disconnected = false;


    public enum ShopType
    {
        Character,
        Hat,
        ChainSaw,
        Parachute,
        Skins
    }

    public ShopType CurrentShopType;
    public int selectedID, selectedcost;

    /// <summary>
    /// Static, so only the first Awake in a process skips SaveSystem.SaveToDisk; every later menu
    /// load saves.
    /// </summary>
    private static bool firstStart = true;
    private AudioSource audioSource;
    /// <summary>
    /// Filled once from Screen.currentResolution and kept across scene loads, so the first-start
    /// scaled resolutions come from that value rather than from a resolution already reduced by
    /// Screen.SetResolution.
    /// </summary>
    public static int ScreenW, ScreenH;
    public GameObject BuyButton, Donthaveenught;

    [SerializeField] private Transform ItemShowPos;
    [SerializeField] private ClothItems clothItems;


    /// <summary>
    /// Written by ChangeItem; static so the value outlives the menu scene.
    /// </summary>
    public static int ChangeItemIndex = 0;

    public string firstMenu = "Main";

    public bool OnFirst = true;

    /// <summary>
    /// Written to "inventory0" through "inventory5", in this order, when "inventory0" does not
    /// exist yet.
    /// </summary>
    public static int[] FirstStartWeapons = { 4, 11, 2, 51, 40, 21 };

    public GameObject InstagramAlert;
    public GameObject RewardAlert;



    public void GoToHudLayoutTool()
    {
        SceneManager.LoadScene("hudlayoutTool");
    }
    private void Update()
    {
        // Saves a screenshot named with a random number from 1 to 999 whenever T is pressed.
        if (Input.GetKeyDown(KeyCode.T))
        {
            ScreenCapture.CaptureScreenshot("Pic" + Random.Range(1, 1000) + ".png");
        }
    }

    private void Awake()
    {
        if (firstStart)
        {
            firstStart = false;
        }
        else
        {
            SaveSystem.SaveToDisk();
        }

        if (PlayerPrefs.GetInt("getmoreopened") == 1)
        {
            InstagramAlert.SetActive(false);
        }

        // Today's midnight in round-trip "O" format, so ParseExact below can read it back exactly.
        string todayDate = System.DateTime.Today.ToString("O");
        bool hadStartTime = false;

        // On the very first run the date is written here and read back at once, giving a gap of
        // only the hours since midnight, which stays below one day unless debugTime pushes it
        // over.
        if (!SaveSystem.HasKey("StartTime"))
        {
            SaveSystem.SetString("StartTime", todayDate);
        }
        else
        {
            hadStartTime = true;
        }

        Debug.LogError("dfsd: " + SaveSystem.GetString("StartTime"));

        System.DateTime oldDate = System.DateTime.ParseExact(SaveSystem.GetString("StartTime"), "O", System.Globalization.CultureInfo.InvariantCulture);
        System.DateTime newDate = System.DateTime.Now;

        System.TimeSpan deltaTime = new System.TimeSpan(debugTime, 0, 0);
        newDate = newDate.AddHours(deltaTime.TotalHours);


        System.TimeSpan difference = newDate - oldDate;

        Debug.Log(" Last claim was " + (long)difference.TotalHours + " hours ago.");

        // Whole days elapsed, using the absolute value so a stored date in the future also counts.
        // Example: stored yesterday at 00:00 and now 10:00 today gives 34 hours, 34/24 = 1, so
        // Daily increments and StartTime resets to today; 23 hours would give 0.
        int result = (int)(System.Math.Abs(difference.TotalHours) / 24);

        Debug.LogError("keramia " + result);

        if (result >= 1)
        {
            SaveSystem.SetInt("Daily", SaveSystem.GetInt("Daily") + 1);
            SaveSystem.SetString("StartTime", todayDate);

            // The reward alert flag is raised only while the counter, after incrementing, is below
            // 12, so only the first eleven increments can set it.
            if (SaveSystem.GetInt("Daily") < 12)
            {
                PlayerPrefs.SetInt("DailyRewardOpened", 1);
            }
        }



        instatiate = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        audioSource = GetComponent<AudioSource>();
        CFCursor.lockState = CursorLockMode.None;
        CFCursor.visible = true;
        if (OnFirst)
        {



            ShowMenu(firstMenu);
        }

        // Seeds the starting weapons only once; an existing slot 0 marks the inventory as already
        // initialized.
        if (!PlayerPrefs.HasKey("inventory" + 0))
            for (int i = 0; i < FirstStartWeapons.Length; i++)
                PlayerPrefs.SetInt("inventory" + i, FirstStartWeapons[i]);

        // Rebuilds the preview character from the saved index, defaulting to 0, and writes that
        // index back.
        ChangeCharacter(SaveSystem.GetInt("Character", 0));

        if (PhotonNetwork.connected)
        {
            print("photonDisconnect");
            PhotonNetwork.Disconnect();
        }
        // Must run before the first-start block, which scales ScreenW and ScreenH.
        if (ScreenW == 0)
        {
            var res = Screen.currentResolution;
            ScreenW = res.width;
            ScreenH = res.height;
        }

        // Runs once per install; when a StartTime already existed before this Awake, quality is
        // raised one level above the current one.
        if (!PlayerPrefs.HasKey("lbCheck"))
        {
            PlayerPrefs.SetInt("lbCheck", 1);
            if (hadStartTime)
            {
                QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() + 1);
            }
        }

        if (Disconnected)
        {
            Disconnected = false;
            Instantiate(DisconnectedPanel);
        }

        // systemMemorySize is in megabytes; for example 2048 MB is above 2000 but not 2300, so
        // level 3 is chosen. Only the two lowest tiers store a reduced resolution: 1920x1080
        // becomes 1344x756 at 70% or 1152x648 at 60%.
        if (!SaveSystem.HasKey("FirstStart"))
        {
            SaveSystem.SetInt("FirstStart", 1);
            if (SystemInfo.systemMemorySize > 2700)
            {
                QualitySettings.SetQualityLevel(5);
            }
            else if (SystemInfo.systemMemorySize > 2300)
            {
                QualitySettings.SetQualityLevel(4);
            }
            else if (SystemInfo.systemMemorySize > 2000)
            {
                QualitySettings.SetQualityLevel(3);
            }
            else if (SystemInfo.systemMemorySize > 1350)
            {
                QualitySettings.SetQualityLevel(2);
            }
            else if (SystemInfo.systemMemorySize > 1000)
            {
                QualitySettings.SetQualityLevel(1);
                PlayerPrefs.SetInt("ResW", Mathf.RoundToInt(ScreenW * 0.7f));
                PlayerPrefs.SetInt("ResH", Mathf.RoundToInt(ScreenH * 0.7f));
            }
            else
            {
                Instantiate(NotEnoughRamPanel);
                QualitySettings.SetQualityLevel(0);
                PlayerPrefs.SetInt("ResW", Mathf.RoundToInt(ScreenW * 0.6f));
                PlayerPrefs.SetInt("ResH", Mathf.RoundToInt(ScreenH * 0.6f));
            }
        }

        // Applies any stored resolution on every menu load, keeping the current fullscreen state.
        if (PlayerPrefs.HasKey("ResW"))
        {
            Screen.SetResolution(PlayerPrefs.GetInt("ResW"), PlayerPrefs.GetInt("ResH"), Screen.fullScreen);
        }


        // Started before the alert check below; the coroutine waits one second before doing
        // anything.
        StartCoroutine(MoneyAddWait());
        // The default of 0 hides the reward alert when the key was never set.
        if (PlayerPrefs.GetInt("DailyRewardOpened", 0) == 0)
        {
            RewardAlert.SetActive(false);
        }
    }

    /// <summary>
    /// Work is split by one-second waits: first an ad when showAds is 1, then pending money under
    /// "wam", then pending experience under "wax". Each key is zeroed right after crediting so the
    /// same amount is not added again on the next menu load.
    /// </summary>
    IEnumerator MoneyAddWait()
    {
        yield return new WaitForSeconds(1f);

        if (PlayerPrefs.GetInt("showAds") == 1)
        {
            PlayerPrefs.SetInt("showAds", 0);
            UnityAds.ShowDefaultAd();
        }

        int win = SaveSystem.GetInt("wam");
        if (win > 0)
        {
            MoneyPanelScript.AddMoney(win);
            SaveSystem.SetInt("wam", 0);
        }

        yield return new WaitForSeconds(1f);

        win = SaveSystem.GetInt("wax");
        if (win > 0)
        {
            MoneyPanelScript.AddXp(win);
            SaveSystem.SetInt("wax", 0);
        }

    }

    /// <summary>
    /// An id of -1 means the hat saved for the current character, read from "Hat" plus the
    /// character index, e.g. "Hat2"; nothing is shown while no character exists.
    /// </summary>
    public void ShowHat(int id)
    {
        if (id == -1)
        {
            id = SaveSystem.GetInt("Hat" + SaveSystem.GetInt("Character"));
        }
        if (CurrentCharacter != null)
        {
            CurrentCharacter.GetComponent<SkinManager>().ShowHat(id);
        }
    }

    /// <summary>
    /// Same -1 rule as ShowHat, using the per-character "Skin" key.
    /// </summary>
    public void ShowSkin(int id)
    {
        if (id == -1)
        {
            id = SaveSystem.GetInt("Skin" + SaveSystem.GetInt("Character"));
        }

        if (CurrentCharacter != null)
        {
            CurrentCharacter.GetComponent<SkinManager>().ShowSkin(id);
        }
    }

    /// <summary>
    /// Save key holding the equipped item for the current shop type. Hats and skins are stored per
    /// character, so with character 2 selected, Hat maps to "Hat2". A type outside the switch gives
    /// an empty string.
    /// </summary>
    public string SelectedPrefName
    {
        get
        {
            switch (CurrentShopType)
            {
                case ShopType.Character:
                    return "Character";
                case ShopType.Hat:
                    return "Hat" + SaveSystem.GetInt("Character");
                case ShopType.ChainSaw:
                    return "ChainS";
                case ShopType.Parachute:
                    return "Para";
                case ShopType.Skins:
                    return "Skin" + SaveSystem.GetInt("Character");
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Name prefix per shop type; only Skins includes the character index and a trailing
    /// underscore, so character 3 gives "Skinav3_".
    /// </summary>
    public string AvailablePrefName
    {
        get
        {
            switch (CurrentShopType)
            {
                case ShopType.Character:
                    return "char";
                case ShopType.Hat:
                    return "Hatav";
                case ShopType.ChainSaw:
                    return "ChainSav";
                case ShopType.Parachute:
                    return "Parav";
                case ShopType.Skins:
                    return "Skinav" + SaveSystem.GetInt("Character") + "_";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Equips and previews: the id is saved under SelectedPrefName before the preview, while
    /// ShowShopItem(int) only previews. Characters go through ChangeCharacter, which saves under
    /// "Character" itself. Chainsaws use slot 0 and parachutes slot 1 of ItemShowPos.
    /// </summary>
    public void SetShopItem(int id)
    {
        switch (CurrentShopType)
        {
            case ShopType.Character:
                ChangeCharacter(id);
                break;
            case ShopType.Hat:
                SaveSystem.SetInt(SelectedPrefName, id);
                ShowHat(id);
                break;
            case ShopType.ChainSaw:
                SaveSystem.SetInt(SelectedPrefName, id);
                ShowShopItem(clothItems.ChainSawModels[id], 0);
                break;
            case ShopType.Parachute:
                SaveSystem.SetInt(SelectedPrefName, id);
                ShowShopItem(clothItems.ParachuteModels[id], 1);
                break;
            case ShopType.Skins:
                SaveSystem.SetInt(SelectedPrefName, id);
                ShowSkin(id);
                break;
        }
    }

    public void ShowShopItem(int id)
    {
        switch (CurrentShopType)
        {
            case ShopType.Character:
                ShowCharacter(id);
                break;
            case ShopType.Hat:
                ShowHat(id);
                break;
            case ShopType.ChainSaw:
                ShowShopItem(clothItems.ChainSawModels[id], 0);
                break;
            case ShopType.Parachute:
                ShowShopItem(clothItems.ParachuteModels[id], 1);
                break;
            case ShopType.Skins:
                ShowSkin(id);
                break;
        }
    }

    /// <summary>
    /// Clears every model placed under any slot of ItemShowPos, hides the character and spawns pref
    /// under the given slot. Destroy is deferred to the end of the frame, so old models remain
    /// until then. HideShopItem restores visibility but leaves the spawned model under its slot.
    /// </summary>
    public void ShowShopItem(GameObject pref, int index)
    {
        foreach (Transform t in ItemShowPos)
        {
            if (t.childCount > 0)
            {
                foreach (Transform b in t)
                {
                    Destroy(b.gameObject);
                }
            }
        }
        CurrentCharacter.SetActive(false);
        ItemShowPos.gameObject.SetActive(true);
        Instantiate(pref, ItemShowPos.GetChild(index));
    }

    public void HideShopItem()
    {
        CurrentCharacter.SetActive(true);
        ItemShowPos.gameObject.SetActive(false);
    }

    public void Click()
    {
        audioSource.Play();
    }

    /// <summary>
    /// Mode defaults to 1 when unset. Only Multiplayers_Royale stays online and loads Lobby; every
    /// other mode disconnects, switches Photon to offline mode and loads Loading through
    /// PhotonNetwork.
    /// </summary>
    public void Play()
    {
        YAdsController.ShowFullVideo(2, "进入游戏全屏视频");

        if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
        {
            PhotonNetwork.offlineMode = false;
            SceneManager.LoadScene("Lobby");
        }
        else
        {
            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.LoadLevel("Loading");
        }
    }

    public void ChangeItem(int Index)
    {
        ChangeItemIndex = Index;
    }

    /// <summary>
    /// -1 selects the saved character. The previous instance is destroyed before a fresh copy of
    /// the prefab is spawned, so CurrentCharacter always refers to the newest preview.
    /// </summary>
    public void ShowCharacter(int Index)
    {
        if (Index == -1)
        {
            Index = SaveSystem.GetInt("Character");
        }

        if (CurrentCharacter != null)
        {
            Destroy(CurrentCharacter);
        }

        CurrentCharacter = Instantiate(CharacterPrefabs[Index]);

    }

    /// <summary>
    /// Saving before showing keeps the "Character" key in step with the preview, and the
    /// per-character hat and skin keys are built from it.
    /// </summary>
    public void ChangeCharacter(int Index)
    {
        SaveSystem.SetInt("Character", Index);
        ShowCharacter(Index);
    }

    /// <summary>
    /// Opening GetMore or DailyReward hides its alert and stores a flag, so Awake keeps the alert
    /// hidden on later loads until the daily check raises DailyRewardOpened again.
    /// </summary>
    public void ShowMenu(string menuName)
    {
        if (menuName == "GetMore")
        {
            PlayerPrefs.SetInt("getmoreopened", 1);
            InstagramAlert.SetActive(false);
        }
        if (menuName == "DailyReward")
        {
            YAdsController.ShowInsert(5, "每日奖励按钮插屏");
            PlayerPrefs.SetInt("DailyRewardOpened", 0);
            RewardAlert.SetActive(false);
        }


        // Inserts a space before each uppercase letter: "DailyReward" becomes " Daily Reward",
        // shown as "| Daily Reward |".
        string newMenuName = string.Empty;

        for (int i = 0; i < menuName.Length; i++)
        {
            if (char.IsLetter(menuName[i]) && char.IsUpper(menuName[i]))
            {
                newMenuName += " ";
            }
            newMenuName += menuName[i].ToString();
        }

        MenuName.text = "|" + newMenuName + " |";


        // Every direct child is toggled, so afterwards only children named exactly menuName are
        // active; a name with no matching child hides them all.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == menuName)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
