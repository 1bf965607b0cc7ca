/*
 * Copies movement state into the animator each frame: rigidbody velocity, grounded and sliding
 * flags, and last horizontal speed as parameters, plus one-shot Jump and Dive triggers when the
 * movement and folder components report them.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
    public Animator animator;
    public Rigidbody rb;
    public RobinMovement nM;
    public FolderOpener fO;
    private void Update()
    {
        animator.SetFloat("VelocityX", rb.velocity.x);
        animator.SetFloat("VelocityY", rb.velocity.y);
        animator.SetBool("isGrounded", nM.IsGrounded());
        animator.SetBool("isSliding", nM.IsWallSliding());
        animator.SetFloat("LastVelocity", nM.LastHVelocity().x);
        
        if(nM.IsJumping()) animator.SetTrigger("Jump");
        if(fO.IsEntering()) animator.SetTrigger("Dive");
    }
}
