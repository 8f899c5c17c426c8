/*
 * Applies terrain, draw-distance and post-processing settings for the current quality level when
 * the scene wakes. It also loads the weapon item list from Resources into a static field that
 * IngameManager draws loot from. Pressing T saves a screenshot.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class IngameScript : MonoBehaviour
{
    public static WeaponItems weaponItems;
    public Terrain terrain;
    public PostProcessingBehaviour processingBehaviour;
    public PostProcessingBehaviour planeProcessingBehaviour;

    [SerializeField] private PostProcessingProfile profile1;
    [SerializeField] private PostProcessingProfile profile2;
    public Terrain GrassTerrain;
    public GameObject[] GrassPrefabs;

    private void Awake()
    {
        AdScript.DestroyBanner();

        // Levels 0 and 1 shorten grass, billboard and clip distances; levels 2 and 3 only adjust
        // tree and terrain detail. Levels 4 and 5 enable post-processing with the first or second
        // profile, and any other level changes nothing.
        var qLevel = QualitySettings.GetQualityLevel();

        if (qLevel == 0)
        {
            GrassTerrain.detailObjectDistance = 70;
            terrain.treeBillboardDistance = 20;
            Camera.main.farClipPlane = 650;
            processingBehaviour.enabled = false;
            terrain.heightmapPixelError = 130;
        }
        else if (qLevel == 1)
        {
            GrassTerrain.detailObjectDistance = 110;
            terrain.treeBillboardDistance = 20;
            Camera.main.farClipPlane = 750;
            processingBehaviour.enabled = false;
            terrain.heightmapPixelError = 100;
        }
        else if (qLevel == 2)
        {
            terrain.treeBillboardDistance = 50;
            processingBehaviour.enabled = false;
            terrain.heightmapPixelError = 100;
        }
        else if (qLevel == 3)
        {
            terrain.treeBillboardDistance = 50;
            processingBehaviour.enabled = false;
            terrain.heightmapPixelError = 60;
        }
        else if (qLevel == 4)
        {
            processingBehaviour.enabled = true;
            terrain.treeBillboardDistance = 60;
            processingBehaviour.profile = profile1;
            terrain.heightmapPixelError = 60;
        }
        else if (qLevel == 5)
        {
            terrain.treeBillboardDistance = 60;
            processingBehaviour.enabled = true;
            processingBehaviour.profile = profile2;
            terrain.heightmapPixelError = 30;
        }

        // Resources.Load returns null when no asset has this name, and the as-cast gives null for
        // an asset of another type.
        weaponItems = Resources.Load("WeaponItems") as WeaponItems;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            // The number is 1 to 999, so a later capture may overwrite an earlier file.
            ScreenCapture.CaptureScreenshot("Pic" + Random.Range(1, 1000) + ".png");
        }
    }
}
