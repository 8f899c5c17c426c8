/*
 * Invokes the AndroidEvent UnityEvent once in Awake and then removes this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlatformEvents : MonoBehaviour
{

    [SerializeField]
    UnityEvent IOSEvent;
    [SerializeField]
    UnityEvent AndroidEvent;

    void Awake()
    {
                AndroidEvent.Invoke();
        Destroy(this);
    }
}
