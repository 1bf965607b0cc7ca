using UnityEngine;

public class EnemyArcher : MonoBehaviour
{
    public void Die()
    {
        Destroy(gameObject);
    }
}
