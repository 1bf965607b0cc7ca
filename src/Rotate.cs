/*
 * Spins the object around its own position about the world z axis at rotationSpeed degrees per
 * second, independent of frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    [SerializeField] float rotationSpeed = 20;
    void Update()
    {
        transform.RotateAround(transform.position, Vector3.forward, rotationSpeed * Time.deltaTime);
    }
}
