/*
 * Thins the terrain's trees at start. It copies a random subset of tree instances into a new array
 * of the same length and assigns that array back to the terrain data.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveTree : MonoBehaviour {
	[Range(0, 100)]
	public float percent = 80;

	void Start() {
		Terrain terrain = GetComponent<Terrain>();
		TreeInstance[] trees = new TreeInstance[terrain.terrainData.treeInstances.Length];
		var nums = new List<int>();
		// Runs about half as many picks as there are trees; for example, 9 trees give 5 picks,
		// because i runs while it is below 4.5.
		for(int i = 0; i < trees.Length * 0.5f; i++) {
			int n = Random.Range(0, trees.Length);
			int tries = 0;
			while (nums.Contains(n)) {
				n = Random.Range(0, trees.Length);
				// After 1000 draws that land on taken indices, it gives up and reuses the last
				// index, so fewer distinct trees may be copied.
				if(++tries == 1000) {
					break;
				}
			}
			nums.Add(n);
			trees[n] = new TreeInstance();
			trees[n].position = terrain.terrainData.treeInstances[n].position;
			trees[n].widthScale = terrain.terrainData.treeInstances[n].widthScale;
			trees[n].heightScale = terrain.terrainData.treeInstances[n].heightScale;
			trees[n].color = terrain.terrainData.treeInstances[n].color;
			trees[n].lightmapColor = terrain.terrainData.treeInstances[n].lightmapColor;
			trees[n].prototypeIndex = terrain.terrainData.treeInstances[n].prototypeIndex;
		}
		TerrainData td = terrain.terrainData;
		td.treeInstances = trees;
		terrain.terrainData = td;
	}

	void Update() {
	}
}
