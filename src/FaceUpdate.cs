/*
 * Draws one button per assigned clip that cross-fades the Animator to that state with zero
 * duration. Every frame it also sets the weight of animator layer 1: full while the left mouse
 * button is held, then easing toward zero after release.
 */
using UnityEngine;

public class FaceUpdate : MonoBehaviour
{
    public AnimationClip[] animations;
    Animator anim;

    public float delayWeight;
    float current;
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void OnGUI()
    {
        foreach  (AnimationClip clip in animations)
        {
            if (GUILayout.Button(clip.name))
            {
                anim.CrossFade(clip.name, 0);
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            current = 1;
        }
        else
        {
            // Each frame moves a fixed fraction of the remaining distance toward 0. For example,
            // with delayWeight 0.1 the weight goes 1, 0.9, 0.81; a value of 0 holds it and 1 drops
            // it at once.
            current = Mathf.Lerp(current, 0, delayWeight);
        }
        anim.SetLayerWeight(1, current);
    }
}
