/*
 * Moves a player's transform to a target door and plays the door's sound. A door set for a random
 * destination picks any Room in the scene on each use, steps to the next room when the draw
 * repeats the last one, and stores that room's door as the target, which PlayerController reads
 * right after teleporting.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    [SerializeField] private bool randomDestination;
    public DoorController teleportDoorTarget;
    Room lastVisitedRoom;

    public DoorController TeleportDoorTarget
    {
        get
        {
            return teleportDoorTarget;
        }
    }
    public Room MyRoom { get; set; }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Teleport(Transform pos)
    {
        if (randomDestination)
        {
            Room[] rooms = FindObjectsOfType<Room>();
            var randomIndex = Random.Range(0, rooms.Length);
            var randomRoom = rooms[randomIndex];
            if(lastVisitedRoom != null)
            {
                if (randomRoom == lastVisitedRoom)
                {
                    // With 3 rooms and index 2 matching the last room, (2+1)%3 picks room 0; with
                    // a single room it wraps back to itself.
                    randomRoom = rooms[(randomIndex + 1) % rooms.Length];
                }
            }
            lastVisitedRoom = randomRoom;
            teleportDoorTarget = randomRoom.Door;
        }
        pos.position = teleportDoorTarget.transform.position;
        GetComponent<AudioSource>().Play();

    }

}
