using UnityEngine;

/// <summary>
/// An icon on the desktop or inside a folder window. The player's FolderOpener diving into it opens
/// its window.
/// </summary>
public class DesktopElement : MonoBehaviour
{
    [SerializeField] Window window;
    [SerializeField] SpriteRenderer mySprite;
    [SerializeField] Collider myCollider;
    [SerializeField] Sprite folderSprite;

    public Sprite FolderSprite()
    {
        return folderSprite;
    }

    /// <summary>
    /// Draws the icon just above the folder window that holds it.
    /// </summary>
    public void SetFolderLayer(int folderLayer)
    {
        mySprite.sortingOrder = folderLayer + 1;
    }

    public void SetFolderCollision(bool _interactable)
    {
        myCollider.enabled = _interactable;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out FolderOpener opener))
        {
            DesktopManager.instance.AddOpenWindow(window, mySprite.sortingOrder, this, FolderSprite());
        }
    }
}
