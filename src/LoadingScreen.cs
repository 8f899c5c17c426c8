using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading and Reset scenes: loads the match scene as soon as they start.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public int SceneIndex = 3;

    void Start()
    {
        SceneManager.LoadScene(SceneIndex);
    }
}
