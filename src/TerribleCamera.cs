/*
 * Each frame places this object at the target's position plus Offset and aims it at the target.
 */
using UnityEngine;

public class TerribleCamera : MonoBehaviour
{
    public Transform Target;
    public Vector3 Offset = Vector3.zero;

    private void Update()
    {
        if (Target != null)
        {
            transform.position = Target.position + Offset;
            transform.LookAt(Target);
        }
    }
}
