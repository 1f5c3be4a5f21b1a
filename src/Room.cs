/*
 * Registers itself with its door in Awake, so door teleports can name the room, and marks players
 * entering its trigger as being in it for the mom's checks.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    [SerializeField] private DoorController door;
    [SerializeField] private BreakableObject[] breakableObjects;

    public DoorController Door => door;

    private void Awake()
    {
        door.MyRoom = this;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var player = other.GetComponent<PlayerController>();
        if (player != null)
        {
            player.LastVisitedRoom = this;
        }
    }
}
