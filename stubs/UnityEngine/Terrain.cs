// Stand-in for the Unity engine (UnityEngine): terrain with a height map and tree instances, nothing drawn.
namespace UnityEngine
{
    public struct TreeInstance
    {
        public Vector3 position;
        public float widthScale, heightScale;
        public Color color, lightmapColor;
        public int prototypeIndex;
    }

    public class TreePrototype
    {
        public GameObject prefab;
    }

    public class TerrainData : Object
    {
        float[,] h = new float[33, 33];
        TreeInstance[] trees = new TreeInstance[0];
        public Vector3 size = new Vector3(1000, 600, 1000);
        public TreePrototype[] treePrototypes = new TreePrototype[0];
        /// <summary>
        /// Any size is taken as given and the heights are cleared. Unity clamps the resolution to a
        /// power of two plus one.
        /// </summary>
        public int heightmapResolution { get { return h.GetLength(0); } set { h = new float[value, value]; } }
        public TreeInstance[] treeInstances { get { return (TreeInstance[])trees.Clone(); } set { trees = (TreeInstance[])value.Clone(); } }
        public int treeInstanceCount => trees.Length;

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            for (int y = 0; y < heights.GetLength(0); y++)
                for (int x = 0; x < heights.GetLength(1); x++)
                    h[yBase + y, xBase + x] = heights[y, x];
        }

        internal float Sample(float u, float v)
        {
            int n = h.GetLength(0) - 1;
            float fx = Mathf.Clamp01(u) * n, fz = Mathf.Clamp01(v) * n;
            int x = System.Math.Min((int)fx, n - 1), z = System.Math.Min((int)fz, n - 1);
            fx -= x;
            fz -= z;
            float a = Mathf.LerpUnclamped(h[z, x], h[z, x + 1], fx), b = Mathf.LerpUnclamped(h[z + 1, x], h[z + 1, x + 1], fx);
            return Mathf.LerpUnclamped(a, b, fz) * size.y;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public float treeBillboardDistance = 50, detailObjectDistance = 80, heightmapPixelError = 5;
        public int lightmapIndex = -1;

        public static Terrain activeTerrain
        {
            get
            {
                foreach (var c in Engine.comps)
                    if (c is Terrain t && !t.dead && t.en && t.go.activeInHierarchy)
                        return t;
                return null;
            }
        }

        public Vector3 GetPosition() => transform.position;

        public float SampleHeight(Vector3 worldPosition)
        {
            var p = worldPosition - GetPosition();
            return terrainData.Sample(p.x / terrainData.size.x, p.z / terrainData.size.z);
        }
    }
}
