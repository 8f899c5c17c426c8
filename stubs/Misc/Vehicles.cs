// Stand-in for the MS Vehicles Free asset and its network sync (MSSceneControllerFree, MSVehicleControllerFree, SynchronizeVehicle).
using UnityEngine;

public class MSSceneControllerFree : MonoBehaviour
{
}

public class MSVehicleControllerFree : MonoBehaviour
{
}

public class SynchronizeVehicle : MonoBehaviour
{
}
