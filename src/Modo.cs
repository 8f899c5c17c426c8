/*
 * Steps through numbered test stages. The static count survives scene reloads, and each Start
 * invokes the UnityEvent at that index and applies extra stage settings. PressModo advances count
 * and reloads "Ingame" until the last event. While count is not 0, Update gives each ramp clone
 * the material from mati at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using Aqua;

public class Modo : MonoBehaviour
{
    public Mesh[] ReplaceMeshes;
    public Material[] mati;
    public GameObject[] Hider;
    public GameObject Canvas;

    /// <summary>
    /// Static so the stage index persists when PressModo reloads the scene; it indexes both
    /// unityEvents and mati.
    /// </summary>
    private static int count;

    private Text text;

    public UnityEvent[] unityEvents;

    bool cbool = true;
    float timer = 3f;
    void Start()
    {
        Debug.LogError("dsdsd" + Camera.main.renderingPath);
        text = GetComponentInChildren<Text>();
        text.text = "Modo: " + count;
        unityEvents[count].Invoke();
        // Stage 9 hides every Hider object; stages 13 to 15 change the main camera's rendering
        // path.
        if (count == 9)
            foreach (GameObject go in Hider)
                if (go)
                    go.SetActive(false);

        if (count == 13)
        {
            Camera.main.renderingPath = RenderingPath.DeferredShading;
        }

        if (count == 14)
        {
            Camera.main.renderingPath = RenderingPath.DeferredLighting;
        }
        if (count == 15)
        {
            Camera.main.renderingPath = RenderingPath.VertexLit;
        }

    }

    public void PressModo()
    {
        // Stops at the last index: with 16 events, count tops out at 15 and the label shows the
        // end.
        if (count + 1 >= unityEvents.Length)
        {
            text.text = "Modo: Fin";
        }
        else
        {
            count++;
            SceneManager.LoadScene("Ingame");
        }
    }

    /// <summary>
    /// Ramps already recoloured, so each clone gets its material once; the list starts empty with
    /// each scene load.
    /// </summary>
    List<Transform> marvolt = new List<Transform>();

    // Update is called once per frame
    void Update()
    {
        if (count != 0)
        {
            foreach (BuildObjScript buildObj in FindObjectsOfType<BuildObjScript>())
            {
                Transform trans = buildObj.transform;
                if (trans.name == "Ramp(Clone)")
                {
                    if (!marvolt.Contains(trans))
                    {
                        // The ramp's second child carries the renderer that is recoloured.
                        trans.GetChild(1).GetComponent<Renderer>().sharedMaterial = mati[count];
                        marvolt.Add(trans);
                    }
                }
            }
        }
    }
}
