// Stand-in for the Cover Shooter asset (CoverShooter): camera, controller, actor, alert, hit and grenade.
using UnityEngine;

namespace CoverShooter
{
    public class ThirdPersonCamera : MonoBehaviour
    {
        public CharacterMotor Target;
        public bool isKillCam;
        public bool IsCrosshairEnabled = true;
        public Vector3 Offset = new Vector3(0.5f, 2f, -3f);

        /// <summary>
        /// This stub only follows Target at the rotated Offset, with none of the asset camera's
        /// aiming or zoom.
        /// </summary>
        void LateUpdate()
        {
            if (Target)
                transform.position = Target.transform.position + transform.rotation * Offset;
        }
    }

    public class ThirdPersonController : MonoBehaviour
    {
        public bool ZoomInput;
    }

    public class Actor : MonoBehaviour
    {
    }

    public class Alert : MonoBehaviour
    {
        public Actor Generator;
    }

    public class Hit
    {
        public GameObject Target;
        public Vector3 Position;
    }

    public class Grenade : MonoBehaviour
    {
        void OnEnable()
        {
            GrenadeList.Register(this);
        }

        void OnDisable()
        {
            GrenadeList.Unregister(this);
        }
    }
}
