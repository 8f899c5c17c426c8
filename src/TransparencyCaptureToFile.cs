/*
 * Captures the children of this object to PNG files one at a time: the capture coroutine hides
 * every child, shows child n, saves a transparent screenshot through zzTransparencyCapture, then
 * restarts itself for the next child until all are done. When capturem is false it takes a single
 * shot, named after the image's sprite or a random number. It runs on Start and on each C key
 * press, provided children exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TransparencyCaptureToFile : MonoBehaviour
{
    public Image image;
    /// <summary>
    /// Index of the child shown and captured next; it is reset to 0 after the last child, so a
    /// later run starts over.
    /// </summary>
    private int n;
    public bool capturem = true;

    public IEnumerator capture()
    {
        // The hiding, showing and capture happen only after the current frame has finished
        // rendering.
        yield return new WaitForEndOfFrame();

        //hide all
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        //enable just one
        transform.GetChild(n).gameObject.SetActive(true);

        //if capturem == true -> capture ALL
        if (capturem)
        {
            zzTransparencyCapture.captureScreenshot(transform.GetChild(n).name + ".png");

            n++;

            if (n < transform.childCount)
            {
                // Each step starts a fresh coroutine, so with three children the order is 0, 1, 2,
                // and then n goes back to 0.
                StartCoroutine(capture());
            }
            else
            {
                n = 0;
            }
        }
        else
        {
            // In this mode n is never advanced, so the same child stays shown for every shot.
            if (image)
            {
                //capture by name
                zzTransparencyCapture.captureScreenshot(image.sprite.name + ".png");
            }
            else
            {
                //capture with random number
                zzTransparencyCapture.captureScreenshot(Random.Range(1, 999) + ".png");
            }
        }
    }

    void Start()
    {
        if (transform.childCount > 0)
            StartCoroutine(capture());
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.C) && transform.childCount > 0)
        {
            StartCoroutine(capture());
        }
    }
}
