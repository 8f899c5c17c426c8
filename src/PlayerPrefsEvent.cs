/*
 * In Awake, fires HasSaveSystem when a non-empty KeyName already exists in SaveSystem.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerPrefsEvent : MonoBehaviour
{
    public string KeyName = string.Empty;
    public UnityEvent HasSaveSystem;

    public void Awake()
    {
        if (KeyName != string.Empty)
            if (SaveSystem.HasKey(KeyName))
                HasSaveSystem.Invoke();
    }
}
