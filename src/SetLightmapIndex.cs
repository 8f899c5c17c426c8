/*
 * Copies a reference renderer's baked and realtime lightmap slots onto this object's renderer at
 * start, then removes this component.
 */
using UnityEngine;

public class SetLightmapIndex : MonoBehaviour
{
    public MeshRenderer renderer;
    [SerializeField]
    bool editeduv = false;
    void Start()
    {
        if(renderer)
        {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            meshRenderer.lightmapIndex = renderer.lightmapIndex;
            meshRenderer.realtimeLightmapIndex = renderer.realtimeLightmapIndex;
            // With editeduv set, this renderer keeps its own lightmap scale and offset and only
            // takes the slot indices.
            if (!editeduv)
            {
                meshRenderer.lightmapScaleOffset = renderer.lightmapScaleOffset;
                meshRenderer.realtimeLightmapScaleOffset = renderer.realtimeLightmapScaleOffset;
            }
        }
        // Only the component is destroyed, not the game object, so the copy runs once.
        Destroy(this);
    }
}
