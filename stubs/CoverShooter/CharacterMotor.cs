// Stand-in for the Cover Shooter asset (CoverShooter): the character motor, with the game's joins.
using System.Collections.Generic;
using UnityEngine;

namespace CoverShooter
{
    public class CharacterMotor : MonoBehaviour
    {
        public static CharacterMotor myPlayer;
        public static Transform myPlayerT;
        public static Dictionary<int, PhotonView> ownerList = new Dictionary<int, PhotonView>();

        public bool IsAlive = true;
        public bool isMyPlayer;
        public bool VehicleMode;
        public int VehicleID = -1;
        public bool isGigant;
        public int Potion;
        public Transform RocketRide;
        public int _visibility;
        public int Weapon = -1;
        public int Clip;
        public int AllClip;

        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }

        static CharacterMotor()
        {
            Host.Resetting += () =>
            {
                myPlayer = null;
                myPlayerT = null;
                ownerList.Clear();
            };
        }

        // The local player is known from Awake, inside the Instantiate call (IngameManager.Check uses it at once).
        void Awake()
        {
            if (photonView.isMine && tag == "Player")
            {
                isMyPlayer = true;
                myPlayer = this;
                myPlayerT = transform;
            }
        }

        // The asset shows the storm overlay while the local player is outside the storm's circle.
        void Update()
        {
            if (isMyPlayer && IngameManager.isBattleRoyale && IngameManager.instance)
                IngameManager.StormImageState(IsAlive && IngameManager.isOnStorm(transform.position));
        }

        void Start()
        {
            var view = photonView;
            ownerList[view.ownerId] = view;
            if (IngameManager.instance)
            {
                IngameManager.instance.CharacterMotors.Add(this);
                if (!IngameManager.instance.Jumped.Contains(view.ownerId))
                    IngameManager.instance.Jumped.Add(view.ownerId);
            }
            if (isMyPlayer)
            {
                var cam = FindObjectOfType<ThirdPersonCamera>();
                if (cam)
                    cam.Target = this;
            }
        }

        // PUN destroys a leaver's character: it leaves the match's list and, still alive, is counted out (not when a scene unloads).
        void OnDestroy()
        {
            if (!IngameManager.instance)
                return;
            IngameManager.instance.CharacterMotors.Remove(this);
            if (IsAlive && Engine.pending < 0)
            {
                IsAlive = false;
                GetComponent<CharacterHealth>().CountOut(this);
            }
        }
    }
}
