/*
 * Makes one collider a one-way platform for every Physix body by switching Physics.IgnoreCollision
 * per collider pair in LateUpdate. Static arrays are shared by all effectors and refreshed once
 * per frame by whichever effector runs first. Each effector then checks the nearby bodies and
 * measures the gap from the platform surface to the body's nearest point. It ignores collision
 * when that gap points at least angle degrees away from direction. Bodies whose platformframe
 * reaches the current frame are ignored outright.
 */
using UnityEngine;

public class PhysixPlatformEffector : MonoBehaviour
{
    private Physix[] AllPhysix = new Physix[0];

    [Tooltip("Direction of the platform's one way wall.")]
    public Vector3 direction = Vector3.up;

    [Tooltip("The collider that will become a platform.")]
    public Collider collider;

    [Tooltip("Angle of deviation allowed between Physix and Direction. If unsure, leave at 45.")]
    public float angle = 45f;

    /// <summary>
    /// Shared across every effector and indexed like AllPhysix, so all effectors read one snapshot
    /// per frame.
    /// </summary>
    private static bool[] actives = new bool[0];

    private static bool[] pass = new bool[0];

    private static Vector3[] centers = new Vector3[0];

    private static int updateframe = -1;

    private void UpdateGlobalData()
    {
        if (updateframe == Time.frameCount) return; // If the platform has already updated this frame, do not update.

        AllPhysix = Physix.GetAllPhysixComponents();

        // Arrays are reallocated only when the body count changes, which keeps their indices
        // aligned with AllPhysix.
        if (actives.Length != AllPhysix.Length) actives = new bool[AllPhysix.Length];
        if (centers.Length != AllPhysix.Length) centers = new Vector3[AllPhysix.Length];
        if (pass.Length != AllPhysix.Length) pass = new bool[AllPhysix.Length];

        for (int i = 0; i < AllPhysix.Length; i++)
        {
            actives[i] = AllPhysix[i] != null;
            // A body passes when its platformframe is at or beyond the current frame count.
            pass[i] = actives[i] && AllPhysix[i].platformframe >= Time.frameCount;
            if (actives[i]) centers[i] = AllPhysix[i].GetColliderCenter();
        }

        updateframe = Time.frameCount;
    }

    void LateUpdate()
    {
        UpdateGlobalData();

        Vector3 w_center = collider.bounds.center;

        AllPhysix = Physix.GetAllPhysixComponents();

        // For each physix
        for (int i = 0; i < AllPhysix.Length; i++)
        {
            // And each active physix in particular
            if (actives[i])
            {
                if (pass[i])
                {
                    for (int j = 0; j < AllPhysix[i].Colliders.Length; j++)
                        if (AllPhysix[i].Colliders[j] != null)
                            Physics.IgnoreCollision(AllPhysix[i].Colliders[j], collider, true);
                }
                else if (Vector3.Distance(centers[i], w_center) <= collider.bounds.size.magnitude)
                {
                    // Find the directional distance to correct.
                    Vector3 X = AllPhysix[i].GetClosestColliderPoint(collider.ClosestPoint(centers[i])); // Find the closest point on the physix collider to the platform's closest impact point.

                    // Vector from the platform surface to the body's nearest point; with direction
                    // up, a body above gives about 0° (collide) and one below about 180° (pass
                    // through).
                    Vector3 correction_direction = X - collider.ClosestPoint(X);

                    bool validpass = Vector3.Angle(direction, correction_direction) >= angle;

                    // A zero vector gives no usable direction, so the pair is left as it is.
                    if (correction_direction != Vector3.zero)
                    {
                        // Ignore each valid collider on that physix
                        foreach (var each in AllPhysix[i].Colliders)
                        {
                            if (each == null) continue;
                            bool ignored = Physics.GetIgnoreCollision(each, collider);

                            // Swap whether it needs to be ignored, if we must.

                            if (ignored != validpass)
                            {
                                // Ignoring is always allowed, but collision is switched back on
                                // only when the body is still or moves at 90° or more from
                                // direction. Otherwise a body still rising through the platform
                                // would be caught inside it.
                                if (!ignored || Vector3.Angle(direction, AllPhysix[i].rigidbody.velocity) >= 90f || AllPhysix[i].rigidbody.velocity == Vector3.zero)
                                {
                                    Physics.IgnoreCollision(each, collider, validpass);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
