/*
 * Swaps the mesh of a skinned or plain renderer between levels of detail by squared camera
 * distance, with a check that reruns every 0.1 seconds from Start. Lods and distances are parallel
 * arrays read at the same index; SetLods, SetFirst and SetDist fill them, SetFirst appending the
 * current mesh and SetDist appending a threshold. For plain meshes, child meshes gathered by
 * SetInside are shown only at the first level and cleared at others, and GetInside puts them back
 * for good. GetFirstLod and GetLastLod set a level directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LodScript : MonoBehaviour
{
	MeshFilter meshFilter;
	SkinnedMeshRenderer skinnedMeshRenderer;
	[SerializeField]
	private MeshFilter[] InsideMeshFilters;
	[SerializeField]
	private Mesh[] InsideMeshes;
	[SerializeField]
	private Mesh[] Lods = new Mesh[0];
	/// <summary>
	/// Thresholds are squared distances because they are compared with sqrMagnitude: 4000 is about
	/// 63 units and 400000 about 632. They must rise with index, since the first one above the
	/// distance wins.
	/// </summary>
	[SerializeField]
	private float[] distances = new float[] {
		4000,
		400000
	};
	public float Multiplier = 1;
	int startIndex;
	Vector3 campos;
	float dist;
	public void SetLods(Mesh[] _Lods)
	{
		Lods = _Lods;
	}
	void Start()
	{
		// At quality levels 0 and 1, objects under an Enemy or Player root skip Lods[0] in the
		// skinned check; CheckStatic ignores startIndex.
		if (transform.root.tag == "Enemy" || transform.root.tag == "Player") {
			if (QualitySettings.GetQualityLevel () == 0 || QualitySettings.GetQualityLevel() == 1) {
				startIndex = 1;
			}
		}
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
		if (skinnedMeshRenderer) {
			StartCoroutine(Check());
		} else {
			meshFilter = GetComponent<MeshFilter>();
			StartCoroutine(CheckStatic());
		}
	}
	IEnumerator Check()
	{
		campos = Camera.main.transform.position;
		dist = (transform.position - campos).sqrMagnitude;
		// With lodBias 1, Multiplier 1 and dist 10000, the 4000 threshold fails and 400000 picks
		// Lods[1]; if no threshold passes, the mesh stays as it is.
		for (int i = startIndex; i < Lods.Length; i++) {
			if (dist < distances[i]*QualitySettings.lodBias*Multiplier) {
				if (skinnedMeshRenderer.sharedMesh != Lods[i]) {
					skinnedMeshRenderer.sharedMesh = Lods[i];
				}
				break;
			}
		}
		yield return new WaitForSeconds (0.1f);
		// Restarting after the wait is what makes the check repeat every 0.1 seconds.
		StartCoroutine (Check ());
	}
	IEnumerator CheckStatic()
	{
		campos = Camera.main.transform.position;
		dist = (transform.position - campos).sqrMagnitude;
		for (int i = 0; i < Lods.Length; i++) {
			if (dist < distances[i]) {
				if (meshFilter.sharedMesh != Lods[i]) {
					meshFilter.sharedMesh = Lods[i];
					// Inside meshes are restored only at level 0 and cleared at every other level,
					// and only when the level actually changes.
					if (i == 0) {
						for (int n = 0; n < InsideMeshFilters.Length; n++) {
							InsideMeshFilters [n].sharedMesh = InsideMeshes [n];
						}
					} else {
						foreach (MeshFilter f in InsideMeshFilters) {
							f.sharedMesh = null;
						}
					}
				}
				break;
			}
		}
		yield return new WaitForSeconds (0.1f);
		StartCoroutine (CheckStatic ());
	}
	public void SetDist(Vector3 campos)
	{
		dist = (transform.position - campos).sqrMagnitude;
		// Grows distances by one and appends the squared distance from the given point as the new
		// last threshold.
		float[] temp = new float[distances.Length + 1];
		for (int i = 0; i < distances.Length; i++) {
			temp [i] = distances [i];
		}
		temp [distances.Length] = dist;
		distances = temp;
	}
	public void SetFirst()
	{
		Mesh[] temp = new Mesh[Lods.Length + 1];
		int c = 0;
		for (; c < Lods.Length; c++) {
			temp [c] = Lods [c];
		}
		SkinnedMeshRenderer s = GetComponent<SkinnedMeshRenderer> ();
		if (s) {
			temp [Lods.Length] = s.sharedMesh;
		} else {
			MeshFilter m = GetComponent<MeshFilter> ();
			temp [Lods.Length] = m.sharedMesh;
		}
		Lods = temp;
	}
	/// <summary>
	/// Collects child MeshFilters, except weapon spawn points, and stores their meshes so CheckStatic
	/// can restore them. The meshes are cleared right away. This does nothing if filters were
	/// already collected.
	/// </summary>
	public void SetInside()
	{
		if (InsideMeshFilters.Length < 1) {
			List<MeshFilter> mf = new List<MeshFilter> ();
			List<Mesh> m = new List<Mesh> ();
			for (int i = 0; i < transform.childCount; i++) {
				MeshFilter f = transform.GetChild (i).GetComponent<MeshFilter> ();
				if (f) {
					if (!transform.GetChild (i).GetComponent<WeaponSpawnPoint> ()) {
						m.Add (f.sharedMesh);
						f.sharedMesh = null;
						mf.Add (f);
					}
				}
			}
			InsideMeshFilters = mf.ToArray ();
			InsideMeshes = m.ToArray ();
		}
	}
	public void GetInside()
	{
		for (int i = 0; i < InsideMeshFilters.Length; i++) {
			InsideMeshFilters [i].sharedMesh = InsideMeshes [i];
		}
		// Emptying both arrays lets a later SetInside collect the children again.
		InsideMeshFilters = new MeshFilter[0];
		InsideMeshes = new Mesh[0];
	}
	public void GetLastLod()
	{
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer> ();
		if (skinnedMeshRenderer) {
			skinnedMeshRenderer.sharedMesh = Lods [Lods.Length - 1];
		} else {
			meshFilter = GetComponent<MeshFilter> ();
			meshFilter.sharedMesh = Lods [Lods.Length - 1];
		}
	}
	public void GetFirstLod()
	{
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer> ();
		if (skinnedMeshRenderer) {
			skinnedMeshRenderer.sharedMesh = Lods [0];
		} else {
			meshFilter = GetComponent<MeshFilter> ();
			meshFilter.sharedMesh = Lods [0];
		}
	}
}
