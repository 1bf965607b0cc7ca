/*
 * Drives small scene scripts through a headless host and checks the results after a set number of
 * frames. Each test starts with Host.Clear, builds its objects in code, sets inputs and fields,
 * then advances frames with Host.Frames or Press before asserting positions, angles, colour
 * alphas, scene names or destroyed objects. Press and Mover are shared helpers: one feeds a key
 * into a single frame, the other builds a tagged box that moves by physics.
 */
using System;
using EpicToonFX;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menus, the scene's props, the arrow, the cameras and the effects.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// Sets the key and then runs exactly one frame, so the press is checked within that frame and
    /// scene changes can be asserted right after.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
    }

    /// <summary>
    /// Builds a unit box with the given tag and a Rigidbody moving at the given velocity,
    /// activating it last so the object starts with tag and body in place.
    /// </summary>
    static GameObject Mover(string name, string tag, Vector3 position, Vector3 velocity)
    {
        GameObject mover = Program.Box(name, position, new Vector3(1, 1, 1));
        mover.tag = tag;
        mover.AddComponent<Rigidbody>().velocity = velocity;
        mover.SetActive(true);
        return mover;
    }

    [Fact]
    public void StartMenu_ReturnLoadsTheSceneToLoad()
    {
        Host.Clear();
        new GameObject("Menu").AddComponent<StartMenu>().sceneToLoad = "Level";
        Host.Frames(3);
        // Before Return is pressed the active scene is still the host's own scene, "Test", so the
        // load must come from the key press.
        Assert.Equal("Test", SceneManager.GetActiveScene().name);
        Press(KeyCode.Return);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Manager_OneInstanceSurvivesSceneLoadsAndEscapeQuits()
    {
        Host.Clear();
        Manager first = new GameObject("Manager").AddComponent<Manager>();
        GameObject copy = new GameObject("Copy");
        copy.AddComponent<Manager>();
        Host.Clear();
        // Unity's overloaded equality makes a destroyed object compare equal to null; the first
        // Manager outlives the second Host.Clear, while the copy, added when an instance already
        // existed, is gone.
        Assert.True(first != null);
        Assert.True(copy == null);
        Assert.Same(first, Manager.instance);

        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the press so later tests are not affected by this
        // flag.
        Application.quitting += onQuit;
        Press(KeyCode.Escape);
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void Manu_FadesEndWhenOpaqueAndReturnReloadsOnlyAfterDeathOrWin()
    {
        Host.Clear();
        Manu manu = new GameObject("Manu").AddComponent<Manu>();
        manu.image = manu.gameObject.AddComponent<Image>();
        manu.winImage = manu.gameObject.AddComponent<Image>();
        manu.image.color = manu.winImage.color = new Color(0, 0, 0, 0);
        // Both fades start from alpha 0 and are expected to have reached alpha 1 within 20 frames.
        manu.fadeSpeed = 0.25f;
        manu.sceneToLoad = "Level";
        manu.StartCoroutine(manu.FadeIn());
        manu.StartCoroutine(manu.FadeInWin());
        Host.Frames(20);
        Assert.Equal(1, manu.image.color.a);
        Assert.Equal(1, manu.winImage.color.a);

        // With the player neither dead nor the winner, Return must not load a scene; after
        // playerWon is set, the same key loads sceneToLoad.
        Press(KeyCode.Return);
        Assert.Equal("Test", SceneManager.GetActiveScene().name);
        manu.playerWon = true;
        Press(KeyCode.Return);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);

        Host.Clear();
        manu = new GameObject("Manu").AddComponent<Manu>();
        manu.sceneToLoad = "Level";
        // The flag is set after a frame has run, so it is changed once the new component has
        // started.
        Host.Frames(1);
        manu.isPlayerAlive = false;
        Press(KeyCode.Return);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Princess_LoadsTheEndOnlyForThePlayer()
    {
        Host.Clear();
        Program.Box("Princess", new Vector3(3, 0, 0), new Vector3(1, 1, 1), true).AddComponent<PrincessBitcoin>().gameObject.SetActive(true);
        // The crate moves through the princess box with the wrong tag and must leave the scene
        // unchanged; only the tagged player loads "FINITO".
        Mover("Crate", "Untagged", Vector3.zero, new Vector3(10, 0, 0));
        Host.Frames(20);
        Assert.Equal("Test", SceneManager.GetActiveScene().name);
        Mover("Player", "Player", Vector3.zero, new Vector3(10, 0, 0));
        Host.Frames(20);
        Assert.Equal("FINITO", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TextCollider_FadesInWhileThePlayerIsInsideAndOutAfter()
    {
        Host.Clear();
        GameObject hint = Program.Box("Hint", new Vector3(2, 0, 0), new Vector3(1, 1, 1), true);
        TextCollider text = hint.AddComponent<TextCollider>();
        TMP_Text label = hint.AddComponent<TextMeshProUGUI>();
        label.color = new Color(1, 1, 1, 0);
        // Assigns the label to the component's myText member by name, since the test sets it
        // through Program.Set rather than as a field.
        Program.Set(text, "myText", label);
        text.fadeTime = 5;
        hint.SetActive(true);
        GameObject player = Mover("Player", "Player", new Vector3(2, 0, 0), Vector3.zero);
        Host.Frames(15);
        // The player stays inside the hint box for 15 frames with fadeTime 5, and the alpha must
        // already be above 0.3; it is saved to compare with the fade-out.
        float inside = label.color.a;
        Assert.True(inside > 0.3f);
        // A speed of 100 takes the player out of the box quickly, after which alpha must fall
        // below half the saved value within 10 frames.
        player.GetComponent<Rigidbody>().velocity = new Vector3(100, 0, 0);
        Host.Frames(10);
        Assert.True(label.color.a < inside / 2);
    }

    [Fact]
    public void Arrow_FacesItsFlightKillsArchersAndBrutesAndSticksInObstacles()
    {
        Host.Clear();
        GameObject archer = Program.Box("ArcherCollider", new Vector3(2, 0, 0), new Vector3(1, 1, 1));
        archer.tag = "enemy";
        archer.AddComponent<EnemyArcher>();
        GameObject brute = new GameObject("Brute");
        brute.AddComponent<EnemyBrute>();
        GameObject bruteCollider = Program.Box("BruteCollider", new Vector3(4, 0, 0), new Vector3(1, 1, 1));
        // The brute's collider is a child, so the assertion that brute is null shows that a hit on
        // the child removes the parent object.
        bruteCollider.transform.parent = brute.transform;
        bruteCollider.tag = "enemy";
        GameObject guard = Program.Box("GuardCollider", new Vector3(6, 0, 0), new Vector3(1, 1, 1));
        guard.tag = "enemy";
        guard.AddComponent<EnemyArcher>();
        GameObject wall = Program.Box("Wall", new Vector3(8, 0, 0), new Vector3(1, 1, 1));
        wall.tag = "Obstacle";
        foreach (GameObject each in new[] { archer, bruteCollider, guard, wall }) each.SetActive(true);

        GameObject arrow = Program.Box("Arrow", Vector3.zero, new Vector3(0.5f, 0.1f, 0.1f), true);
        GameObject grab = Program.Box("Grab", Vector3.zero, new Vector3(0.5f, 0.1f, 0.1f));
        grab.transform.parent = arrow.transform;
        PlayerArrow flight = arrow.AddComponent<PlayerArrow>();
        flight.col = arrow.GetComponent<BoxCollider>();
        flight.grabCollider = grab.GetComponent<BoxCollider>();
        arrow.AddComponent<Rigidbody>().velocity = new Vector3(-5, 5, 0);
        arrow.SetActive(true);
        Host.Frames(1);
        // The arrow faces its velocity: for (-5, 5, 0) the angle about z is atan2(5, -5), which is
        // 135 degrees.
        Assert.Equal(135, arrow.transform.eulerAngles.z, 3);

        // The arrow is reset to the origin and fired along +x through the archer at 2, the brute
        // at 4 and the guard at 6 toward the wall at 8.
        arrow.transform.position = Vector3.zero;
        arrow.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        Host.Frames(50);
        Assert.True(archer == null);
        Assert.True(brute == null);
        Assert.True(guard != null);
        // Once stuck in the obstacle the arrow has lost its Rigidbody, its own collider is off and
        // the grab collider is active, and it rests between x 7 and 8.
        Assert.True(arrow.GetComponent<Rigidbody>() == null);
        Assert.False(flight.col.enabled);
        Assert.True(grab.activeSelf);
        Assert.InRange(arrow.transform.position.x, 7, 8);
    }

    [Fact]
    public void Cameras_FollowTheTargetAndClampThePitch()
    {
        Host.Clear();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(1, 2, 3);
        TerribleCamera follow = new GameObject("Camera").AddComponent<TerribleCamera>();
        follow.Target = target.transform;
        follow.Offset = new Vector3(0, 4, -4);

        TerribleFPSCamera look = new GameObject("Head").AddComponent<TerribleFPSCamera>();
        look.RotateX = new GameObject("Pitch").transform;
        look.RotateY = new GameObject("Yaw").transform;
        Input.SetAxis("Mouse Y", 2000);
        Input.SetAxis("Mouse X", 100);
        Host.Frames(2);
        // The follow camera sits at target plus offset: (1, 2, 3) + (0, 4, -4) = (1, 6, -1), and
        // looks along the target minus its position, (0, -4, 4), which normalizes to (0, -1, 1)
        // scaled.
        Assert.Equal(new Vector3(1, 6, -1), follow.transform.position);
        Host.Near(new Vector3(0, -1, 1).normalized, follow.transform.forward);
        // A large upward mouse input is clamped to a pitch of 280, which is -80 degrees, and a
        // large downward one to 80.
        Assert.Equal(280, look.RotateX.eulerAngles.x, 2);
        Assert.Equal(20, look.RotateY.eulerAngles.y, 2);
        Input.SetAxis("Mouse Y", -4000);
        Host.Frames(1);
        Assert.Equal(80, look.RotateX.eulerAngles.x, 2);
    }

    [Fact]
    public void RotateAndSpriteMovement_SpinAboutZAndFollowThePlayer()
    {
        Host.Clear();
        GameObject spinner = new GameObject("Spinner");
        spinner.transform.position = new Vector3(3, 1, 0);
        spinner.AddComponent<Rotate>();
        GameObject player = new GameObject("Player");
        SpriteMovement sprite = new GameObject("Sprite").AddComponent<SpriteMovement>();
        sprite.player = player;
        player.transform.position = new Vector3(4, 5, 0);
        Host.Frames(50);
        // After 50 frames the spinner has turned 20 degrees about z without moving, and the sprite
        // sits on the player's position.
        Assert.Equal(20, spinner.transform.eulerAngles.z, 2);
        Assert.Equal(new Vector3(3, 1, 0), spinner.transform.position);
        Assert.Equal(player.transform.position, sprite.transform.position);
    }

    [Fact]
    public void Effects_LightFadesPitchVariesAndRotationTakesItsSpace()
    {
        Host.Clear();
        GameObject flash = new GameObject("Flash");
        flash.AddComponent<Light>().intensity = 2;
        flash.AddComponent<ETFXLightFade>();
        // After 11 frames the fading light component has been removed.
        Host.Frames(11);
        Assert.True(flash.GetComponent<Light>() == null);

        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>().pitch = 2;
        sound.AddComponent<ETFXPitchRandomizer>();
        Host.Frames(1);
        // The randomized pitch stays within 10 percent of the starting value of 2, giving 1.8 to
        // 2.2.
        Assert.InRange(sound.GetComponent<AudioSource>().pitch, 1.8f, 2.2f);

        ETFXRotation local = new GameObject("Local").AddComponent<ETFXRotation>();
        ETFXRotation world = new GameObject("World").AddComponent<ETFXRotation>();
        world.rotateSpace = ETFXRotation.spaceEnum.World;
        foreach (ETFXRotation each in new[] { local, world })
        {
            // Pitching by 90 degrees about x points forward straight down, (0, -1, 0).
            each.transform.rotation = Quaternion.Euler(90, 0, 0);
            each.rotateVector = new Vector3(0, 90, 0);
        }
        Host.Frames(50);
        // Turning about the local y axis swings the downward forward toward +x, while turning
        // about world y leaves a forward that points along that axis unchanged, still (0, -1, 0).
        Host.Near(Vector3.right, local.transform.forward);
        Host.Near(new Vector3(0, -1, 0), world.transform.forward);
    }
}
