/*
 * Makes an arrow point along its flight direction. On hitting an obstacle it stops and enables its
 * grab collider; on hitting an enemy it kills that enemy, chosen by collider name.
 */
using UnityEngine;

public class PlayerArrow : MonoBehaviour
{
    private Rigidbody rb;
    public Collider grabCollider;
    public Collider col;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once an obstacle hit destroys the rigidbody, Unity's null check turns true and the arrow
        // keeps its last rotation.
        if(rb != null)
        {
            // A velocity of (1, 1) gives Atan2 = 45 degrees, turning the arrow 45 degrees about z.
            float angle = Mathf.Atan2(rb.velocity.y, rb.velocity.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Obstacle"))
        {
            Destroy(rb);
            col.enabled = false;
            grabCollider.gameObject.SetActive(true);
        }
        else if(other.CompareTag("enemy"))
        {
            // The archer's script is looked up below the collider and the brute's above it; other
            // enemy names are ignored.
            switch(other.name)
            {
                case "ArcherCollider":
                    other.GetComponentInChildren<EnemyArcher>().Die();
                    break;
                
                case "BruteCollider":
                    other.GetComponentInParent<EnemyBrute>().Die();
                    break;
            }
        }
    }
}
