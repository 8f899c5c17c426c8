/*
 * Syncs the match length through the Photon room property "GameTime". Only the master client
 * writes it, from the input field. Other clients copy it into their field when enabled and again
 * whenever Photon reports a room property change.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SetGameTime : MonoBehaviour
{
    InputField inputField;
    int lastGameTime = -1;

    /// <summary>
    /// Resetting lastGameTime to -1 makes the master's Set below publish even when the value has
    /// not changed since the last enable.
    /// </summary>
    void OnEnable()
    {
        inputField = GetComponent<InputField>();
        // "6" is the value shown before any room value arrives, and it is what the master
        // publishes on enable.
        inputField.text = "6";
        lastGameTime = -1;
        if (PhotonNetwork.isMasterClient)
        {
            Set();
        }
        else
        {
            Hashtable hashtable = PhotonNetwork.room.customProperties;
            if (hashtable.ContainsKey("GameTime"))
            {
                inputField.text = ((int)hashtable["GameTime"]).ToString();
            }
        }
    }
    public void Set()
    {
        // int.Parse throws a FormatException if the field holds non-numeric text. An unchanged
        // value is not sent again.
        if (PhotonNetwork.isMasterClient && lastGameTime != int.Parse(inputField.text))
        {
            Hashtable hashtable = new Hashtable() { { "GameTime", int.Parse(inputField.text) } };
            PhotonNetwork.room.SetCustomProperties(hashtable);
            lastGameTime = int.Parse(inputField.text);
        }
    }

    /// <summary>
    /// Photon calls this by name when room custom properties change, and the master also gets its
    /// own updates here.
    /// </summary>
    public void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
        if (propertiesThatChanged.ContainsKey("GameTime"))
        {
            inputField.text = ((int)propertiesThatChanged["GameTime"]).ToString();
        }
    }
}
