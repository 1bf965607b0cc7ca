/*
 * Loads the FINITO scene as soon as an object tagged Player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrincessBitcoin : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            SceneManager.LoadScene("FINITO");
        }
    }
}
