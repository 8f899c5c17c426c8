// Stand-in for the Aqua building asset (Aqua.BuildObjScript): a marker component on built pieces.
using UnityEngine;

namespace Aqua
{
    public class BuildObjScript : MonoBehaviour
    {
    }
}
