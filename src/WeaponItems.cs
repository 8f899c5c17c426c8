/*
 * A ScriptableObject asset that maps item ids to icons and rarity backgrounds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponItems", menuName = "GameObject/WeaponItems")]
public class WeaponItems : ScriptableObject
{
    public Sprite[] ItemSprites;
    public Sprite[] ItemBgs;
    public Item[] Items;


    /// <summary>
    /// Linear search for the sprite whose name equals the item's name. Returns null when none
    /// match, and the first match wins on duplicates.
    /// </summary>
    public Sprite GetItemSprite(int id)
    {
        for(int i = 0; i < ItemSprites.Length; i++){
            if (ItemSprites[i].name == Items[id].name)
            {
                return ItemSprites[i];
            }
        }
        return null;
    }
    public Sprite GetItemBG(int id)
    {
        // The rarity text must match exactly, case included. Legendary uses index 5, so ItemBgs
        // needs six entries. Any other string falls back to index 0.
        switch (Items[id].rarity)
        {
            case "Common": return ItemBgs[1];
            case "Uncommon": return ItemBgs[2];
            case "Rare": return ItemBgs[3];
            case "Epic": return ItemBgs[4];
            case "Legendary": return ItemBgs[5];
            default: return ItemBgs[0];
        }
    }
}
