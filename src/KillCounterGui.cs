/*
 * Keeps a kill total shown in its text; CharacterHealth.Deal calls Add for each kill by the local
 * player.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillCounterGui : MonoBehaviour
{
    public static KillCounterGui instance;

    public int count;

    [SerializeField]
    Text text;

    void Awake()
    {
        instance = this;
    }

    public void Add()
    {
        count++;
        text.text = count.ToString();
    }
}
