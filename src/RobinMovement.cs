using UnityEngine;

/// <summary>
/// Player movement. Physics runs in FixedUpdate, while input, jumps and collision checks run in
/// Update.
/// </summary>
public class RobinMovement : MonoBehaviour
{

    /////////////////
    /// VARIABLES ///
    /////////////////

    Physix phy;
    Rigidbody rb;

    bool canMove = true;    // Used to make every action cancel when the actual one is performed
    bool isFixedUpdate;     // True when FixedUpdate() has been executed

    // Movement 
    [SerializeField] float gravity;               // Gravity affecting the player when not wall sliding
    [SerializeField] float hangGravity;           // Gravity affecting the player when wall sliding
    [SerializeField] float generalCooldown;
    [Header("Movement")]
    public bool isMoving;
    /// <summary>
    /// Only X is set from the raw horizontal axis: -1, 0 or 1.
    /// </summary>
    private Vector2 direction;
    /// <summary>
    /// Horizontal velocity as of the last step with input, used by the animator to keep facing
    /// after stopping.
    /// </summary>
    Vector2 lastHVelocity = Vector2.zero;
    bool canJump = true;
    bool isGrounded;
    bool isWallSliding;
    [SerializeField] float maxMoveSpeed;
    [SerializeField] float acceleration;
    [SerializeField] float friction;
    [SerializeField] float airFriction;
    bool isMovementEnabled = true;

    // Jump
    [Header("Jump")]
    [SerializeField] float jumpForce;
    [SerializeField] bool jumpPressed;
    [SerializeField] int maxExtraJumps;
    int jumpsRemaining;
    bool canDJump;
    bool canDropJump;
    bool canDetachJump;
    bool canWallJump;
    /// <summary>
    /// True in the frame of a jump press while a first jump is available, so the Jump trigger fires
    /// once a jump.
    /// </summary>
    bool isJumping;
    [SerializeField] float dJumpDelay;
    [SerializeField] float wallJumpForceX;   // Movement applied by walljumping 
    [SerializeField] float wallJumpForceY;    
    [SerializeField] float detachJumpDelay;
    [SerializeField] float dropJumpDelay;
    [SerializeField] float wallJumpDelay;

    // Effects
    [Header("Movement Effects")]
    [SerializeField] ParticleSystem walkingParticle;
    [SerializeField] ParticleSystem slidingParticle;
    [SerializeField] ParticleSystem jumpingParticle;

    // Animation
    [Header("Animations")]
    public float wallCheckAnimation;
    public enum WallCheck
	{
        right,
        left,
        none
    };
    public WallCheck wallCheck;

    // Other
    public enum MovingDir
    {
        right,
        left
    };
    public MovingDir movingDir;

    /////////////////
    /// FUNCTIONS ///
    /////////////////

    public Vector2 Direction()
	{
        return direction;
	}
    public Vector2 LastHVelocity()
    {
        return lastHVelocity;
    }
    public bool IsGrounded()
	{
        return isGrounded;
    }
    public bool IsWallSliding()
	{
        return isWallSliding;
	}
    public bool IsJumping()
	{
        return isJumping;
	}
    /// <summary>
    /// When disabled, HandleInputs is skipped and direction is cleared, so the player stops. Jump
    /// still reads input directly.
    /// </summary>
    public void SetMovement(bool _canMove)
	{
        isMovementEnabled = _canMove;
        if (!_canMove) direction = Vector2.zero;
	}
    public bool IsMovementEnabled()
	{
        return isMovementEnabled;
	}
    private void Awake()
    {
        // Get references
        phy = GetComponent<Physix>();
        // Fields are serialized before Awake, so maxExtraJumps has its inspector value here.
        jumpsRemaining = maxExtraJumps;
        rb = GetComponent<Rigidbody>();
    }
    private void FixedUpdate()
    {
        // Acceleration, then friction, then gravity on each physics step.
        Move();
        Decelerate();
        ApplyGravity();
    }
    private void Update()
    {
        if(isMovementEnabled)
            HandleInputs();
        PlayEffects();
        Jump();
        CheckCollisions();
    }

