using UnityEngine;

/// <summary>
/// The chainsaw and parachute models of the shop, by id.
/// </summary>
public class ClothItems : ScriptableObject
{
    public GameObject[] ChainSawModels;
    public GameObject[] ParachuteModels;
}
