/*
 * When a trigger is entered by an object from another hierarchy whose root is tagged neither
 * Player nor Enemy, the local player's VehicleID is set to -1.
 */
using UnityEngine;
using CoverShooter;

public class VehicleCharacterCollider : MonoBehaviour
{

    static string rootTag;

    void OnTriggerEnter(Collider collision)
    {
        if (transform.root != collision.transform.root)
        {
            rootTag = collision.transform.root.tag;
            if (rootTag != "Player" && rootTag != "Enemy" )
            {
                CharacterMotor.myPlayer.VehicleID = -1;
            }
        }
    }
}
