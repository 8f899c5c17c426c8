/*
 * At start, assigns a random entry of Materials to this renderer; the upper bound of the int Range
 * is exclusive.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {
    public Material[] Materials;

    void Start() {
        GetComponent<Renderer>().material = Materials[Random.Range(0, Materials.Length)];
    }
}
