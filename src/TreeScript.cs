/*
 * Gives a networked tree health. The first hit removes it from the terrain shadow data and swaps
 * in an impostor. Every hit plays a shrink-and-bounce tween. When health drops below zero, the
 * local client takes ownership and destroys it over Photon.
 */
using UnityEngine;
using DG.Tweening;

public class TreeScript : MonoBehaviour
{

    public int id;

    [SerializeField]
    float Health = 150;

    public float maxHealth;

    /// <summary>
    /// Set on the first Damage call; after that, OnDestroy skips DeleteTree because it has already
    /// been done.
    /// </summary>
    bool Impostor;
    Vector3 startScale;

    Tweener tweener;

    void OnDestroy()
    {
        if (!Impostor)
        {
            ManageShadowOnTerrain.DeleteTree(id);
        }
    }

    void Awake()
    {
        maxHealth = Health;
    }

    public void Damage(float amount,bool isMyPlayer)
    {
        if (!Impostor)
        {
            ManageShadowOnTerrain.DeleteTree(id);
            ManageShadowOnTerrain.CreateImpostor(gameObject, id);

            startScale = transform.localScale;
            Impostor = true;
        }

        transform.DOKill(false);
        // Resetting to 0.8 of the scale saved on the first hit keeps repeated hits from
        // compounding the shrink.
        transform.localScale = startScale * 0.8f;
        tweener = transform.DOScale(startScale, 1f).SetEase(Ease.OutElastic);

        Health -= amount;
        // Health of exactly 0 survives; only a value below zero destroys the tree.
        if (Health < 0)
        {
            PhotonView view = GetComponent<PhotonView>();
            // Ownership is taken first so this client can issue the network destroy.
            view.TransferOwnership(PhotonNetwork.player);
            PhotonNetwork.Destroy(view);
        }
        else
        {
            if (isMyPlayer)
            {
                GuiManager.instance.ShowTreeHealth(Health / maxHealth, transform);
            }
        }
    }
}
