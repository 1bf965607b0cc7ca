using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Physics helper beside the player's Rigidbody: applies movements to its velocity and tells which
/// named contacts it has, for the movement scripts and the one-way platforms.
/// </summary>
public class Physix : MonoBehaviour
{
    private static List<Physix> all = new List<Physix>();

    [System.Serializable]
    public class CollisionCheck
    {
        public string name;
        public Space space;
        public CollisionXYZEnum axis;
        public CollisionLogicEnum logic;

        public CollisionCheck(string _name, Space _space, CollisionXYZEnum _axis, CollisionLogicEnum _logic)
        {
            name = _name;
            space = _space;
            axis = _axis;
            logic = _logic;
        }
    }

    /// <summary>
    /// A contact matches a check when the sign of its normal on the check's axis, in its space, is
    /// among the check's flags. The normal points from the other collider toward this body.
    /// </summary>
    [SerializeField] List<CollisionCheck> collisionChecks = new List<CollisionCheck>
    {
        new CollisionCheck("DownHit", Space.World, CollisionXYZEnum.Y, CollisionLogicEnum.Greater),
        new CollisionCheck("LeftHit", Space.World, CollisionXYZEnum.X, CollisionLogicEnum.Greater),
        new CollisionCheck("RightHit", Space.World, CollisionXYZEnum.X, CollisionLogicEnum.Less),
        new CollisionCheck("FrontHit", Space.Self, CollisionXYZEnum.Z, CollisionLogicEnum.Less),
    };

    [HideInInspector] public Rigidbody rigidbody;
    /// <summary>
    /// The body passes through every platform up to this frame.
    /// </summary>
    [HideInInspector] public int platformframe = -1;

    // Contact normals of the last physics step and of the step before it.
    private List<Vector3> contacts = new List<Vector3>();
    private List<Vector3> lastContacts = new List<Vector3>();

    public Collider[] Colliders => GetComponentsInChildren<Collider>();

    public static Physix[] GetAllPhysixComponents()
    {
        all.RemoveAll(physix => physix == null);
        return all.ToArray();
    }

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        all.Add(this);
    }

    private void FixedUpdate()
    {
        // A new step begins: its contacts come from the collision messages after it.
        lastContacts = contacts;
        contacts = new List<Vector3>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        OnCollisionStay(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            contacts.Add(contact.normal);
        }
    }

    public bool IsColliding(string name)
    {
        return Matches(contacts, name);
    }

    public bool IsEntering(string name)
    {
        return Matches(contacts, name) && !Matches(lastContacts, name);
    }

    public bool IsExiting(string name)
    {
        return !Matches(contacts, name) && Matches(lastContacts, name);
    }

    private bool Matches(List<Vector3> normals, string name)
    {
        CollisionCheck check = collisionChecks.Find(c => c.name == name);
        foreach (Vector3 normal in normals)
        {
            float value = (check.space == Space.Self ? transform.InverseTransformDirection(normal) : normal)[(int)check.axis];
            CollisionLogicEnum sign = value > 0 ? CollisionLogicEnum.Greater : value < 0 ? CollisionLogicEnum.Less : CollisionLogicEnum.Equal;
            if ((check.logic & sign) != 0) return true;
        }
        return false;
    }

    public void ApplyMovement(string movement)
    {
        Move(movement);
    }

    public void ApplyMovement(string movement, float value, AxisType axis, ValueType type)
    {
        Move(movement, (value, axis, type));
    }

    public void ApplyMovement(string movement, float value, AxisType axis, ValueType type, float value2, AxisType axis2, ValueType type2)
    {
        Move(movement, (value, axis, type), (value2, axis2, type2));
    }

    public void ApplyMovement(string movement, float value, AxisType axis, ValueType type, float value2, AxisType axis2, ValueType type2, float value3, AxisType axis3, ValueType type3)
    {
        Move(movement, (value, axis, type), (value2, axis2, type2), (value3, axis3, type3));
    }

    /// <summary>
    /// "Global" acts on the world axes, "Local" on the object's own axes, and "Decelerate" brings
    /// the speed on the named world axes toward zero; with no groups it stops the body. Each group
    /// adds its value (value) or keeps the speed at or below (max) or at or above (min) it.
    /// </summary>
    private void Move(string movement, params (float value, AxisType axis, ValueType type)[] groups)
    {
        if (movement == "Decelerate" && groups.Length == 0)
        {
            rigidbody.velocity = Vector3.zero;
            return;
        }

        Vector3 velocity = movement == "Local" ? transform.InverseTransformDirection(rigidbody.velocity) : rigidbody.velocity;
        foreach (var group in groups)
        {
            string axes = group.axis.ToString();
            for (int i = 0; i < 3; i++)
            {
                if (!axes.Contains("xyz"[i])) continue;

                if (movement == "Decelerate") velocity[i] = Mathf.MoveTowards(velocity[i], 0, group.value);
                else if (group.type == ValueType.value) velocity[i] += group.value;
                else if (group.type == ValueType.max && velocity[i] > group.value) velocity[i] = group.value;
                else if (group.type == ValueType.min && velocity[i] < group.value) velocity[i] = group.value;
            }
        }
        rigidbody.velocity = movement == "Local" ? transform.TransformDirection(velocity) : velocity;
    }

    public Vector3 GetColliderCenter()
    {
        Collider[] colliders = Colliders;
        Bounds bounds = colliders[0].bounds;
        foreach (Collider each in colliders)
        {
            bounds.Encapsulate(each.bounds);
        }
        return bounds.center;
    }

    public Vector3 GetClosestColliderPoint(Vector3 point)
    {
        Vector3 closest = point;
        float distance = float.MaxValue;
        foreach (Collider each in Colliders)
        {
            Vector3 candidate = each.ClosestPoint(point);
            float candidateDistance = Vector3.Distance(candidate, point);
            if (candidateDistance < distance)
            {
                closest = candidate;
                distance = candidateDistance;
            }
        }
        return closest;
    }
}
