using UnityEngine;

public class EnemyBrute : MonoBehaviour
{
    public void Die()
    {
        Destroy(gameObject);
    }
}
