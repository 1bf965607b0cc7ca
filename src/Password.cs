/*
 * Compares typed text with a stored password, ignoring case. On a mismatch it shows the denied
 * message in red for one real-time second. On a match it closes the current window through
 * DesktopManager and opens windowToOpen at this window's sorting order. For navigator windows it
 * also moves the player to that window's starting position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Password : Window
{
    [SerializeField] string label;
    [SerializeField] TMP_Text labelElement;
    [SerializeField] Button verufyButton;
    [SerializeField] TMP_InputField input;
    [SerializeField] string password;
    /// <summary>
    /// Holds the result of the last check, which ValidationTextAnimation reads to pick its message.
    /// </summary>
    [HideInInspector] public bool valid;

    [Space]
    [SerializeField] TMP_Text labelVerify;
    [TextArea]
    [SerializeField] string labelSucces;
    [TextArea]
    [SerializeField] string labelDenied;

    [SerializeField] Window windowToOpen;

    private void Awake()
    {
        labelElement.text = label;
        labelVerify.text = "";
    }

    public void ValidatePassword()
    {
        // Both sides are lowercased, so "Open" and "open" match.
        if (input.text.ToLower() != password.ToLower())
        {
            valid = false;

            // Stopping before starting restarts the timer, so each failed attempt shows the
            // message for a full second rather than being cleared early by an older run.
            StopCoroutine("ValidationTextAnimation");
            StartCoroutine("ValidationTextAnimation");
            return;
        }

        valid = true;

        DesktopManager.instance.CloseCurrentWindow();
        DesktopManager.instance.AddOpenWindow(windowToOpen, MySprite().sortingOrder, null, ParentFolder().FolderSprite());

        if (windowToOpen.windowType == WindowType.navigator)
        {
            playerTr.position = windowToOpen.StartingLocalPos();
        }
    }
    
  

    IEnumerator ValidationTextAnimation()
    {
        if (valid)
        {
            labelVerify.text = labelSucces;
            labelVerify.color = Color.green;
            // Real-time waiting keeps the message timing unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(1f);
            labelVerify.text = "";
        }
        else
		{
            labelVerify.text = labelDenied;
            labelVerify.color = Color.red;
            yield return new WaitForSecondsRealtime(1f);
            labelVerify.text = "";
        }
    }
}
