/*
 * Fades a text in while the player is inside this trigger and out after they leave. Each frame it
 * lerps the color toward opaque or transparent white.
 */
using UnityEngine;
using TMPro;

public class TextCollider : MonoBehaviour
{
    BoxCollider collider;
    [SerializeField] TextMeshProUGUI myText;
    [SerializeField] bool isColliding;
    public float fadeTime;

    // Start is called before the first frame update
    void Start()
    {
        collider = GetComponent<BoxCollider>(); 
    }

    // Update is called once per frame
    void Update()
    {
        if (isColliding)
        {
            // Lerping from the current color each frame gives an easing curve: with fadeTime 2 at
            // 60 fps, t is about 0.033, closing about 3% of the remaining gap per frame. A t of 1
            // or more jumps straight to the end color.
            float t = fadeTime * Time.deltaTime;
            Color BColor = myText.color;
            // The target is white, so any starting tint also shifts to white while fading.
            Color endColor = new Color32(255, 255, 255, 255);
            myText.color = Color.Lerp(BColor, endColor, t);
            return;
        }

        if (!isColliding)
        {
            float t = fadeTime * Time.deltaTime;
            Color BColor = myText.color;
            Color endColor = new Color32(255, 255, 255, 0);
            myText.color = Color.Lerp(BColor, endColor, t);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            isColliding = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            isColliding = false;
        }
    }
}
