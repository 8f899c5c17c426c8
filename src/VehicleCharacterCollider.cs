using UnityEngine;
using CoverShooter;

public class VehicleCharacterCollider : MonoBehaviour
{

    static string tag;

    void OnTriggerEnter(Collider collision)
    {
        // Hits inside this vehicle's own hierarchy are ignored. Touching any root not tagged
        // Player or Enemy clears the local player's VehicleID.
        if (transform.root != collision.transform.root)
        {
            tag = collision.transform.root.tag;
            if (tag != "Player" && tag != "Enemy" )
            {
                CharacterMotor.myPlayer.VehicleID = -1;
            }
        }
    }
}
