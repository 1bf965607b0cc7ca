using UnityEngine;

/// <summary>
/// The part of the player that opens the desktop elements it touches. The element opens its own
/// window; this only tells the animations that a dive happened.
/// </summary>
public class FolderOpener : MonoBehaviour
{
    private int enteringFrame = -1;

    public bool IsEntering()
    {
        return enteringFrame == Time.frameCount;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out DesktopElement element))
        {
            enteringFrame = Time.frameCount;
        }
    }
}
