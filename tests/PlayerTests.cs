/*
 * Drives the example level's player, and a hand-built ninja, with Host's axis and jump input, runs
 * frames, and checks velocity, position and state through RobinMovement, Physix, Animator and
 * NinjaMovement. Most tests start from Host.Level and then teleport the player next to the feature
 * under test. Host.Jump presses Jump and runs one frame, so a jump's velocity is read right after
 * the frame that handled it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The player's jobs in the example's level: gravity 10, hangGravity 2, maxMoveSpeed 8,
/// acceleration 3, friction 1, jumpForce 70, one extra jump, wallJumpForceX 10 and Y 50, delays of
/// 0.1 s; the ground's top is at y 0, the left wall's face at x -10, the one-way platform spans
/// x 3 to 7 with its top at y 3, and the folder icon stands at x 14.
/// </summary>
public class PlayerTests
{
    [Fact]
    public void Fall_IsCappedAndLandsOnTheGround()
    {
        Host.Clear();
        Program.Build("Level");
        RobinMovement player = Program.player;
        Host.Frames(3);
        // Three frames after spawning in the air, the fall already sits at its cap of -20.
        Assert.Equal(-20, Host.Velocity(player).y);
        Assert.False(player.IsGrounded());
        Host.Frames(10);
        // Resting on the ground whose top is at 0 leaves the player's centre at y 1, with all
        // velocity gone and the downward hit reported by Physix.
        Assert.Equal(1, player.transform.position.y, 3);
        Assert.Equal(Vector3.zero, Host.Velocity(player));
        Assert.True(player.IsGrounded());
        Assert.True(player.GetComponent<Physix>().IsColliding("DownHit"));
    }

    [Fact]
    public void Run_IsCappedTurnsStopsWithFrictionAndObeysSetMovement()
    {
        RobinMovement player = Host.Level();
        Input.SetAxis("Horizontal", 1);
        Host.Frames(20);
        // The cap of 8, less the step's friction.
        Assert.Equal(7, Host.Velocity(player).x, 3);
        // Input is read in Update, so the turn shows a step later.
        Input.SetAxis("Horizontal", -1);
        Host.Frames(2);
        Assert.Equal(0, Host.Velocity(player).x);
        Host.Frames(1);
        Assert.Equal(-2, Host.Velocity(player).x, 3);
        Input.SetAxis("Horizontal", 0);
        Host.Frames(6);
        Assert.Equal(0, Host.Velocity(player).x);

        // Disabled while running right, the player stops and stays stopped.
        Input.SetAxis("Horizontal", 1);
        Host.Frames(3);
        // Disabled after three frames of running right: ten frames later the speed is 0 even with
        // the axis still held, and re-enabling resumes the run.
        player.SetMovement(false);
        Host.Frames(10);
        Assert.Equal(0, Host.Velocity(player).x);
        player.SetMovement(true);
        Host.Frames(3);
        Assert.True(Host.Velocity(player).x > 0);
    }

    [Fact]
    public void Jump_FromGroundThenOneDoubleJumpAndNoThird()
    {
        RobinMovement player = Host.Level();
        Host.Jump();
        // Both the ground jump and the one extra jump in the air set the velocity to exactly
        // jumpForce, 70.
        Assert.Equal(70, Host.Velocity(player).y);
        Host.Frames(6);
        Host.Jump();
        Assert.Equal(70, Host.Velocity(player).y);
        Host.Frames(6);
        // A third press finds no jump left, so gravity keeps the velocity under 70.
        Host.Jump();
        Assert.True(Host.Velocity(player).y < 70);
        Host.Frames(100);
        Assert.True(player.IsGrounded());
    }

    [Fact]
    public void DropJump_WorksJustAfterWalkingOffAnEdge()
    {
        RobinMovement player = Host.Level();
        // x 6 and y 4 put the player on the one-way platform near its right edge, since the
        // platform spans x 3 to 7 with its top at 3.
        player.transform.position = new Vector3(6, 4, 0);
        Host.Frames(2);
        Assert.True(player.IsGrounded());
        Input.SetAxis("Horizontal", 1);
        // Stops on the first airborne frame, within 30 frames, so the jump below comes exactly two
        // frames after leaving the edge.
        for (int i = 0; i < 30 && player.IsGrounded(); i++) Host.Frames(1);
        Assert.False(player.IsGrounded());
        Host.Frames(2);
        Host.Jump();
        Assert.Equal(70, Host.Velocity(player).y);
    }

    [Fact]
    public void WallSlide_UsesHangGravityAndDetachAndWallJumpsPushAway()
    {
        RobinMovement player = Host.Level();
        player.transform.position = new Vector3(-8, 1, 0);
        Host.Frames(1);
        Host.Jump();
        Input.SetAxis("Horizontal", -1);
        Host.Frames(25);
        Assert.True(player.IsWallSliding());
        // -9.5 leaves the player half a unit off the wall face at -10, and the slide falls at -4
        // instead of the free-fall cap of -20.
        Assert.Equal(-9.5f, player.transform.position.x, 3);
        Assert.Equal(-4, Host.Velocity(player).y);

        // Leaving the wall, a jump is still a wall jump (50), not a double jump (70).
        Input.SetAxis("Horizontal", 1);
        Host.Frames(4);
        Assert.False(player.IsWallSliding());
        Host.Jump();
        Assert.Equal(50, Host.Velocity(player).y);

        Input.SetAxis("Horizontal", -1);
        Host.Frames(15);
        Assert.True(player.IsWallSliding());
        Input.SetAxis("Horizontal", 0);
        Host.Jump();
        // With no input, the wall jump pushes away from the left wall by wallJumpForceX, +10, and
        // up by wallJumpForceY, 50.
        Assert.Equal(new Vector3(10, 50, 0), Host.Velocity(player));
        Host.Frames(5);
        Assert.False(player.IsWallSliding());
        Assert.True(player.transform.position.x > -9f);
    }

    [Fact]
    public void OneWayPlatform_PassedFromBelowStoodOnAndDroppedThroughWithPlatformframe()
    {
        RobinMovement player = Host.Level();
        player.transform.position = new Vector3(5, 1, 0);
        Host.Frames(2);
        Host.Jump();
        Host.Frames(40);
        // Placed under the platform's middle, the jump passes up through it and lands on top: 3
        // plus the same rest height of 1 gives y 4.
        Assert.Equal(4, player.transform.position.y, 3);
        Assert.True(player.IsGrounded());
        // A platformframe 50 frames ahead lets the player fall through, and the landing on the
        // ground at y 1 is checked 30 frames later, before that frame comes.
        player.GetComponent<Physix>().platformframe = Time.frameCount + 50;
        Host.Frames(30);
        Assert.Equal(1, player.transform.position.y, 3);
    }

    [Fact]
    public void Animations_FollowTheMovementAndTriggersLastTheirFrameOnly()
    {
        RobinMovement player = Host.Level();
        Animator animator = player.GetComponent<Animator>();
        player.transform.position = new Vector3(12, 1, 0);
        Input.SetAxis("Horizontal", 1);
        Assert.False(animator.GetBool("Dive"));
        // Starting two units left of the folder icon at x 14, this runs until the icon opens a
        // window, at most 60 frames; Dive is true on that very frame and false one frame later.
        for (int i = 0; i < 60 && DesktopManager.instance.currentWindow == null; i++) Host.Frames(1);
        Assert.True(animator.GetBool("Dive"));
        Host.Frames(1);
        Assert.False(animator.GetBool("Dive"));

        Assert.Equal(Host.Velocity(player).x, animator.GetFloat("VelocityX"));
        // The picture window stops the player; LastVelocity keeps the run's speed before friction.
        Assert.Equal(8, animator.GetFloat("LastVelocity"));
        Assert.True(animator.GetBool("isGrounded"));
        Assert.False(animator.GetBool("Jump"));
        Host.Jump();
        Assert.True(animator.GetBool("Jump"));
        Assert.Equal(70, animator.GetFloat("VelocityY"));
        Host.Frames(1);
        Assert.False(animator.GetBool("Jump"));
    }

    [Fact]
    public void Ninja_FacesItsRunStopsOnGroundAndWallJumpsAlongItsForward()
    {
        Host.Clear();
        // The ninja gets its own scene: ground with its top at y 0 and a wall whose face stands at
        // x 1, half a unit from the ninja's right side.
        Program.Box("Ground", new Vector3(0, -1, 0), new Vector3(40, 2, 1)).SetActive(true);
        Program.Box("Wall", new Vector3(1.5f, 5, 0), new Vector3(1, 12, 1)).SetActive(true);
        GameObject body = Program.Box("Ninja", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        body.AddComponent<Rigidbody>();
        body.AddComponent<Physix>();
        NinjaMovement ninja = body.AddComponent<NinjaMovement>();
        ninja.gravity = 10;
        ninja.hangGravity = 2;
        ninja.maxMoveSpeed = 8;
        ninja.acceleration = 3;
        ninja.jumpForce = 70;
        ninja.wallJumpForceX = 10;
        ninja.wallJumpForceY = 50;
        ninja.walkingParticle = body.AddComponent<ParticleSystem>();
        ninja.slidingParticle = body.AddComponent<ParticleSystem>();
        ninja.jumpingParticle = body.AddComponent<ParticleSystem>();
        body.SetActive(true);
        Host.Frames(3);
        Assert.True(ninja.isGrounded);

        Input.SetAxis("Horizontal", -1);
        Host.Frames(10);
        Assert.Equal(-1, body.transform.forward.x, 3);
        // Running left turns the body to face -x and reaches the full maxMoveSpeed of 8; two
        // frames without input then stop it dead on the ground.
        Assert.Equal(-8, Host.Velocity(ninja).x);
        Input.SetAxis("Horizontal", 0);
        Host.Frames(2);
        Assert.Equal(Vector3.zero, Host.Velocity(ninja));

        Input.SetAxis("Horizontal", 1);
        Host.Jump();
        Host.Frames(14);
        Assert.Equal(1, body.transform.forward.x, 3);
        // Jumping while running right brings the ninja to the wall; the wall jump then flips its
        // facing to -x and sends it along that forward at wallJumpForceX, 10.
        Assert.True(ninja.isWallSliding);
        Input.SetAxis("Horizontal", 0);
        Host.Jump();
        Assert.Equal(-1, body.transform.forward.x, 3);
        Assert.Equal(-10, Host.Velocity(ninja).x, 3);
    }
}
