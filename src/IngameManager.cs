/*
 * Runs one match scene. On wake it picks online or offline play from the saved mode and collects
 * weapon spawn positions. In the storm modes it also sets up the shrinking storm cylinder, the
 * drop-plane camera, and timed jobs that spawn loot and show the jump button; in the other mode it
 * spawns the player at once. Start shares a start timestamp and a random seed through room custom
 * properties, and OnPhotonCustomRoomPropertiesChanged applies them, so clients centre and time the
 * storm alike. Update derives the remaining time from server time and shrinks the cylinder in
 * stepped phases. After death the kill cam follows the killer or another living character, and
 * NextCam and PrevCam cycle through the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoverShooter;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Random = UnityEngine.Random;

public class IngameManager : MonoBehaviour
{
    public ThirdPersonCamera Camera;

    public Text TimeText;

    public Transform Plane;
    
    /// <summary>
    /// Static copy of the serialized stromImage, set in Awake in storm modes only, so that the
    /// static StormImageState can reach it.
    /// </summary>
    private static GameObject StromImage;
    public static IngameManager instance;
    [SerializeField] private GameObject stromImage;
    /// <summary>
    /// Storm centre with y forced to 0, so isOnStorm measures horizontal distance only.
    /// </summary>
    public static Vector3 StormOrigin;

    public static bool isBattleRoyale;
    public Transform MapCenter;
    public Transform StormCylinder;
    /// <summary>
    /// Current storm diameter in scale units, rewritten every frame by Update; isOnStorm uses half
    /// of it as the radius.
    /// </summary>
    public static float CylinderSize;
    /// <summary>
    /// Starting x scale of the cylinder, the base that Update's shrink factor multiplies.
    /// </summary>
    private float CylinderFullSize;
    private Vector3 CylinderScale;
    /// <summary>
    /// Seconds left in the match; Awake stores the full length here, then Update recomputes it from
    /// fullTime and server time.
    /// </summary>
    public float GameTime;
    /// <summary>
    /// Match length in seconds, from Awake or from a "GameTime" room property given in minutes.
    /// </summary>
    private float fullTime;
    public float TilingX = 450;

    /// <summary>
    /// Scales the storm radius in isOnStorm; a value below 1 counts a point as in the storm
    /// slightly inside the visible edge.
    /// </summary>
    public float RadiusFix = 0.99f;

    //Jump
    public GameObject[] ShowWhenJump;

    public UnityEvent JumpEvent;

    [SerializeField] private GameObject JumpButton;

    private PhotonView photonView;
    private int startTime;

    public static Transform myPlayer;

    public Image Scope;
    public Transform pivot;
    public static Transform AiTarget;
    public ClothItems clothItems;

    public GameObject ParachuteModelPrefab;

    public Terrain terrain;

    private Vector3[] WeaponSpawnPoints;

    public List<Transform> PickUpWeapons = new List<Transform>();
    public Dictionary<int, Material> PickUpWeaponMats = new Dictionary<int, Material>();
    public List<Transform> CharactersforAim = new List<Transform>();

    [SerializeField] private GameObject KillCamDisp;

    [SerializeField] private AutoCam VehicleAutoCamera;
    public GameObject FallingTrail;

    /// <summary>
    /// Player ID to server timestamp, added for players who disconnect before they have jumped.
    /// </summary>
    public Dictionary<int, int> DeathTimes = new Dictionary<int, int>();

    public AudioSource ambient;
    private CharacterMotor KillCamCharacter;

    public GameObject WinGong;

    public GameObject FireButton;
    /// <summary>
    /// Fire button state saved when the scope opens and restored when it closes.
    /// </summary>
    private bool lastfireActive;

    public int[] PlayerIDs;

    public Dictionary<int, Transform> CharacterOwners = new Dictionary<int, Transform>();
    public List<CharacterMotor> CharacterMotors = new List<CharacterMotor>();

    /// <summary>
    /// When a player disconnects, only IDs missing from this list reduce the player counter and get
    /// a death time.
    /// </summary>
    public List<int> Jumped = new List<int>();

    private Vector3 CamOriginPos;
    public Transform SpawnHelper;
    /// <summary>
    /// One reusable path object, created in Awake, that RandomPoint fills for each candidate point.
    /// </summary>
    NavMeshPath path;
    /// <summary>
    /// Set once the "sw" room property is seen; SpawnWeapons then stops, so loot spawns only once
    /// per room.
    /// </summary>
    bool spawnedWeapons;

    /// <summary>
    /// Winner name from the ShowWinner RPC, held until KillCamOn can show it; empty means no winner
    /// yet.
    /// </summary>
    string winner = string.Empty;
    /// <summary>
    /// Last state applied to the storm overlay, so SetActive is called only when the state changes.
    /// </summary>
    private static bool stormState;
    private PlayerCounterGui playerCounterGui;

    /// <summary>
    /// Called from the jump button, and directly by Awake outside the storm modes.
    /// </summary>
    public void JumpBtnPress()
    {
        for (int i = 0; i < ShowWhenJump.Length; i++)
        {
            if (ShowWhenJump[i] != null)
            {
                ShowWhenJump[i].SetActive(true);
            }
        }

        PlayerCamera();
        JumpEvent.Invoke();

        Random.Range(0f, 5f);

        // Four saved SaveSystem values travel as instantiation data; two of the keys include the
        // saved character index.
        object[] data = new object[]
        {
			SaveSystem.GetInt("Hat" + SaveSystem.GetInt("Character")), SaveSystem.GetInt("ChainS"),
            SaveSystem.GetInt("Para"),SaveSystem.GetInt("Skin"+ SaveSystem.GetInt("Character"))
        };

        // The prefab name is "Player" plus the saved character index, and the character spawns one
        // unit below the plane.
        myPlayer =
            PhotonNetwork.Instantiate("Player" + SaveSystem.GetInt("Character"), Plane.position + Vector3.down,
                    Quaternion.identity,
                    0,
                    data)
                .transform;
    }


    /// <summary>
    /// Set true in Start when an online room begins with more than one player.
    /// </summary>
    public bool isValidWin;
    public LayerMask lm2;

    /// <summary>
    /// Counts one-second Check ticks with fewer than two players; it is never reset, so the ticks
    /// need not be consecutive.
    /// </summary>
    private int CheckNum;

    /// <summary>
    /// Chooses whom the camera follows after the local player dies. If nobody suitable is found,
    /// the camera and display stay unchanged.
    /// </summary>
    public void KillCamOn()
    {

        // A killerID of -1 skips the killer search and goes straight to the fallback.
        var killerID = myPlayer.GetComponent<CharacterHealth>().killerID;
        if (killerID != -1)
        {
            foreach (var characterMotor in CharacterMotors)
            {
                if (characterMotor.photonView.owner.ID == killerID)
                {
                    // Leaves without assigning when the killer is dead or is this client, so the
                    // fallback below picks the first living character not owned by this client.
                    if (!characterMotor.IsAlive ||
                        characterMotor.photonView.owner.ID == PhotonNetwork.player.ID) break;
                    KillCamCharacter = characterMotor;
                    break;
                }
            }
        }

        if (!KillCamCharacter)
        {
            foreach (var characterMotor in CharacterMotors)
            {
                if (!characterMotor.IsAlive || characterMotor.photonView.owner.ID == PhotonNetwork.player.ID)
                    continue;

                KillCamCharacter = characterMotor;
                break;
            }
        }

        if (KillCamCharacter)
        {
            Camera.Target = KillCamCharacter;
            Camera.isKillCam = true;
            KillCamDisp.SetActive(true);
            KillCamDisp.GetComponent<Text>().text = KillCamCharacter.photonView.owner.NickName;
            // Starts a new watcher each time a target is found.
            StartCoroutine(AliveCheck());

            EndScreenGui endScreenGui = FindObjectOfType<EndScreenGui>();
            if (endScreenGui)
            {
                endScreenGui.GetComponent<Animator>().enabled = true;
            }

            // A winner announced while the kill cam was still off is shown now.
            if (winner != string.Empty)
            {
                Instantiate(WinGong);
                GuiManager.instance.ShowWinner(winner);
            }
        }
    }

    /// <summary>
    /// Every 3 seconds, moves to the next living character if the followed one has died; it never
    /// stops once started.
    /// </summary>
    IEnumerator AliveCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            if (KillCamCharacter)
            {
                if (!KillCamCharacter.IsAlive)
                {
                    NextCam();
                }
            }
        }
    }

    /// <summary>
    /// Finds the current index, then tests the following Count-1 indexes with wrap-around. For
    /// example, with Count 4 and current index 2 it tries 3, 0, 1. With index -1 it tries 0 to
    /// Count-2.
    /// </summary>
    public void NextCam()
    {
        int index = -1;
        for (int i = 0; i < CharacterMotors.Count; i++)
        {
            if (CharacterMotors[i] == KillCamCharacter)
            {
                index = i;
                break;
            }
        }

        // Cleared first, so a failed search leaves it null and the camera keeps its previous
        // target.
        KillCamCharacter = null;
        for (int i = 1; i < CharacterMotors.Count; i++)
        {
            int next = index + i;
            if (next > CharacterMotors.Count - 1)
            {
                next -= CharacterMotors.Count;
            }

            if (CharacterMotors[next].IsAlive)
            {
                KillCamCharacter = CharacterMotors[next];
                break;
            }
        }

        if (KillCamCharacter)
        {
            Camera.Target = KillCamCharacter;
            KillCamDisp.GetComponent<Text>().text = KillCamCharacter.photonView.owner.NickName;
        }
    }

    /// <summary>
    /// Mirror of NextCam that walks backwards. For example, with Count 4 and current index 2 it
    /// tries 1, 0, 3.
    /// </summary>
    public void PrevCam()
    {
        int index = -1;
        for (int i = 0; i < CharacterMotors.Count; i++)
        {
            if (CharacterMotors[i] == KillCamCharacter)
            {
                index = i;
                break;
            }
        }

        KillCamCharacter = null;
        for (int i = 1; i < CharacterMotors.Count; i++)
        {
            int prev = index - i;
            if (prev < 0)
            {
                prev += CharacterMotors.Count;
            }

            if (CharacterMotors[prev].IsAlive)
            {
                KillCamCharacter = CharacterMotors[prev];
                break;
            }
        }

        if (KillCamCharacter)
        {
            Camera.Target = KillCamCharacter;
            KillCamDisp.GetComponent<Text>().text = KillCamCharacter.photonView.owner.NickName;
        }
    }

    /// <summary>
    /// Hands the view to the AutoCam that follows the entered vehicle, parenting the player camera
    /// under the AutoCam's first child.
    /// </summary>
    public void VehicleCamera()
    {
        VehicleAutoCamera.gameObject.SetActive(true);
        Camera.enabled = false;
        Camera.transform.SetParent(VehicleAutoCamera.transform.GetChild(0));
        Camera.GetComponent<UnityEngine.Camera>().fieldOfView = 60;

        GetComponent<MSSceneControllerFree>().enabled = true;
        VehicleAutoCamera.Target = VehicleEnter.EnterableVehicle.transform;
        VehicleAutoCamera.gameObject.SetActive(true);

        StartCoroutine(VWait());
    }

    /// <summary>
    /// After 0.1 seconds, places the camera 4 units behind that child, tilted down 7.4 degrees.
    /// </summary>
    IEnumerator VWait()
    {
        yield return new WaitForSeconds(0.1f);
        Camera.transform.localPosition = new Vector3(0, 0, -4);
        Camera.transform.localRotation = Quaternion.Euler(7.4f, 0, 0);
    }

    /// <summary>
    /// Reverses VehicleCamera: unparents and re-enables the player camera and turns off the vehicle
    /// camera and scene controller.
    /// </summary>
    public void PlayerCamera()
    {
        Camera.transform.SetParent(null);
        Camera.enabled = true;

        VehicleAutoCamera.gameObject.SetActive(false);
        GetComponent<MSSceneControllerFree>().enabled = false;
    }

    /// <summary>
    /// Forces the fire button on while the scope is open, then restores whatever state it had
    /// before.
    /// </summary>
    public void ScopeSetActive(bool b)
    {
        if (b)
        {
            lastfireActive = FireButton.activeSelf;
            FireButton.SetActive(true);
        }
        else
            FireButton.SetActive(lastfireActive);

        Scope.gameObject.SetActive(b);
    }

    void Awake()
    {
        path = new NavMeshPath();

        CamOriginPos = Camera.transform.position;

        // The Mode default is 1. Only Multiplayers_Royale stays online; every other mode
        // disconnects and plays in an offline room.
        if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
        {
            PhotonNetwork.offlineMode = false;
        }
        else
        {
            PhotonNetwork.Disconnect();
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.CreateRoom("fde");
        }

        // Online without a PlayerNetwork instance, the scene returns to the lobby before instance
        // or anything else is set.
        if (!PhotonNetwork.offlineMode)
            if (!PlayerNetwork.Instance)
            {
                SceneManager.LoadScene("Lobby");
                return;
            }

        instance = this;

        // Spawn markers are reduced to their positions and destroyed, so only the Vector3 array
        // remains.
        WeaponSpawnPoint[] weaponSpawnPoints = FindObjectsOfType<WeaponSpawnPoint>();

        WeaponSpawnPoints = new Vector3[weaponSpawnPoints.Length];

        for (int i = 0; i < weaponSpawnPoints.Length; i++)
        {
            WeaponSpawnPoints[i] = weaponSpawnPoints[i].transform.position;
            Destroy(weaponSpawnPoints[i].gameObject);
        }


        if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Singleplayer || PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
        {
            StromImage = stromImage;
            stormState = false;

            isBattleRoyale = true;

            StormOrigin = StormCylinder.position;
            StormOrigin.y = 0;

            // Match length is 720 s in online royale, otherwise the saved minutes times 60
            // (default 8 gives 480 s); online, a "GameTime" room property overrides both.
            if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
            {
                GameTime = 720; //12m
            }
            else
                GameTime = PlayerPrefs.GetInt("gametime", 8) * 60;
            
            if (!PhotonNetwork.offlineMode)
            {
                if (PhotonNetwork.room != null)
                {
                    if (PhotonNetwork.room.CustomProperties.ContainsKey("GameTime"))
                    {
                        GameTime = (int) PhotonNetwork.room.CustomProperties["GameTime"] * 60;
                    }
                }
            }

            fullTime = GameTime;

            // Scale is cached so that Update changes only x and z and keeps the original height.
            CylinderScale = StormCylinder.localScale;
            CylinderSize = StormCylinder.localScale.x;
            CylinderFullSize = CylinderSize;

            StormCylinder.gameObject.SetActive(true);


            // While the player rides the plane, the camera sits on the pivot 38.4 units back.
            Camera.transform.SetParent(pivot);
            Camera.transform.localPosition = new Vector3(0, 0, -38.4f);
            Camera.transform.localRotation = Quaternion.identity;

            StartCoroutine(SpawnWeapons());
            StartCoroutine(JumpButtonShow());
        }
        else
        {
            // Modes without a storm remove the timer, plane and cylinder and spawn the player at
            // once.
            Destroy(TimeText.gameObject);
            Destroy(Plane.gameObject);

            JumpBtnPress();
            isBattleRoyale = false;
            Destroy(StormCylinder.gameObject);
        }

        FindObjectOfType<SpawnEnemies>().Init(myPlayer);
    }

    /// <summary>
    /// Every 0.5 seconds, shows the jump button once the terrain height under the plane, plus the
    /// terrain's y, is above -10 and no local player exists. It never hides the button.
    /// </summary>
    IEnumerator JumpButtonShow()
    {
        print(Time.time);
        var terrain = FindObjectOfType<Terrain>();
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (terrain.SampleHeight(Plane.position) + terrain.GetPosition().y > -10)
            {
                if (!myPlayer)
                {
                    JumpButton.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Makes up to 1000 tries. Each picks a random point within range of center and snaps it to the
    /// nav mesh within 200 units. The point is accepted only if it lies above y -5 and has a
    /// complete path to SpawnHelper. If every try fails, it returns Vector3.zero and false.
    /// </summary>
    public bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 1000; i++)
        {
            NavMeshHit hit;
            if (NavMesh.SamplePosition(center + Random.insideUnitSphere * range, out hit, 200,
                NavMesh.AllAreas))
            {
                if (hit.position.y > -5 &&
                    NavMesh.CalculatePath(hit.position, SpawnHelper.position,
                        NavMesh.AllAreas, path))
                {
                    if (path.status == NavMeshPathStatus.PathComplete)
                    {
                        result = hit.position;
                        return true;
                    }
                }
            }
        }

        result = Vector3.zero;
        return false;
    }

    public Vector3 GetRandomPoint()
    {
        Vector3 rp;
        // The success flag is ignored, so a failed search yields Vector3.zero as the spawn
        // position.
        RandomPoint(transform.position, 1000, out rp);
        return rp;
    }


    /// <summary>
    /// Makes up to 5 passes, 3 s apart; only the master client spawns. The master first publishes
    /// "sw" so that other clients stop. It then places 60 items at random nav-mesh points, and more
    /// at up to 70 distinct marker positions.
    /// </summary>
    IEnumerator SpawnWeapons()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(3);
            if (spawnedWeapons) break;

            if (PhotonNetwork.isMasterClient)
            {
                ExitGames.Client.Photon.Hashtable h = new ExitGames.Client.Photon.Hashtable();
                h.Add("sw", true);

                if (PhotonNetwork.offlineMode)
                {
                    OnPhotonCustomRoomPropertiesChanged(h);
                }
                else
                    PhotonNetwork.room.SetCustomProperties(h);

                Item item = new Item();

                for (int j = 0; j < 60; j++)
                {
                    bool b = true;
                    while (b)
                    {
                        // Redraws until the item has a prefab and is not a chainsaw, so the list
                        // must contain at least one such item.
                        item = IngameScript.weaponItems.Items[Random.Range(0, IngameScript.weaponItems.Items.Length)];
                        b = item.prefab == null || item.type == WeaponType.ChainSaw;
                    }

                    // Rarity code sent as instantiation data: 1 for "Uncommon", 2 for "Rare", 0
                    // for any other value.
                    int rn = 0;
                    if (item.rarity == "Uncommon") rn = 1;
                    else if (item.rarity == "Rare") rn = 2;

                    PhotonNetwork.Instantiate(item.name, GetRandomPoint(), Quaternion.identity, 0, new object[] { rn });
                }


                List<int> usedPoints = new List<int>();
                Vector3 spawnpoint = Vector3.zero;
                
                int weaponCount = 70;
                if (WeaponSpawnPoints.Length < weaponCount) weaponCount = WeaponSpawnPoints.Length;
                
                for (int j = 0; j < weaponCount; j++)
                {
                    int randomNum;
                    // Draws distinct marker indexes; this ends because weaponCount never exceeds
                    // the number of markers.
                    do
                    {
                        randomNum = Random.Range(0, WeaponSpawnPoints.Length);
                    } while (usedPoints.Contains(randomNum));

                    spawnpoint = WeaponSpawnPoints[randomNum];
                    usedPoints.Add(randomNum);

                    // The first 21 markers get "Wood2". For example, 50 markers give 21 wood
                    // pickups and 29 weapons.
                    if (j < 21)
                    {
                        PhotonNetwork.Instantiate("Wood2", spawnpoint, Quaternion.identity, 0);
                    }
                    else
                    {
                        bool b = true;
                        while (b)
                        {
                            item = IngameScript.weaponItems.Items[Random.Range(0, IngameScript.weaponItems.Items.Length)];
                            b = item.prefab == null || item.type == WeaponType.ChainSaw;
                        }

                        int rn = 0;
                        if (item.rarity == "Uncommon") rn = 1;
                        else if (item.rarity == "Rare") rn = 2;

                        PhotonNetwork.Instantiate(item.name, spawnpoint, Quaternion.identity, 0, new object[] { rn });
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Makes up to 5 tries, 3 s apart. If the room already has "startTime", it applies all room
    /// properties locally and stops. Otherwise the master writes its own timestamp and a seed from
    /// 1 to 9999, while other clients wait and retry.
    /// </summary>
    IEnumerator SetProperies()
    {
        startTime = PhotonNetwork.ServerTimestamp;

        for (int i = 0; i < 5; i++)
        {
            if (PhotonNetwork.room.CustomProperties.ContainsKey("startTime"))
            {
                OnPhotonCustomRoomPropertiesChanged(PhotonNetwork.room.CustomProperties);
                break;
            }
            else if (PhotonNetwork.isMasterClient)
            {
                ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
                properties.Add("startTime", startTime);
                properties.Add("random", Random.Range(1, 10000));

                // Offline, no property callback arrives, so the values are applied directly.
                if (PhotonNetwork.offlineMode)
                {
                    OnPhotonCustomRoomPropertiesChanged(properties);
                    break;
                }
                else
                    PhotonNetwork.room.SetCustomProperties(properties);


                break;
            }

            yield return new WaitForSeconds(3);
        }
        
    }

    public static void StormImageState(bool state)
    {
        if (state)
        {
            if (!stormState)
            {
                stormState = true;
                StromImage.SetActive(true);
            }
        }
        else
        {
            if (stormState)
            {
                stormState = false;
                StromImage.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Example: with CylinderSize 400 and RadiusFix 0.99, the limit is 198, so a point 200 units
    /// away horizontally counts as in the storm.
    /// </summary>
    public static bool isOnStorm(Vector3 position)
    {
        position.y = 0;
        return Vector3.Distance(position, StormOrigin) > CylinderSize / 2 * instance.RadiusFix;
    }

    void Start()
    {
        Debug.LogError("dsf" + lm2.value);
        photonView = GetComponent<PhotonView>();

        PlayerIDs = new int[PhotonNetwork.playerList.Length];
        for (int i = 0; i < PlayerIDs.Length; i++)
        {
            PlayerIDs[i] = PhotonNetwork.playerList[i].ID;
        }

        if (PhotonNetwork.room != null)
        {
            StartCoroutine(SetProperies());
        }
        else
        {
            // Without a room, this client takes its own timestamp and seed; the seed is not
            // applied to the map centre here.
            StartTime = PhotonNetwork.ServerTimestamp;
            RandomNum = Random.Range(1, 10000);
        }

        // Online, the counter gets one Add per player; Check runs only if more than one player is
        // present at start.
        if (!PhotonNetwork.offlineMode)
        {
            playerCounterGui = FindObjectOfType<PlayerCounterGui>();
            if (PhotonNetwork.playerList.Length > 1)
            {
                isValidWin = true;
                StartCoroutine(Check());
            }

            for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
            {
                playerCounterGui.Add();
            }
        }
    }

    /// <summary>
    /// Only in online royale does a lost connection lead back to scene 0, with
    /// MenuScript.Disconnected set.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        if (PlayerPrefs.GetInt("Mode", 1) == (int)GameType.Multiplayers_Royale)
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.Disconnect();
            PhotonNetwork.LoadLevel(0);
            MenuScript.Disconnected = true;
            Debug.LogError("游戏返回主菜单");
        }
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        if (!Jumped.Contains(player.ID))
        {
            FindObjectOfType<PlayerCounterGui>().Del();
            DeathTimes.Add(player.ID, PhotonNetwork.ServerTimestamp);
        }

        // Shows the nickname after the first "|"; with no "|", IndexOf gives -1, so the whole name
        // is shown.
        EventDisp.instance.ShowEvent(player.NickName.Substring(player.NickName.IndexOf("|") + 1) + " Disconnected");
    }

    [PunRPC]
    public void ShowWinner(string name, PhotonMessageInfo info)
    {
        if (Camera.isKillCam)
        {
            Instantiate(WinGong);
            GuiManager.instance.ShowWinner(name);
        }
        else
            winner = name;
    }

    /// <summary>
    /// Every second, while fewer than two players remain and the counter is neither won nor above
    /// 1, it counts a tick. On the fifth tick it spawns the local player if missing, marks the win
    /// and calls OnDead on the local player's ResetOnDeath.
    /// </summary>
    private IEnumerator Check()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (PhotonNetwork.playerList.Length < 2)
            {
                if (!playerCounterGui.win)
                {
                    if (playerCounterGui.count < 2)
                    {
                        CheckNum++;
                        if (CheckNum >= 5)
                        {
                            if (!myPlayer)
                            {
                                JumpBtnPress();
                            }

                            playerCounterGui.win = true;
                            CharacterMotor.myPlayerT.GetComponent<ResetOnDeath>().OnDead();
                        }
                    }
                }
            }
        }
    }

    private bool startTimeisExist;
    public int StartTime;
    public int RandomNum;

    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        if (propertiesThatChanged.ContainsKey("startTime"))
        {
            startTimeisExist = true;
            StartTime = (int) propertiesThatChanged["startTime"];
        }

        if (propertiesThatChanged.ContainsKey("random"))
        {
            RandomNum = (int) propertiesThatChanged["random"];
            // Reseeds Unity's global Random, so all clients with the same seed get the same map
            // centre.
            Random.InitState(RandomNum);

            // Integer Random.Range(-100, 100) yields -100 to 99, so x and z fall between 150 and
            // 349.
            MapCenter.position = new Vector3(250 + Random.Range(-100, 100), 1.22f, 250 + Random.Range(-100, 100));
            StormCylinder.position = MapCenter.position;
            StormOrigin = StormCylinder.position;
            StormOrigin.y = 0;
        }

        if (propertiesThatChanged.ContainsKey("sw"))
        {
            spawnedWeapons = true;
        }

        if (propertiesThatChanged.ContainsKey("GameTime"))
        {
            // The room value is in minutes and resets both the remaining and the full time.
            GameTime = (int) propertiesThatChanged["GameTime"] * 60;
            fullTime = GameTime;
        }
    }

    //Storm
    private void Update()
    {
        if (myPlayer)
        {
            // Volume is 0.55 up to height 30 and falls linearly to 0 at height 130; at 80 it is
            // 0.275.
            ambient.volume = Mathf.Clamp(1 - (myPlayer.position.y - 30) / 100, 0, 1) * 0.55f;
        }

        // The timer runs once a start time exists and the cylinder has not been destroyed.
        if (StartTime != 0 && StormCylinder)
        {
            // For example, with fullTime 720 and 180 s elapsed, GameTime becomes 540.
            GameTime = fullTime - (PhotonNetwork.ServerTimestamp - StartTime) / 1000f;
            if (GameTime < 0)
            {
                GameTime = 0;
            }

            min = Mathf.FloorToInt(GameTime / 60);
            sec = Mathf.FloorToInt(GameTime % 60);

            TimeText.isProcess = true;
            // For example, 65.4 s shows as "1:05".
            TimeText.text = min + ":" + sec.ToString("00");
            TimeText.isProcess = false;

            // sz is the fraction of time left, 1 down to 0; the branches below map it to
            // alternating hold and shrink phases whose ends meet.
            sz = GameTime / fullTime;

            addy = 1.22f;

            if (sz > 0.75f)
            {
                // In the first quarter the cylinder rises from y 1.22 - 250 = -248.78 at sz 1 to
                // 1.22 at sz 0.75, while its scale goes from 0.88 to 0.66.
                addy -= 250 * ((sz - 0.75f) * 4);

                sz *= 0.88f;
            }
            else if (sz > 0.66f)
            {
                sz = 0.66f;
            }
            else if (sz > 0.5f)
            {
                // Shrinks from 0.66 at sz 0.66 to 0.5 × 0.82 = 0.41 at sz 0.5.
                sz *= 1 - 0.18f * (1f - (sz - 0.5f) / (0.16f));
            }
            else if (sz > 0.41f)
            {
                sz = 0.41f;
            }
            else if (sz > 0.25f)
            {
            }
            else if (sz > 0.16f)
            {
                sz = 0.25f;
            }
            else if (sz > 0.08f)
            {
                // Shrinks from 0.16 × 1.56 ≈ 0.25 at sz 0.16 to 0.08 at sz 0.08.
                sz *= 1.56f - 0.56f * (1f - (sz - 0.08f) / (0.08f));
            }
            else if (sz > 0.027f)
            {
                sz = 0.08f;
            }
            else
            {
                // Closes from 0.027 × 2.96 ≈ 0.08 to 0 when time runs out.
                sz *= 2.96f;
            }


            CylinderSize = CylinderFullSize * sz;
            
            CylinderScale.x = CylinderSize;
            CylinderScale.z = CylinderSize;

            stormPos = StormCylinder.position;
            stormPos.y = addy;
            StormCylinder.position = stormPos;
            StormCylinder.localScale = CylinderScale;
        }
    }

    /// <summary>
    /// Per-frame scratch values kept as fields.
    /// </summary>
    private int min;
    private int sec;
    private float sz;
    private float addy;

    private Vector3 stormPos;
}
