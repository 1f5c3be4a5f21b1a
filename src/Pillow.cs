/*
 * Gives the pillow one impulse along x when it spawns, signed by Direction, which must be set
 * before Start runs.
 */
using UnityEngine;

public class Pillow : MonoBehaviour
{
    [SerializeField] private float force = 20;
    public int Direction { get; set; }
    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(Vector3.right * force * Direction, ForceMode2D.Impulse);
    }
}
