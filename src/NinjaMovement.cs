using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Frame-based movement. Physics steps run in Update only after a FixedUpdate has set
/// isFixedUpdate, so at most once per frame.
/// </summary>
public class NinjaMovement : MonoBehaviour
{

    /////////////////
    /// VARIABLES ///
    /////////////////

    Physix phy;
    Rigidbody rb;

    /// <summary>
    /// Set back to true on ground contact and on each jump kind.
    /// </summary>
    bool canMove = true;    // Used to make every action cancel when the actual one is performed
    /// <summary>
    /// Cleared in Move once the physics block has run, which turns several fixed steps into one
    /// applied step.
    /// </summary>
    bool isFixedUpdate;     // True when FixedUpdate() has been executed

    // Movement 
    [Header("Movement")] public bool isMoving;
    public bool isGrounded;
    public bool isWallSliding;
    public float gravity;               // Gravity affecting the player when not wall sliding
    public float hangGravity;           // Gravity affecting the player when wall sliding
    public int movSpeed;
    bool canJump = true;
    [SerializeField] float currentMoveSpeed;
    public float generalCooldown;
    public float maxMoveSpeed;
    public float acceleration;

    // Jump
    [Header("Jump")] public float jumpForce;
    public int maxExtraJumps;
    [SerializeField] int jumpsRemaining;
    [SerializeField] bool canDJump;
    public float dJumpDelay;
    public float wallJumpForceX;   // Movement applied by walljumping 
    public float wallJumpForceY;    
    bool canDetachJump;
    public float detachJumpDelay;
    bool canDropJump;
    public float dropJumpDelay;
    bool canWallJump;
    public float wallJumpDelay;

    // Dash
    [Header("Dash")] public float dashForce;
    public float dashCooldown;

    // Animation
    public enum WallCheck
	{
        right,
        left,
        none
    };
    public Transform visualChar;

    // Effects
    [Header("Movement Effects")] public ParticleSystem walkingParticle;
    public ParticleSystem slidingParticle;
    public ParticleSystem jumpingParticle;

    // Other
    [HideInInspector] public float wallCheckAnimation;
    public WallCheck wallCheck;
    public enum MovingDir
	{
        right,
        left
    };
    public MovingDir movingDir;

    /////////////////
    /// FUNCTIONS ///
    /////////////////

    void Start() 
    {
        // Get references
        canWallJump = true;
        canDJump = true;
        canDetachJump = false;
        wallCheck = WallCheck.none;
        phy = GetComponent<Physix>();
        // Extra jumps are refilled on ground and wall contact and after a wall jump.
        jumpsRemaining = maxExtraJumps;
        rb = GetComponent<Rigidbody>();
    }
    void FixedUpdate()
	{
        isFixedUpdate = true;
	}
    void Update()
    {
        PlayEffects();
        CheckCollisions();
        Move();
        Debug.Log(rb.velocity.x);
    }

