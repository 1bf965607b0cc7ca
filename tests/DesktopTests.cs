/*
 * Builds desktop windows and icons on the example's level, moves the player onto icons one frame
 * at a time, and checks which window DesktopManager.instance reports as current, along with
 * sorting numbers, colours, collider states and whether the player may move. The scripts' fields
 * are filled by name through Program.Set before their objects are activated. The password, volume,
 * quit and form-row tests call their scripts' public methods directly. Each test starts from
 * Host.Level or Host.Clear.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The desktop's windows, opened by the player of the example's level diving into icons.
/// </summary>
public class DesktopTests
{
    static Window MakeWindow(string name, Vector3 position, Window.WindowType type)
    {
        GameObject window = Program.Box(name, position, new Vector3(2, 2, 1), true);
        window.AddComponent<SpriteRenderer>();
        window.AddComponent<Window>().windowType = type;
        return window.GetComponent<Window>();
    }

    static DesktopElement Icon(Vector3 position, Window window, Transform folder = null)
    {
        GameObject icon = Program.Box("Icon", position, new Vector3(1, 1, 1), true);
        // The parent setter keeps the world position, so the icon stays where it was placed while
        // becoming part of the folder window; a null folder leaves it at the root.
        icon.transform.parent = folder;
        DesktopElement element = icon.AddComponent<DesktopElement>();
        Program.Set(element, "window", window);
        Program.Set(element, "mySprite", icon.AddComponent<SpriteRenderer>());
        Program.Set(element, "myCollider", icon.GetComponent<BoxCollider>());
        Program.Set(element, "folderSprite", new Sprite());
        // Activated last so that any script it wakes sees the fields set above; an icon under an
        // inactive folder is not woken here, because activeInHierarchy also checks the parents.
        icon.SetActive(true);
        return element;
    }

    static void MovePlayer(RobinMovement player, float x)
    {
        // A single frame after the teleport lets the physics step report the overlap at the new x
        // before the asserts.
        player.transform.position = new Vector3(x, 1, 0);
        Host.Frames(1);
    }

    [Fact]
    public void Windows_OpenOnTopOfEachOtherAndTouchingTheTopOneClosesThem()
    {
        RobinMovement player = Host.Level();
        Window folder = MakeWindow("Folder", new Vector3(0, 30, 0), Window.WindowType.FOLDER);
        Window picture = MakeWindow("Picture", new Vector3(12, 1, 0), Window.WindowType.IMAGE);
        DesktopElement desktopIcon = Icon(new Vector3(8, 0.5f, 0), folder);
        DesktopElement inner = Icon(new Vector3(10, 0.5f, 0), picture, folder.transform);
        DesktopManager desktop = DesktopManager.instance;

        MovePlayer(player, 8);
        Assert.Same(folder, desktop.currentWindow);
        Assert.Equal(1, folder.SortingLayer());
        Assert.Same(desktopIcon.FolderSprite(), folder.MySprite().sprite);
        // The inner icon is drawn at 2, one above its folder's layer 1, and the picture opened
        // from it next takes 3.
        Assert.Equal(2, inner.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(inner.GetComponent<BoxCollider>().enabled);

        MovePlayer(player, 10);
        Assert.Same(picture, desktop.currentWindow);
        Assert.Equal(3, picture.SortingLayer());
        Assert.Equal(Color.white, picture.MySprite().color);
        // Only the top window stays live: the folder beneath turns gray and its icon's collider
        // goes off, so the physics step skips that icon.
        Assert.Equal(Color.gray, folder.MySprite().color);
        Assert.False(inner.GetComponent<BoxCollider>().enabled);
        Assert.False(player.IsMovementEnabled());

        // The picture window itself stands at x 12, so touching the top window closes both it and
        // the folder under it and gives movement back.
        MovePlayer(player, 12);
        Assert.Null(desktop.currentWindow);
        Assert.False(folder.gameObject.activeSelf);
        Assert.False(picture.gameObject.activeSelf);
        Assert.True(player.IsMovementEnabled());
    }

    [Fact]
    public void Password_MatchInAnyCaseOpensTheNextWindowAndAWrongOneIsDeniedForASecond()
    {
        RobinMovement player = Host.Level();
        Window navigator = MakeWindow("Navigator", new Vector3(0, 40, 0), Window.WindowType.navigator);
        GameObject start = new GameObject("Start");
        start.transform.position = new Vector3(-5, 6, 0);
        // The world position of this transform, (-5, 6, 0), is where the player is expected after
        // the password opens the navigator.
        Program.Set(navigator, "startingLocalPos", start.transform);

        GameObject window = Program.Box("Password", new Vector3(0, 30, 0), new Vector3(2, 2, 1), true);
        window.AddComponent<SpriteRenderer>();
        Password password = window.AddComponent<Password>();
        TMP_Text verify = window.AddComponent<TextMeshProUGUI>();
        TMP_InputField input = window.AddComponent<TMP_InputField>();
        Program.Set(password, "labelElement", window.AddComponent<TextMeshProUGUI>());
        Program.Set(password, "labelVerify", verify);
        Program.Set(password, "input", input);
        Program.Set(password, "password", "Open Sesame");
        Program.Set(password, "labelDenied", "Denied");
        Program.Set(password, "windowToOpen", navigator);
        // The Password component is passed where Icon expects a Window, so the icon at x 8 opens
        // the password window itself.
        Icon(new Vector3(8, 0.5f, 0), password);
        MovePlayer(player, 8);
        Assert.Same(password, DesktopManager.instance.currentWindow);

        input.text = "open says me";
        password.ValidatePassword();
        Assert.Equal("Denied", verify.text);
        Assert.Equal(Color.red, verify.color);
        // The denial text holds through 49 frames and is cleared on the 50th.
        Host.Frames(49);
        Assert.Equal("Denied", verify.text);
        Host.Frames(1);
        Assert.Equal("", verify.text);

        // This differs from "Open Sesame" only in letter case and still matches; the password
        // window then hides and the player is moved to the navigator's start.
        input.text = "OPEN sesame";
        password.ValidatePassword();
        Assert.Same(navigator, DesktopManager.instance.currentWindow);
        Assert.False(window.activeSelf);
        Assert.Equal(new Vector3(-5, 6, 0), player.transform.position);
    }

    [Fact]
    public void Volume_TakesTheSliderValue()
    {
        Host.Clear();
        GameObject window = new GameObject("Volume");
        Volume volume = window.AddComponent<Volume>();
        Slider slider = window.AddComponent<Slider>();
        AudioSource source = window.AddComponent<AudioSource>();
        Program.Set(volume, "slider", slider);
        Program.Set(volume, "audioSource", source);
        slider.value = 0.3f;
        volume.ChangeVolume();
        Assert.Equal(0.3f, source.volume);
    }

    [Fact]
    public void Quit_QuitsTheApplication()
    {
        Host.Clear();
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        new GameObject("Quit").AddComponent<Quit>().QuitGame();
        // Detached before the assert so the handler does not stay on the static event for later
        // tests sharing the one world.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void FormRow_FillsItsDropdownsAndValidatesOnlyTheSolutions()
    {
        Host.Clear();
        GameObject row = new GameObject("Row");
        // Deactivated before FormRow is added, so its wake-up waits until the fields below are
        // set; SetActive(true) then wakes it.
        row.SetActive(false);
        FormRow form = row.AddComponent<FormRow>();
        form.leftDropdown = row.AddComponent<TMP_Dropdown>();
        form.rightDropdown = row.AddComponent<TMP_Dropdown>();
        form.leftElemtents = new List<string> { "Name", "Age" };
        form.rightElemtents = new List<string> { "Robin", "12", "Ninja" };
        form.leftSolution = "Age";
        form.rightSolution = "12";
        row.SetActive(true);
        // No frame runs before this check, so the dropdowns are filled during SetActive itself, in
        // list order.
        Assert.Equal("Ninja", form.rightDropdown.options[2].text);

        form.leftDropdown.value = 1;
        form.rightDropdown.value = 1;
        // Index 1 on each side picks "Age" and "12", both solutions; index 2 on the right
        // ("Ninja") or index 0 on the left ("Name") fails.
        Assert.True(form.ValidateRow());
        form.rightDropdown.value = 2;
        Assert.False(form.ValidateRow());
        form.rightDropdown.value = 1;
        form.leftDropdown.value = 0;
        Assert.False(form.ValidateRow());
    }
}
