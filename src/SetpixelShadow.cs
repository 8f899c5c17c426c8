/*
 * When apply is ticked, it paints every pixel of one baked lightmap's color texture black and
 * applies the change. It then stores the lightmaps back into LightmapSettings.
 */
using UnityEngine;

public class SetpixelShadow : MonoBehaviour
{
    [SerializeField]
    bool apply = false;
    [SerializeField]
    int index = 2;
	void Start()
    {
	}
	void Update()
    {
		if(apply)
        {
            // Assumes at least index+1 lightmaps are loaded, or indexing throws.
            LightmapData[] lightmaps = LightmapSettings.lightmaps;
            Texture2D texture2D = lightmaps[index].lightmapColor;
            for (int y = 0; y < texture2D.height; y++)
            {
                for (int x = 0; x < texture2D.width; x++)
                {
                    texture2D.SetPixel(x, y, Color.black);
                }
            }
            texture2D.Apply();
            // Clearing the flag makes the repaint run once per time it is ticked.
            apply = false;
            lightmaps[index].lightmapColor = texture2D;
            // Setting the whole array back is needed, because LightmapSettings.lightmaps gives a
            // copy of the array.
            LightmapSettings.lightmaps = lightmaps;
        }
	}
}
