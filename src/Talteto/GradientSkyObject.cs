/*
 * Draws a sky gradient on a mesh, also in edit mode. Reset builds a default gradient, a mesh and a
 * vertex-colour material and scales the object. Update rebuilds the mesh whenever the gradient's
 * colour keys differ from cacheGradient.
 */
using UnityEngine;

namespace Talteto
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public class GradientSkyObject : GradientSkyCommon
    {
        [HideInInspector]
        public MeshFilter meshFilter;

        void Reset()
        {
            CreateDefaultGradient();

            meshFilter = GetComponent<MeshFilter>();
            meshFilter.sharedMesh = CreateMesh();
            CreateMeshRenderer();
            Material material = new Material(Shader.Find("Custom/VertexColorObject"));
            GetComponent<MeshRenderer>().sharedMaterial = material;
            transform.localScale = new Vector3(20, 10, 1);
        }

        void Update()
        {
            // Comparing counts first keeps the loop below from indexing past cacheGradient's keys.
            if (gradient.colorKeys.Length != cacheGradient.colorKeys.Length)
            {
                meshFilter.sharedMesh = CreateMesh();
            }
            else
            {
                for (int i = 0; i < gradient.colorKeys.Length; i++)
                {
                    // A single key that is not approximately equal is enough to rebuild, so the
                    // loop stops there.
                    if (!IsColorKeyApproxEqual(gradient.colorKeys[i], cacheGradient.colorKeys[i]))
                    {
                        meshFilter.sharedMesh = CreateMesh();
                        break;
                    }
                }
            }
        }
    }
}