    void ApplyGravity()
	{
        if (!isGrounded && !isWallSliding)                     // When not wall sliding, the player is affected by gravity
        {
            // Gravity each step, with vertical speed kept at or above -2·gravity. For example,
            // gravity 10 caps the fall at -20.
            phy.ApplyMovement("Global", -gravity, AxisType.y, ValueType.value, -gravity * 2, AxisType.y, ValueType.min);
        }
        else if (!isGrounded && isWallSliding)                 // When wallsliding, the player is affected by smaller gravity
        {
            // Lighter gravity only while sliding down. While rising along the wall, normal gravity
            // applies.
            if (rb.velocity.y < 0)
            {
                phy.ApplyMovement("Global", -hangGravity, AxisType.y, ValueType.value, -hangGravity * 2, AxisType.y, ValueType.min);
            }
            else
            {
                phy.ApplyMovement("Global", -gravity, AxisType.y, ValueType.value, -gravity * 2, AxisType.y, ValueType.min);
            }
        }
    }

    void Move()
    {
        if (direction.magnitude != 0 && canMove)    // Set "isMoving"
        {
            isMoving = true;
        }
        else isMoving = false;
        if (isMoving)
        {
            // X acceleration kept within ±maxMoveSpeed. A speed of 8 limits X velocity to the
            // range -8 to 8.
            phy.ApplyMovement("Global", direction.x * acceleration, AxisType.x, ValueType.value, maxMoveSpeed, AxisType.x, ValueType.max, -maxMoveSpeed, AxisType.x, ValueType.min);
            lastHVelocity = new Vector2(rb.velocity.x, 0);
        }
        // Turning around clears horizontal velocity for an instant direction change.
        if (direction.x > 0)           // When key "right" is pressed
        {
            if (movingDir == MovingDir.left)
            {
                rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);  // Cancel lateral velocity;
                movingDir = MovingDir.right;
            }
        }
        else if (direction.x < 0 && movingDir == MovingDir.right)      // When key "left" is pressed
        {
            rb.velocity = new Vector3(0, rb.velocity.y, rb.velocity.z);  // Cancel lateral velocity;
            movingDir = MovingDir.left;
        }   
    }
    /// <summary>
    /// Reads input in Update, since GetButtonDown holds for one frame only and could be missed in
    /// FixedUpdate.
    /// </summary>
    void Jump()
    {
        isJumping = false;
        if(Input.GetButtonDown("Jump"))
        {
            if (canJump)
            { 
                 isJumping = true;
            }

            // First Jump
            if (isGrounded || canDropJump)          // First jump from grounded
            {
                if (canJump)
                {
                    rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
                    phy.ApplyMovement("Global", jumpForce, AxisType.y, ValueType.value);
                    // canDJump is cleared so the same press does not also fire the double jump
                    // below.
                    canJump = false;
                    canDJump = false;
                    // This jump uses the drop window, so its cooldown must not re-enable canDJump
                    // later.
                    CancelInvoke("DropJumpCooldown");
                    Invoke("DoubleJumpCooldown", dJumpDelay);
                    jumpingParticle.Play();
                }
            }

            // Double Jump
            if (!isGrounded && jumpsRemaining > 0 && !phy.IsColliding("FrontHit") && canDJump)      // if at least one double jump is remaining 
            {
                canMove = true;
                rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
                phy.ApplyMovement("Global", jumpForce, AxisType.y, ValueType.value);
                jumpsRemaining--;
                canDJump = false;
                jumpingParticle.Play();
            }

            if ((isWallSliding || canDetachJump) && canWallJump)        // Wall Jump
            {
                canWallJump = false;
                canMove = true;
                jumpsRemaining = maxExtraJumps;
                rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity
                // With no direction held, a small push away from the wall side in wallCheck. With
                // none, only the vertical push applies.
                if(direction.magnitude == 0)      // The player is not intentionally pressing a direction (useful fot a forced vertiacal jump of the wall)
                {
                    // Small horizontal impulse
                    if (wallCheck == WallCheck.left)
                    {
                        phy.ApplyMovement("Global", wallJumpForceX, AxisType.x, ValueType.value);
                    }
                    else if (wallCheck == WallCheck.right)
                    {
                        phy.ApplyMovement("Global", -wallJumpForceX, AxisType.x, ValueType.value);
                    }

                    // Variables activaton
                    canDJump = false;
                    canDetachJump = false;

                    // Cooldowns
                    CancelInvoke("DetachJumpCooldown");
                    Invoke("DoubleJumpCooldown", dJumpDelay);
                    // The cooldown is set only in the neutral branch. With a direction held,
                    // canWallJump stays false until a new wall contact.
                    Invoke("WallJumpCooldown", wallJumpDelay);
                }
                // Vertical impulse
                phy.ApplyMovement("Global", wallJumpForceY, AxisType.y, ValueType.value);
                jumpingParticle.Play();
            }
        }
    }
    void Decelerate()
	{
        if (isGrounded)                 // Deceleration when stopping in grounded condition
        {
            // Friction is used on the ground and airFriction in the air, both each physics step.
            phy.ApplyMovement("Decelerate", friction, AxisType.x, ValueType.value);
        }
        if (!isGrounded)                // Deceleration when stopping in ungrounded condition
        {
            phy.ApplyMovement("Decelerate", airFriction, AxisType.x, ValueType.value);
        }
    }
    void HandleInputs()
	{
        // Infos extraction
        float inputAxis = Input.GetAxisRaw("Horizontal");
        direction = new Vector2(inputAxis ,0);

        // jumpPressed shows the press only for the frame it happens. Jump reads the input itself.
        if(Input.GetButtonDown("Jump"))
        {
            jumpPressed = true;
        }
        else
		{
            jumpPressed = false;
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
        if (!isGrounded)                    // Reset doublejumps number
        {
            // Touching either wall in the air refills the extra jumps every frame.
            if (phy.IsColliding("LeftHit") || phy.IsColliding("RightHit"))          // if the player is near a wall, start wallsliding animation and set number of jump to max
            {
                jumpsRemaining = maxExtraJumps;
            }
        }

        if (!isGrounded)                    // Setting up cancel for earlier walljump
        {
            if(phy.IsEntering("LeftHit") || phy.IsEntering("RightHit"))      // if the player is near a wall, stay updated on the possibility to do a wall (so to not avoid the possibility of a player spamming the ability) 
            {
                // Touching a wall while falling stops the fall at once.
                if(rb.velocity.y < 0)
			    {
                rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);  // Cancel vertical velocity 
                }
                CancelInvoke("DoubleJumpCooldown");
                CancelInvoke("WallJumpCooldown");
                canDJump = true;
                canWallJump = true;
            }
        }

        if(!isGrounded)                    // Setting up detach jump
        {
            // When exiting the wallsliding state by not jumping, remeber you what you did
            if (phy.IsExiting("LeftHit") || phy.IsExiting("RightHit"))
            {
                canDetachJump = true;
                canDJump = false;
                Invoke("DetachJumpCooldown", detachJumpDelay);
            }
        }

        // Animation collision checks
        if(!isGrounded)                     // Reset WallChec or set WallCheck
        {
            // The left wall takes priority when both sides touch.
            if(phy.IsColliding("LeftHit"))
            {
                wallCheck = WallCheck.left;
                isWallSliding = true;
            }
            else if(phy.IsColliding("RightHit"))
            {
                wallCheck = WallCheck.right;
                isWallSliding = true;
            }
            else
            {
                wallCheck = WallCheck.none;
                isWallSliding = false;
            }
        }
        else 
        {
            // On the ground, isWallSliding is always false. wallCheck is kept while a wall still
            // touches.
            if (!phy.IsColliding("RightHit") && !phy.IsColliding("LeftHit"))
            {
                wallCheck = WallCheck.none;
                isWallSliding = false;
            }
            else
			{
                isWallSliding = false;
            }
        }

        // make the player mesh be oriented in the direction of the wall
        if (phy.IsEntering("RightHit"))
        {
            wallCheck = WallCheck.right;
            wallCheckAnimation = 0;
        }
        else if (phy.IsEntering("LeftHit"))
        {
            wallCheck = WallCheck.left;
            wallCheckAnimation = 1;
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
