/*
 * Sets this object's renderer to a fixed lightmap slot chosen in the inspector.
 */
using UnityEngine;

public class SetmanualLightMap : MonoBehaviour
{
	[SerializeField]
	private int index;
	public void Start()
	{
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		meshRenderer.lightmapIndex = index;
	}
}
