using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's money panel. Coins are saved under "Money" and experience under "Xp"; the panel, when
/// one is in the scene, shows both.
/// </summary>
public class MoneyPanelScript : MonoBehaviour
{
    private static MoneyPanelScript instance;

    public Text MoneyText;
    public Text XpText;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        Refresh();
    }

    public static void AddMoney(int amount)
    {
        SaveSystem.SetInt("Money", SaveSystem.GetInt("Money") + amount);
        if (instance) instance.Refresh();
    }

    public static void AddMoney(int amount, int times)
    {
        AddMoney(amount * times);
    }

    public static void AddXp(int amount)
    {
        SaveSystem.SetInt("Xp", SaveSystem.GetInt("Xp") + amount);
        if (instance) instance.Refresh();
    }

    void Refresh()
    {
        MoneyText.text = SaveSystem.GetInt("Money").ToString();
        XpText.text = SaveSystem.GetInt("Xp") + " XP";
    }
}
