// Stand-in for Unity Standard Assets' camera rig (UnityStandardAssets.Cameras.AutoCam): follows its target.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform Target;

        void LateUpdate()
        {
            if (!Target)
                return;
            transform.position = Target.position;
            transform.rotation = Quaternion.Euler(0, Target.rotation.eulerAngles.y, 0);
        }
    }
}
