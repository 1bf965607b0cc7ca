/*
 * Snaps this object onto the player's position every physics step, so it follows without copying
 * rotation.
 */
using UnityEngine;

public class SpriteMovement : MonoBehaviour
{
    public GameObject player;

    private void FixedUpdate()
    {
        transform.position = player.transform.position;
    }
}
