/*
 * Marks the host object in Awake so it survives later scene loads.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
