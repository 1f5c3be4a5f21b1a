/*
 * Stuns the first player entering its trigger and destroys itself, as any solid collision does;
 * used blocks a second stun before the deferred Destroy takes effect.
 */
using UnityEngine;

public class PlayerStunner : MonoBehaviour
{
    [SerializeField] private float stunForSeconds = 2;
    private bool used;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (used)
        {
            return;
        }

        var player = other.GetComponent<PlayerController>();
        if (player != null)
        {
            used = true;
            player.StunForSeconds(stunForSeconds);
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
