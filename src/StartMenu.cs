using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Return loads sceneToLoad from any frame in which this is active.
/// </summary>
public class StartMenu : MonoBehaviour
{
    public string sceneToLoad;
   
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
