/*
 * Scrolls the renderer's material texture sideways by AddOffsetX per second, wrapping the offset
 * with the remainder by repeat.
 */
using UnityEngine;

public class MaterialOffsetAnim : MonoBehaviour
{
    private Material material;
    public float AddOffsetX = 0.1f;
    public float repeat = 100;
    Vector2 v = new Vector2 (0, 0);
    void Start()
    {
        material = GetComponent<Renderer> ().material;
    }
    void Update()
    {
        v.x = (AddOffsetX * Time.deltaTime + v.x) % repeat;
        material.SetTextureOffset("_MainTex", v);
    }
}
