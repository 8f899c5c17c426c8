/*
 * Fills a menu slot with an item's background, sprite and name from a WeaponItems asset that is
 * loaded once from Resources and shared by all slots. On enable, a slot that is not a select slot
 * shows the saved inventory id for its index, where -1 means empty; select slots are filled by
 * calling Set directly and also show a relabelled rarity and the damage. Select opens
 * WeaponDetails for the id last shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemG : MonoBehaviour
{
	public int index;
	int sid;
	static WeaponItems weaponItems;
    public bool Exist = true;
    public Image ItemImage;
    public Color notExistColor;
    public bool SelectItem;
	public Image itembg;
	public Image itemsprite;
	public Text ButtonText;
	public Text ButtonText2;
	public Text ButtonText3;
	public void Set(int id)
	{
		sid = id;
		if (id == -1) {
			itembg.sprite = weaponItems.ItemBgs[0];
			itemsprite.gameObject.SetActive (false);
			ButtonText.text = "Empty";
		} else {
            if (!Exist)
            {
                ItemImage.color = notExistColor;
            }
			Item item = weaponItems.Items [id];
			itembg.sprite = weaponItems.GetItemBG (id);
			itemsprite.gameObject.SetActive (true);
			itemsprite.sprite = weaponItems.GetItemSprite (id);
			ButtonText.text = item.replacedName;
			if (SelectItem) {
                string rarity = item.rarity;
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
				ButtonText2.text = rarity;
				ButtonText3.text = "Damage: " + item.damage;
			}
		}
	}
	void OnEnable()
	{
		if (!weaponItems) {
			weaponItems = Resources.Load ("WeaponItems") as WeaponItems;
		}
		if (!SelectItem) {
			int id = PlayerPrefs.GetInt ("inventory" + index, -1);
			Set (id);
		}
	}
	public void Select()
	{
        WeaponDetails.Show(sid, Exist);
	}
}
