/*
 * Picks a post-processing profile for the current quality level and turns the effect off when that
 * level has none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class SetPostProcess : MonoBehaviour
{
    [SerializeField]
    private PostProcessingProfile[] postProcessingProfiles;

    // Start is called before the first frame update
    void Start()
    {
        RefreshPostProcess();

    }
    public void Refresh()
    {
        // Waits until the end of the frame before reading the quality level again.
        StartCoroutine(Wait());
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        RefreshPostProcess();
    }
    private void RefreshPostProcess()
    {
        // A level at or past the array length throws IndexOutOfRangeException here.
        int i = QualitySettings.GetQualityLevel();
        if (postProcessingProfiles[i] != null)
        {
            // Enabled and profile are always set together, so a disabled behaviour never keeps an
            // old profile.
            GetComponent<PostProcessingBehaviour>().enabled = true;
            GetComponent<PostProcessingBehaviour>().profile = postProcessingProfiles[i];
        }
        else
        {
            GetComponent<PostProcessingBehaviour>().enabled = false;
            GetComponent<PostProcessingBehaviour>().profile = null;
        }
    }
}
