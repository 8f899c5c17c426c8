using System.Collections.Generic;
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match HUD: end screen and its hider, winner banner, one pickup button per pickup in reach,
/// tree health bar and the vehicle enter button.
/// </summary>
public class GuiManager : MonoBehaviour
{
    public static GuiManager instance;

    public Toggle buildBtn;
    public GameObject ResetButton;
    public GameObject MenuButton;

    [SerializeField] private GameObject EndScreen;
    [SerializeField] private GameObject EndScreenHideButton;
    [SerializeField] private Text WinnerText;
    [SerializeField] private GameObject PickUpButtonPrefab;
    [SerializeField] private Transform PickUpButtons;
    [SerializeField] private Image TreeHealthBar;
    [SerializeField] private GameObject EnterButton;

    /// <summary>
    /// Pickups and their buttons, paired by index.
    /// </summary>
    private List<Transform> pickUps = new List<Transform>();
    private List<Transform> buttons = new List<Transform>();

    private float treeHealthHideTime;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The tree health bar hides 2 seconds after the last hit.
        if (TreeHealthBar.gameObject.activeSelf && Time.time > treeHealthHideTime)
        {
            TreeHealthBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The end screen's OnEnable ends the match.
    /// </summary>
    public void ShowEndScreen()
    {
        EndScreen.SetActive(true);
    }

    public void EndScreenHider()
    {
        EndScreenHideButton.SetActive(true);
    }

    /// <summary>
    /// The hider button: hides the end screen so the match can be watched, with the reset and menu
    /// buttons back.
    /// </summary>
    public void HideEndScreen()
    {
        EndScreen.SetActive(false);
        EndScreenHideButton.SetActive(false);
        ResetButton.SetActive(true);
        MenuButton.SetActive(true);
    }

    /// <summary>
    /// Online names are "ID|name"; only the name is shown.
    /// </summary>
    public void ShowWinner(string name)
    {
        WinnerText.gameObject.SetActive(true);
        WinnerText.text = name.Substring(name.IndexOf("|") + 1) + " Wins!";
    }

    public void AddPickUpButton(Transform pickUp)
    {
        Transform button = Instantiate(PickUpButtonPrefab, PickUpButtons).transform;
        button.name = "PickUp";
        int id = pickUp.GetComponent<PickUpWeapon>().weaponID;
        button.GetComponentInChildren<Text>().text = id == -1 ? pickUp.name.Replace("(Clone)", "") : IngameScript.weaponItems.Items[id].replacedName;
        button.GetComponent<Button>().onClick.AddListener(button.GetComponent<PickUpBtn>().PressBtn);
        pickUps.Add(pickUp);
        buttons.Add(button);
    }

    public void RemovePickUpButton(Transform pickUp)
    {
        int i = pickUps.FindIndex(x => ReferenceEquals(x, pickUp));
        if (i == -1) return;
        Destroy(buttons[i].gameObject);
        pickUps.RemoveAt(i);
        buttons.RemoveAt(i);
    }

    public void PressPickUp(Transform button)
    {
        int i = buttons.FindIndex(x => ReferenceEquals(x, button));
        if (i != -1)
        {
            PickUp(pickUps[i]);
        }
    }

    /// <summary>
    /// A weapon's id and clips go to the local player's motor (clips of -1: a fresh weapon); the
    /// pickup is then destroyed for everyone.
    /// </summary>
    public void PickUp(Transform pickUp)
    {
        PickUpWeapon weapon = pickUp.GetComponent<PickUpWeapon>();
        if (weapon.weaponID != -1)
        {
            CharacterMotor motor = CharacterMotor.myPlayer;
            motor.Weapon = weapon.weaponID;
            motor.Clip = weapon.clip;
            motor.AllClip = weapon.allclip;
        }

        PhotonView view = pickUp.GetComponent<PhotonView>();
        if (view)
        {
            view.TransferOwnership(PhotonNetwork.player);
            PhotonNetwork.Destroy(view);
        }
        else
        {
            Destroy(pickUp.gameObject);
        }
    }

    public void ShowTreeHealth(float health, Transform tree)
    {
        TreeHealthBar.fillAmount = health;
        TreeHealthBar.gameObject.SetActive(true);
        treeHealthHideTime = Time.time + 2;
    }

    public void ShowEnter()
    {
        EnterButton.SetActive(true);
    }

    public void HideEnter()
    {
        EnterButton.SetActive(false);
    }
}
