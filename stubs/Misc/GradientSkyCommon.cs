// Stand-in for Talteto's Gradient Sky asset (Talteto.GradientSkyCommon): a vertical strip mesh coloured from a gradient.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talteto
{
    public class GradientSkyCommon : MonoBehaviour
    {
        public Gradient gradient;
        [HideInInspector]
        public Gradient cacheGradient;

        protected void CreateDefaultGradient()
        {
            gradient = new Gradient();
            gradient.SetKeys(
                new[] { new GradientColorKey(new Color(0.6f, 0.8f, 1f), 0f), new GradientColorKey(new Color(0.15f, 0.35f, 0.8f), 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
        }

        protected Mesh CreateMesh()
        {
            var heights = new List<float> { 0f, 1f };
            foreach (var key in gradient.colorKeys)
                if (!heights.Contains(key.time))
                    heights.Add(key.time);
            heights.Sort();
            var vertices = new Vector3[heights.Count * 2];
            var colors = new Color[vertices.Length];
            var triangles = new int[(heights.Count - 1) * 6];
            for (int i = 0; i < heights.Count; i++)
            {
                float y = heights[i] - 0.5f;
                vertices[i * 2] = new Vector3(-0.5f, y, 0);
                vertices[i * 2 + 1] = new Vector3(0.5f, y, 0);
                colors[i * 2] = colors[i * 2 + 1] = gradient.Evaluate(heights[i]);
                if (i == 0)
                    continue;
                int t = (i - 1) * 6, b = (i - 1) * 2;
                triangles[t] = b;
                triangles[t + 1] = b + 2;
                triangles[t + 2] = b + 1;
                triangles[t + 3] = b + 1;
                triangles[t + 4] = b + 2;
                triangles[t + 5] = b + 3;
            }
            cacheGradient = new Gradient();
            cacheGradient.SetKeys(gradient.colorKeys, gradient.alphaKeys);
            var mesh = new Mesh();
            mesh.name = "GradientSky";
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.triangles = triangles;
            return mesh;
        }

        protected void CreateMeshRenderer()
        {
            if (!GetComponent<MeshRenderer>())
                gameObject.AddComponent<MeshRenderer>();
        }

        protected bool IsColorKeyApproxEqual(GradientColorKey a, GradientColorKey b)
        {
            return Near(a.time, b.time) && Near(a.color.r, b.color.r) && Near(a.color.g, b.color.g) && Near(a.color.b, b.color.b) && Near(a.color.a, b.color.a);
        }

        static bool Near(float x, float y)
        {
            return Math.Abs(x - y) < 1e-4f;
        }
    }
}