    void Move()
    {
        // Variables
        float inputAxis = Input.GetAxisRaw("Horizontal");
        // Set "isMoving"
        if (inputAxis != 0 && canMove)
        {
            isMoving = true;
        }
        else isMoving = false;
        // Orient the player model
        if (isMoving)
        {
            // Gives a unit vector along ±X only when input is nonzero, so LookRotation never gets
            // a zero vector.
            Vector3 rotateDir = (inputAxis < 0 ? -Vector3.right : Vector3.zero) + (inputAxis > 0 ? Vector3.right : Vector3.zero);
            if (rotateDir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(rotateDir);
            }
            // Stop movement if it changes direction
            if(inputAxis > 0)           // When key "right" is pressed
		    {
                // Turning around clears horizontal velocity so the player does not carry speed
                // against the new direction.
                if(movingDir == MovingDir.left)
			    {
                    rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);  // Cancel lateral velocity;
                    movingDir = MovingDir.right;
                }
            }
            else if(inputAxis < 0)      // When key "left" is pressed
		    {
                if(movingDir == MovingDir.right)
			    {
                    rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);  // Cancel lateral velocity;
                    movingDir = MovingDir.left;
                }         
            }
        }
        // Jump
        if (Input.GetButtonDown("Jump"))
        {
            // canDropJump allows a ground jump shortly after walking off an edge, until
            // DropJumpCooldown runs.
            if (isGrounded || canDropJump)
            {
                if (canJump)
                {
                    rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
                    phy.ApplyMovement("Local", jumpForce, AxisType.y, ValueType.value);
                    // Blocks a double jump in the same press. DoubleJumpCooldown turns it back on
                    // after dJumpDelay.
                    canJump = false;
                    canDJump = false;
                    // The ground jump uses the drop window up, so its cooldown must not re-enable
                    // canDJump early.
                    CancelInvoke("DropJumpCooldown");
                    Invoke("DoubleJumpCooldown", dJumpDelay);
                    jumpingParticle.Play();
                }
            }
            // Runs in the same press as the ground jump, but canDJump was just cleared, so one
            // press never gives two jumps.
            if (!isGrounded)        // if not grounded - double jump
            {
                // No double jump while touching a wall, so the press goes to the wall jump below.
                if (jumpsRemaining > 0 && !phy.IsColliding("FrontHit"))      // if at least one double jump is remaining 
                {
                    if (canDJump)
                    {
                        canMove = true;
                        rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
                        phy.ApplyMovement("Local", jumpForce, AxisType.y, ValueType.value);
                        jumpsRemaining--;
                        canDJump = false;
                        jumpingParticle.Play();
                    }
                }
            }
            // Wall Jump
            if ((isWallSliding || canDetachJump) && canWallJump)
            {
                canWallJump = false;
                canMove = true;
                // A wall jump refills the double jumps.
                jumpsRemaining = maxExtraJumps;
                rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
                // With no direction held, the player turns away from the wall and is pushed off it
                // along its local forward axis.
                if (inputAxis == 0)      // The player is not intentionally pressing a direction (useful fot a forced vertiacal jump of the wall)
                {
                    // Rotate
                    Quaternion lookRotation = Quaternion.LookRotation(-transform.forward, Vector3.up);
                    transform.rotation = lookRotation;

                    //loc velocity 
                    phy.ApplyMovement("Local", wallJumpForceX, AxisType.z, ValueType.value);
                   
                    canDJump = false;
                    canDetachJump = false;
                    CancelInvoke("DetachJumpCooldown");
                    Invoke("DoubleJumpCooldown", dJumpDelay);
                }
                // Vertical push applies whether or not a direction is held. WallJumpCooldown
                // re-enables it after wallJumpDelay.
                phy.ApplyMovement("Global", wallJumpForceY, AxisType.y, ValueType.value);
                Invoke("WallJumpCooldown", wallJumpDelay);
                jumpingParticle.Play();
            }
        }
        // Physics implementation (ogni FixedUpdate)
        if (isFixedUpdate)
        {
            // When not wall sliding, the player is affected by gravity of gravity value
            if (!isGrounded && !phy.IsColliding("FrontHit"))
            {
                phy.ApplyMovement("Global", -gravity, AxisType.y, ValueType.value);
            }
            else if (isWallSliding)
            {
                // Lighter gravity only while falling, so a rise along the wall uses full gravity.
                if(rb.velocity.y < 0)
				{
                    phy.ApplyMovement("Global", -hangGravity, AxisType.y, ValueType.value);
                }
				else
				{
                    phy.ApplyMovement("Global", -gravity, AxisType.y, ValueType.value);
                }   
            }

            if (isMoving && !isWallSliding)     // Movement to the Right, Left or in the current direction of the rigidbody
            {
                // Acceleration along X, kept within ±maxMoveSpeed.
                phy.ApplyMovement("Global", acceleration * inputAxis, AxisType.x, ValueType.value, maxMoveSpeed, AxisType.x, ValueType.max, -maxMoveSpeed, AxisType.x, ValueType.min);
            }
            // Deceleration when stopping
            else if (!isMoving && isGrounded)
            {
                phy.ApplyMovement("Decelerate");
            }
            isFixedUpdate = false;
        }
        // Cancel player velocity when colliding with a wall with which he is not wall sliding
        if(phy.IsColliding("FrontHit") && isGrounded)
		{
            rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);
        }
    }
    void CheckCollisions()
	{
        // collisions in the lower side of the player
        if (phy.IsColliding("DownHit"))     // if it's colliding with the lower sides of both meshes4
        {
            isGrounded = true;
            canJump = true;
            jumpsRemaining = maxExtraJumps;
            canMove = true;
        }
        else isGrounded = false;
        // When touching a platform from top, stay updated on the possibility to double jump (so to not avoid the possibility of a player spamming the ability) 
        if (phy.IsEntering("DownHit"))
        {
            CancelInvoke("DoubleJumpCooldown");
            canDJump = true;
        }
        // When exiting the grounded state by not jumping, remeber you what you did 
        if (phy.IsExiting("DownHit"))
        {
            canDropJump = true;
            canDJump = false;
            Invoke("DropJumpCooldown", dropJumpDelay);        
        }

        // collisions in the front / lateral side of the player

        if (!isGrounded && phy.IsColliding("FrontHit"))     // if the player is near a wall, start wallsliding animation and set number of jump to max
        {
            isWallSliding = true;
            jumpsRemaining = maxExtraJumps;
        }
        else isWallSliding = false;

        // Touching a wall while falling stops the fall at once and resets wall and double jump
        // cooldowns.
        if (!isGrounded && phy.IsEntering("FrontHit"))      // if the player is near a wall, stay updated on the possibility to do a wall (so to not avoid the possibility of a player spamming the ability) 
        {
            if(rb.velocity.y < 0)
			{
                rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
            }
            CancelInvoke("DoubleJumpCooldown");
            CancelInvoke("WallJumpCooldown");
            canDJump = true;
            canWallJump = true;
        }

        // When exiting the wallsliding state by not jumping, remeber you what you did 
        if (!isGrounded && phy.IsExiting("FrontHit"))
        {
            canDetachJump = true;
            canDJump = false;
            Invoke("DetachJumpCooldown", detachJumpDelay);
            
        }

        // Animation collision checks
        if (phy.IsEntering("RightHit"))
        {
            wallCheck = WallCheck.right;
            // 0 for a right wall, 1 for a left wall.
            wallCheckAnimation = 0;
        }
        else if (phy.IsEntering("LeftHit"))
        {
            wallCheck = WallCheck.left;
            wallCheckAnimation = 1;
        }
        if(phy.IsExiting("FrontHit"))
		{
            wallCheck = WallCheck.none;
        }
    }

    // --------- Cooldowns ---------

    void DoubleJumpCooldown()
    {
        canDJump = true;
    }
    void DetachJumpCooldown()
    {
        canDetachJump = false;
        canDJump = true;
    }
    void DropJumpCooldown()
    {
        canDropJump = false;
        canDJump = true;
    }
    void WallJumpCooldown()
    {
        canWallJump = true;
    }
    // --------- Effects ---------

    void PlayEffects()
    {
        if (isWallSliding)
        {
            slidingParticle.Play();
        }
		else
		{
            slidingParticle.Stop();
        }

        if (isGrounded && isMoving)
		{
            walkingParticle.Play();
        }
		else
		{
            walkingParticle.Stop();
        }
    }
}
