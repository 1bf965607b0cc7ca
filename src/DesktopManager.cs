using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open windows: the window on top is tinted and its contents are touchable,
/// the ones behind are not.
/// </summary>
public class DesktopManager : MonoBehaviour
{
    public static DesktopManager instance;

    public RobinMovement playerRef;
    [HideInInspector] public Window currentWindow;

    [SerializeField] Color activeColor = Color.white;
    [SerializeField] Color inactiveColor = Color.gray;

    // Open windows in the order they were opened, the current one last.
    private List<Window> openWindows = new List<Window>();

    private void Awake()
    {
        instance = this;
    }

    public void AddOpenWindow(Window window, int sortingLayer, DesktopElement parentFolder, Sprite folderSprite)
    {
        if (currentWindow != null)
        {
            currentWindow.MySprite().color = inactiveColor;
            currentWindow.SetAllFoldersInteractable(false);
        }

        window.gameObject.SetActive(true);
        window.SetParentFolder(parentFolder);
        window.playerTr = playerRef.transform;
        // SetSortingLayer before SetActiveWindow, so the contents are layered from the new order.
        window.SetSortingLayer(sortingLayer);
        if (folderSprite != null)
        {
            window.MySprite().sprite = folderSprite;
        }
        window.SetActiveWindow(activeColor);
        window.SetAllFoldersInteractable(true);

        openWindows.Add(window);
        currentWindow = window;
    }

    /// <summary>
    /// Hides the window on top and frees the player. The window before it, if any, is on top again.
    /// </summary>
    public void CloseCurrentWindow()
    {
        currentWindow.gameObject.SetActive(false);
        openWindows.Remove(currentWindow);
        playerRef.SetMovement(true);

        currentWindow = openWindows.Count > 0 ? openWindows[openWindows.Count - 1] : null;
        if (currentWindow != null)
        {
            currentWindow.SetActiveWindow(activeColor);
            currentWindow.SetAllFoldersInteractable(true);
        }
    }

    public void CloseWindows()
    {
        while (currentWindow != null)
        {
            CloseCurrentWindow();
        }
    }
}
