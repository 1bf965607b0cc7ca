/*
 * Handles the end of a run: while the player is dead or has won, Return loads sceneToLoad, and the
 * two coroutines fade a defeat or win image up to full opacity. The flags are public and are only
 * reset in Start here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manu : MonoBehaviour
{
    public Image image;
    public Image winImage;

    /// <summary>
    /// This is the alpha added per frame, so 0.05 reaches opacity after about 20 frames, whatever
    /// the frame time.
    /// </summary>
    public float fadeSpeed;

    public bool isPlayerAlive;
    public bool playerWon;

    public string sceneToLoad;
    void Start()
    {
        isPlayerAlive = true;
        playerWon = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return) && !isPlayerAlive)
        {
            SceneManager.LoadScene(sceneToLoad);
            // Returning here keeps one key press from loading the scene twice when both flags are
            // set.
            return;
        }

        if (Input.GetKeyDown(KeyCode.Return) && playerWon)
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }

    /// <summary>
    /// Color alpha runs from 0 to 1, so the fade ends once the image is opaque.
    /// </summary>
    public IEnumerator FadeIn()
    {
        while(image.color.a < 1)
        {
            image.color = image.color + new Color(0, 0, 0, fadeSpeed);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator FadeInWin()
    {
        while (winImage.color.a < 1)
        {
            winImage.color = winImage.color + new Color(0, 0, 0, fadeSpeed);
            yield return new WaitForEndOfFrame();
        }
    }
}
