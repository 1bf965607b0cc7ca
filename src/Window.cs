/*
 * Desktop window sprite that DesktopManager layers and activates. SetSortingLayer draws it one
 * order above a given value. SetActiveWindow tints it, then either passes its sorting order to
 * child DesktopElements for folders or stops player movement for image and text windows. Touching
 * a FolderOpener while this is the manager's current window closes windows.
 * SetAllFoldersInteractable toggles the collision of a folder's child elements. When no sprite is
 * assigned, the SpriteRenderer on the same GameObject is fetched as needed.
 */
using Sirenix.OdinInspector;
using System.Runtime.Serialization.Formatters;
using UnityEngine;

public class Window : MonoBehaviour
{

    [SerializeField] private Transform startingLocalPos;
    private bool currentlyActive;
    [SerializeField] private SpriteRenderer mySprite;

    public enum WindowType { FOLDER, IMAGE, TEXT, navigator }
    public WindowType windowType;

    [HideInInspector] public Transform playerTr;
    private DesktopElement parentFolder;

    [HideInInspector]
    public Vector2 StartingLocalPos()
    {
        // Returns the world position of the referenced transform, not its local position, with z
        // dropped by the Vector2 conversion.
        return startingLocalPos.position;
    }

    public SpriteRenderer MySprite()
    {
        return mySprite;
    }

    public DesktopElement ParentFolder()
    {
        return parentFolder;
    }

    public void SetParentFolder(DesktopElement _parentFolder)
    {
        parentFolder = _parentFolder;
    }

    public int SortingLayer()
    {
        return mySprite.sortingOrder;
    }

    void OnTriggerEnter(Collider other)
    {
        if (DesktopManager.instance.currentWindow == this)
        {
            if (other.TryGetComponent(out FolderOpener opener))
            {
                DesktopManager.instance.CloseWindows();
            }
        }
    }

    public void SetActiveWindow(Color color)
    {
        
        // Falls back to this object's SpriteRenderer when none was assigned, so the colour can be
        // set.
        if (mySprite == null)
        {
            mySprite = GetComponent<SpriteRenderer>();
        }
   
        mySprite.color = color;


        if (mySprite == null)
        {
            mySprite = GetComponent<SpriteRenderer>();
        }


        //if this element is a folder...
        if (windowType == WindowType.FOLDER)
        {
            //...make its contents layers higher...
            for (int i = 0; i < transform.childCount; i++)
            {
                // Only direct children are checked; deeper descendants are not reached.
                if (transform.GetChild(i).gameObject.TryGetComponent(out DesktopElement element))
                {
                    // Passes this window's sorting order so the child element can layer itself
                    // relative to the window.
                    element.SetFolderLayer(mySprite.sortingOrder);
                }
            }
        }
        else if (windowType == WindowType.IMAGE || windowType == WindowType.TEXT)
        {
            // Image and text windows freeze the player through the manager's player reference.
            DesktopManager.instance.playerRef.SetMovement(false);

        }

    }



    public void SetSortingLayer(int _sortingLayer)
    {
        if (mySprite == null)
        {
            mySprite = GetComponent<SpriteRenderer>();
        }

        // Adds one so the window sits above the given order; passing 4 sets order 5.
        mySprite.sortingOrder = _sortingLayer + 1;
    }



    public void SetAllFoldersInteractable(bool _interactable)
    {
        //if this element is a folder...
        if (windowType == WindowType.FOLDER)
        {
            //...set the collision of its contents
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.TryGetComponent(out DesktopElement element))
                {
                    // Like SetActiveWindow, this reaches only direct children that carry a
                    // DesktopElement.
                    element.SetFolderCollision(_interactable);
                }
            }
        }

    }
}
