using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host for the tests: each test starts on an empty scene with no axis held, then runs
/// frames with the input it sets.
/// </summary>
static class Host
{
    public static void Clear()
    {
        foreach (string axis in new[] { "Horizontal", "Mouse X", "Mouse Y" }) Input.SetAxis(axis, 0);
        SceneManager.LoadScene("Test");
        Engine.Frame();
    }

    /// <summary>The example's level, its player landed on the ground at x = 0.</summary>
    public static RobinMovement Level()
    {
        Clear();
        Program.Build("Level");
        Frames(30);
        return Program.player;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Jump()
    {
        Input.PressButton("Jump");
        Engine.Frame();
    }

    public static Vector3 Velocity(Component body) => body.GetComponent<Rigidbody>().velocity;

    public static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
}
