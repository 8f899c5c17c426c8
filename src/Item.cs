using System;
using UnityEngine;

/// <summary>
/// One entry of the weapon table. Items of the same name are the tiers of one weapon and share
/// its sprite and pickup prefab; no prefab means it is never spawned as loot.
/// </summary>
[Serializable]
public class Item
{
    public string name;
    public string replacedName;
    public string rarity;
    public int damage;
    public int magsize;
    public float firerate;
    public WeaponType type;
    public GameObject prefab;
}
