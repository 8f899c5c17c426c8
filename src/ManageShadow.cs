using UnityEngine;

/// <summary>
/// On destroy, queues this object's outline for shadow removal on the terrain lightmap.
/// </summary>
public class ManageShadow : MonoBehaviour
{
	public Vector3[] data;
	void OnDestroy()
	{
		// Skipped outside play mode.
		if (Application.isPlaying) {
			ManageShadowOnTerrain.RemoveShadow (data);
		}
	}
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
