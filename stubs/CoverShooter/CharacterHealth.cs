// Stand-in for the Cover Shooter asset (CoverShooter): health, damage over the network and death.
using UnityEngine;

namespace CoverShooter
{
    public class CharacterHealth : MonoBehaviour
    {
        public float Health = 100;
        public int killerID = -1;

        [PunRPC]
        public void OnHitPhoton(Vector3 offset, float damage, int attackerId)
        {
            var me = CharacterMotor.myPlayer;
            bool byMyPlayer = me && attackerId == (PhotonNetwork.offlineMode ? me.photonView.viewID : PhotonNetwork.player.ID);
            Deal(damage, byMyPlayer, attackerId);
        }

        public void Deal(float amount, bool byMyPlayer, int attackerId)
        {
            var motor = GetComponent<CharacterMotor>();
            if (!motor.IsAlive)
                return;
            Health = Mathf.Max(0, Health - amount);
            if (Health > 0)
                return;
            killerID = attackerId;
            motor.IsAlive = false;
            gameObject.SendMessage("OnDead", SendMessageOptions.DontRequireReceiver);
            CountOut(motor);
            if (byMyPlayer && !motor.isMyPlayer)
            {
                var kills = FindObjectOfType<KillCounterGui>();
                if (kills)
                    kills.Add();
            }
        }

        // A death, or a leaver's character destroyed alive: off the player counter, its death time online, off the minimap.
        internal void CountOut(CharacterMotor motor)
        {
            var counter = FindObjectOfType<PlayerCounterGui>();
            if (counter)
                counter.Del();
            int owner = motor.photonView.ownerId;
            if (!PhotonNetwork.offlineMode && IngameManager.instance && !IngameManager.instance.DeathTimes.ContainsKey(owner))
                IngameManager.instance.DeathTimes.Add(owner, PhotonNetwork.ServerTimestamp);
            if (!motor.isMyPlayer && FindObjectOfType<MiniMapScript>())
                MiniMapScript.UnRegister(transform);
        }
    }
}
