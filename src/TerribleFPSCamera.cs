/*
 * Turns two transforms from mouse input each frame: vertical motion pitches RotateX, with the
 * pitch clamped to ±80°, and horizontal motion adds yaw to RotateY.
 */
using UnityEngine;

public class TerribleFPSCamera : MonoBehaviour
{
    public Transform RotateX;
    public Transform RotateY;
    public float RotateSpeed = 0.1f;
    private float X;

    private void Update()
    {
        // Pitch is kept in its own field rather than read back from eulerAngles, which would wrap
        // negative angles to 360-based values.
        X = Mathf.Clamp(X - Input.GetAxis("Mouse Y") * RotateSpeed, -80, 80);
        RotateX.eulerAngles = new Vector3(X, RotateX.eulerAngles.y, RotateX.eulerAngles.z);
        RotateY.eulerAngles = new Vector3(RotateY.eulerAngles.x, RotateY.eulerAngles.y + Input.GetAxis("Mouse X") * RotateSpeed, RotateY.eulerAngles.z);
    }
}
