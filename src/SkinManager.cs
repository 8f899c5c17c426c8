using UnityEngine;

/// <summary>
/// A character's hats and skins. A networked character shows the hat and skin sent in its
/// instantiation data (JumpBtnPress: data[0] hat, data[3] skin).
/// </summary>
public class SkinManager : MonoBehaviour
{
    public GameObject[] Hats;
    public Material[] Skins;
    public Renderer Body;

    void Start()
    {
        PhotonView view = GetComponent<PhotonView>();
        if (view && view.instantiationData != null)
        {
            ShowHat((int)view.instantiationData[0]);
            ShowSkin((int)view.instantiationData[3]);
        }
    }

    /// <summary>
    /// Only the hat with this id is shown; an id without a hat shows none.
    /// </summary>
    public void ShowHat(int id)
    {
        for (int i = 0; i < Hats.Length; i++)
        {
            Hats[i].SetActive(i == id);
        }
    }

    public void ShowSkin(int id)
    {
        Body.sharedMaterial = Skins[id];
    }
}
