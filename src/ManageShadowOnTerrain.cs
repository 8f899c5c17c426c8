/*
 * Lets terrain trees and baked shadows change at run time. Awake registers the static instance,
 * moves tree instances to the scene positions of the stored TreeScript objects, then disables the
 * component. DeleteTree and RemoveShadow queue requests and start one delayed coroutine each,
 * which handles everything queued during the wait: Wait drops trees 200 units down, and Wait2
 * paints each polygon's area on a copy of the terrain lightmap with the colour found at its first
 * vertex. CreateImpostor gives an object the mesh and darkened material of a terrain tree's
 * prototype.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManageShadowOnTerrain : MonoBehaviour
{
    /// <summary>
    /// CreateImpostor and DeleteTree assume this is set; RemoveShadow returns when it is not.
    /// </summary>
    static ManageShadowOnTerrain instance;
    Terrain terrain;
    [SerializeField]
    TreeInstance[] treeInstances;
    [SerializeField]
    TreeScript[] repairTrees;
    [SerializeField]
    Color fillcolor;
    public bool Edit;
    List<Vector3[]> PolyChecks = new List<Vector3[]>();
    [SerializeField]
    private Mesh[] TreeMeshes;
    [SerializeField]
    private Material[] TreeMaterials;
    /// <summary>
    /// Writable copy of the terrain lightmap, made on first use in Wait2 and cleared in Awake so a
    /// new instance copies afresh.
    /// </summary>
    static Texture2D texture;
    List<int> HideTree = new List<int>();
    Coroutine waitc;
    Coroutine waitc2;
    public static void CreateImpostor(GameObject obj, int id)
    {
        MeshFilter mf = obj.AddComponent<MeshFilter>();
        MeshRenderer mr = obj.AddComponent<MeshRenderer>();
        TerrainData terrainData = instance.terrain.terrainData;
        TreeInstance ti = terrainData.treeInstances[id];
        GameObject prefab = terrainData.treePrototypes[ti.prototypeIndex].prefab;
        mf.sharedMesh = instance.TreeMeshes [ti.prototypeIndex];
        mr.material = instance.TreeMaterials [ti.prototypeIndex];
        Color color = ti.color;
        color.r = color.r * 0.9f;
        color.g = color.g * 0.9f;
        color.b = color.b * 0.9f;
        mr.material.color = color;
    }
    private void Awake()
    {
        texture = null;
        instance = this;
        terrain = GetComponent<Terrain>();
        Repair();
        enabled = false;
    }
    /// <summary>
    /// Even-odd test in the XZ plane: each edge crossed by a ray from (x, z) toward +x flips c, so
    /// an odd count means inside; y is ignored.
    /// </summary>
    static bool Pnpoly(ref Vector3[] poly, float x, float z)
    {
        int npol = poly.Length;
        int i, j;
        bool c = false;
        for (i = 0, j = npol - 1; i < npol; j = i++)
        {
            if (((poly[i].z > z) != (poly[j].z > z)) &&
            (x < (poly[j].x - poly[i].x) * (z - poly[i].z) / (poly[j].z - poly[i].z) + poly[i].x))
                c = !c;
        }
        return c;
    }
    public void CopyTreeInstances()
    {
        terrain = GetComponent<Terrain>();
        treeInstances = terrain.terrainData.treeInstances;
    }
    public static void DeleteTree(int id)
    {
        if (instance.terrain != null)
        {
            instance.HideTree.Add(id);
            // Only one coroutine is pending at a time; ids added before it fires go in the same
            // batch.
            if (instance.waitc == null)
            {
                instance.waitc = instance.StartCoroutine(instance.Wait());
            }
        }
    }
    IEnumerator Wait()
    {
        
        yield return new WaitForSeconds(0.05f);
        TerrainData terrainData = ManageShadowOnTerrain.instance.terrain.terrainData;
        TreeInstance[] treeInstances = terrainData.treeInstances;
        for (int i = 0; i < HideTree.Count; i++)
        {
            // Tree positions are normalised to terrain size, so this drops a tree by 200 times the
            // terrain height while its index stays valid.
            treeInstances[HideTree[i]].position += Vector3.down * 200;
        }
        terrainData.treeInstances = treeInstances;
        ManageShadowOnTerrain.instance.terrain.terrainData = terrainData;
        HideTree.Clear();
        waitc = null;
    }
    IEnumerator Wait2()
    {

        yield return new WaitForSeconds(0.5f);
        LightmapData[] lightmap = LightmapSettings.lightmaps;
        if (!texture)
        {
            // The first run copies the lightmap into a texture with mipmaps; later runs keep
            // painting that same copy.
            Texture2D s = lightmap[instance.terrain.lightmapIndex].lightmapColor;
            texture = new Texture2D(s.width, s.height, s.format, true);
            Graphics.CopyTexture(s, texture);
        }
        // Pixels per world unit along x and z: a 1024-pixel lightmap over a 500-unit terrain gives
        // 2.048.
        float mul = texture.width / terrain.terrainData.size.x;
        float mul2 = texture.height / terrain.terrainData.size.z;
        Vector3 tpos = terrain.GetPosition();
        for (int n = 0; n < PolyChecks.Count; n++)
        {
            Vector3[] poly = PolyChecks[n];
            float minX = poly[0].x;
            float maxX = minX;
            float minZ = poly[0].z;
            float maxZ = minZ;
            // Sampled before the bounds loop moves minX and minZ, so the colour comes from the
            // first vertex.
            Color color = texture.GetPixel(Mathf.RoundToInt((minX - tpos.x) * mul), Mathf.RoundToInt((minZ - tpos.z) * mul2));
            for (int i = 1; i < poly.Length; i++)
            {
                float key = poly[i].x;
                if (minX > key)
                {
                    minX = key;
                }
                if (maxX < key)
                {
                    maxX = key;
                }
                key = poly[i].z;
                if (minZ > key)
                {
                    minZ = key;
                }
                if (maxZ < key)
                {
                    maxZ = key;
                }
            }
            maxX = Mathf.RoundToInt((maxX - tpos.x) * mul);
            maxZ = Mathf.RoundToInt((maxZ - tpos.z) * mul2);
            for (int y = Mathf.RoundToInt((minZ - tpos.z) * mul2); y < maxZ; y++)
            {
                for (int x = Mathf.RoundToInt((minX - tpos.x) * mul); x < maxX; x++)
                {
                    // Each pixel is mapped back to world XZ and filled only if it lies inside the
                    // polygon.
                    if (Pnpoly(ref poly, x / mul + tpos.x, y / mul2 + tpos.z))
                    {
                        texture.SetPixel(x, y, color);
                    }
                }
            }
        }
        PolyChecks.Clear();
        texture.Apply();
        lightmap[instance.terrain.lightmapIndex].lightmapColor = texture;
        LightmapSettings.lightmaps = lightmap;
        waitc2 = null;
    }
    public static void RemoveShadow(Vector3[] poly)
    {
        // Fewer than three points cannot enclose an area, so such polygons are dropped.
        if (!instance || poly.Length < 3)
        {
            return;
        }
        instance.PolyChecks.Add(poly);
        if (instance.waitc2 == null)
        {
            instance.waitc2 = instance.StartCoroutine(instance.Wait2());
        }
    }
    public void FillTrees()
    {
        repairTrees = FindObjectsOfType<TreeScript>();
    }
    public void Repair()
    {
        if (!terrain)
        {
            terrain = GetComponent<Terrain>();
        }
        TerrainData terrainData = terrain.terrainData;
        TreeInstance[] tis = terrainData.treeInstances;
        Vector3 terrainSize = terrain.terrainData.size;
        for (int i = 0; i < terrainData.treeInstanceCount; i++)
        {
            for (int t = 0; t < repairTrees.Length; t++)
            {
                // The first TreeScript whose id equals the tree index wins; trees with no match
                // keep their position.
                if (repairTrees[t].id == i)
                {
                    Vector3 position = repairTrees[t].transform.position;
                    position -= terrain.GetPosition();
                    // World position becomes the 0 to 1 terrain-relative form: x 250 on a 500-wide
                    // terrain at the origin gives 0.5.
                    position.x = position.x / terrainSize.x;
                    position.y = position.y / terrainSize.y;
                    position.z = position.z / terrainSize.z;
                    tis[i].position = position;
                    break;
                }
            }
        }
        terrainData.treeInstances = tis;
        terrain.terrainData = terrainData;
    }
}
