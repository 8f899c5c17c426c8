/*
 * Caches one material per shader name. Get looks the name up; on a miss it builds a material from
 * Shader.Find, or throws if no shader has that name. Dispose destroys every cached material and
 * empties the cache.
 */
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : System.IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                if (shader == null)
                    throw new System.ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps only the text after the last '/', e.g. "Hidden/Post FX/Bloom"
                // becomes "PostFX - Bloom"; a name with no slash stays whole because LastIndexOf
                // returns -1.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            // Clearing makes a later Get build new materials instead of returning destroyed ones.
            m_Materials.Clear();
        }
    }
}
