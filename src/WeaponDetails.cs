/*
 * Drives a weapon details panel through a static instance set in Awake. Show with id -1 writes -1
 * into the inventory slot chosen in MenuScript, returns to the weapon selection menu and hides the
 * panel. Any other id opens the panel, enables Select only when Exist is true, and fills the panel
 * through Set from a WeaponItems asset loaded once from Resources. Select writes the shown id into
 * that slot. An instance must have run Awake before Show is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponDetails : MonoBehaviour {

    /// <summary>
    /// Id from the last Set call; Select saves it.
    /// </summary>
    int sid;

    public int index;

    public GameObject panel;

    /// <summary>
    /// The WeaponDetails that ran Awake most recently; the static Show and the Hide method act on
    /// its panel.
    /// </summary>
    static WeaponDetails instance;

    /// <summary>
    /// Shared by all instances and loaded on the first Set call.
    /// </summary>
    static WeaponItems weaponItems;

    public Image itembg;
    public Image itemsprite;
    public Text Name;
    [SerializeField]
    Text Rank;
    [SerializeField]
    Text Damage;
    [SerializeField]
    Text ClipSize;
    [SerializeField]
    Text FireRate;
    public Text Details;

    public GameObject Comingsoon;

    public Button SelectBtn;

    public void Awake()
    {
        instance = this;
    }

    public void Set(int id)
    {
        sid = id;

        if (!weaponItems)
        {
            weaponItems = Resources.Load("WeaponItems") as WeaponItems;
        }

        Item item = weaponItems.Items[id];

        itembg.sprite = weaponItems.GetItemBG(id);
        itemsprite.sprite = weaponItems.GetItemSprite(id);
        Name.text = item.replacedName;

        string rarity = item.rarity;

        // Maps rarity names to rank labels, e.g. "Rare" is shown as "High"; any other value is
        // shown unchanged.
        switch (rarity)
        {
            case "Common":
                rarity = "Low";
                break;
            case "Uncommon":
                rarity = "Medium";
                break;
            case "Rare":
                rarity = "High";
                break;
            case "Epic":
                rarity = "Ultra";
                break;
            case "Legendary":
                rarity = "Gold";
                break;
        }

        Rank.isProcess = true;
        Damage.isProcess = true;
        ClipSize.isProcess = true;
        FireRate.isProcess = true;

        Rank.text = "Rank: " + rarity;
        Damage.text = "Damage: " + item.damage;
        ClipSize.text = "Clip Size: " + item.magsize;
        FireRate.text = "FireRate: " + item.firerate;

        // These overwrite the texts assigned just above, so the panel shows these labels.
        Rank.text = "品质: " + rarity;
        Damage.text = "伤害: " + item.damage;
        ClipSize.text = "弹夹大小: " + item.magsize;
        FireRate.text = "开火频率: " + item.firerate;


        Rank.isProcess = false;
        Damage.isProcess = false;
        ClipSize.isProcess = false;
        FireRate.isProcess = false;
    }

    public static void Show(int id,bool Exist)
    {
        if (id == -1)
        {
            // The key is "inventory" followed by the slot index, e.g. slot 2 uses "inventory2".
            PlayerPrefs.SetInt("inventory" + MenuScript.ChangeItemIndex, -1);
            FindObjectOfType<MenuScript>().ShowMenu("SelectWeapons");
            instance.Hide();
        }
        else
        {
            instance.panel.SetActive(true);
            if (Exist)
            {
                instance.Comingsoon.SetActive(false);
                instance.SelectBtn.interactable = true;
            }
            else
            {
                instance.Comingsoon.SetActive(true);
                instance.SelectBtn.interactable = false;
            }
            instance.Set(id);
        }
    }

    public void Hide()
    {
        instance.panel.SetActive(false);
    }

    /// <summary>
    /// Uses the same key format as Show, so choosing a weapon replaces whatever that slot held.
    /// </summary>
    public void Select()
    {
        Hide();
        PlayerPrefs.SetInt("inventory" + MenuScript.ChangeItemIndex, sid);
    }
}
