/*
 * Drives the mom. A never-ending coroutine picks a room, shows a warning beside its door, waits,
 * then moves her there. On arrival she repairs every broken object directly under the room,
 * restocks an empty spawn point, and if anything was broken while a player is inside she turns
 * angry, stuns those players and sends them back to their spawn a second later. Between visits
 * Update keeps watching the room she stands in and punishes anyone caught smashing there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MomController : MonoBehaviour
{
    [SerializeField] private RuntimeAnimatorController angry;
    [SerializeField] private RuntimeAnimatorController notAngry;
    [SerializeField] private List<Room> rooms;

    [SerializeField] private float delay = 2f;
    [SerializeField] private float happyForSeconds = 1;
    [SerializeField] private float angryForSeconds = 1;

    [SerializeField] private GameObject happyVisual;
    [SerializeField] private GameObject angryVisual;
    [SerializeField] private GameObject momNextDoorVisual;
    [SerializeField] float playerStunDuration = 3;

    public GameObject repairPrefab;

    Room lastVisitedRoom;

    Coroutine happyCoroutine, angryCoroutine;

    //START
    void Start()
    {
        angryVisual.SetActive(false); 
        happyVisual.SetActive(false);

        StartCoroutine(LoopBetweenRooms());
    }


    //MOM_AI
    IEnumerator LoopBetweenRooms()
    {
        while (true)
        {

            // Needs at least one room; Random.Range's max is exclusive, so 4 rooms give an index 0
            // to 3, and a repeat of the last room at index 3 becomes (3+1)%4 = 0.
            var randomIndex = Random.Range(0, rooms.Count);
            var randomRoom = rooms[randomIndex];
            if(lastVisitedRoom != null)
            {
                if (randomRoom == lastVisitedRoom)
                {
                    randomRoom = rooms[(randomIndex + 1) % rooms.Count];
                }
            }


            // The warning sits 3 units right of the chosen door during the delay before she
            // arrives.
            momNextDoorVisual.transform.position = randomRoom.Door.transform.position + Vector3.right * 3;
            // WaitForSeconds uses scaled time, so the loop stalls once game over sets the time
            // scale to 0.
            yield return new WaitForSeconds(delay);

            transform.position = randomRoom.Door.transform.position;

            // Players are matched by the room they last entered, recorded by Room triggers and
            // door teleports.
            var guysInRoom = FindObjectsOfType<PlayerController>().Where(x => x.LastVisitedRoom == randomRoom).ToArray();

            var brokenFound = false;
            var pickableItemFound = false;
            var spawnFound = false;
            // Only direct children are scanned; spawnPoint parents its pickable to its own parent,
            // so a restocked item under the room counts as present on the next visit.
            foreach (Transform child in randomRoom.transform)
            {
                if (child.CompareTag("broken"))
                {
                    brokenFound = true;
                    child.GetComponent<BrokenObject>().Repair();
                    Destroy(Instantiate(repairPrefab, child.transform.position, Quaternion.identity), 3);
                }
                if(child.GetComponent<spawnPoint>() != null)
                {
                    spawnFound = true;
                }
                if (child.CompareTag("pickableItem"))
                {
                    pickableItemFound = true;
                }



            }
            // A spawn point with no pickable item beside it gets a new one, marked by the repair
            // effect.
            if(spawnFound && !pickableItemFound)
            {
                Destroy(Instantiate(repairPrefab, randomRoom.GetComponentInChildren<spawnPoint>().transform.position, Quaternion.identity), 3);
                randomRoom.GetComponentInChildren<spawnPoint>().SpawnPickable();
            }

            Debug.Log(guysInRoom.Length);
            if (guysInRoom.Length > 0)
            {

                if (brokenFound)
                {
                    Debug.Log("GIOCaTORE DENTRO");
                    GetAngry();
                    foreach (var player in guysInRoom)
                    {
                        player.Invoke("Respawn", 1);
                        player.StunForSeconds(playerStunDuration);
                    }
                }
            }
            // Set only after the visit is handled, so Update starts watching this room once her
            // arrival checks are done.
            lastVisitedRoom = randomRoom;
            
        }
    }

    /// <summary>
    /// While the mom stays in a room, she checks every frame for anyone smashing there and punishes them.
    /// </summary>
    void Update()
    {
        if (lastVisitedRoom == null)
        {
            return;
        }

        foreach (var player in FindObjectsOfType<PlayerController>().Where(x => x.LastVisitedRoom == lastVisitedRoom).ToArray())
        {
            // The stun ends the smash, so each catch is punished once.
            if (player.isInteracting)
            {
                GetAngry();
                player.Invoke("Respawn", 1);
                player.StunForSeconds(playerStunDuration);
            }
        }
    }

    public void GetAngry()
    {
        GetComponent<Animator>().runtimeAnimatorController = angry;

        // A call while still angry stops the earlier coroutine, so the look lasts from the latest.
        if (angryCoroutine != null)
        {
            StopCoroutine(angryCoroutine);
        }
        angryCoroutine = StartCoroutine(GetAngryForSeconds());

    }
    public void GetHappy()
    {
        happyCoroutine = StartCoroutine(GetHappyForSeconds());
    }

    IEnumerator GetAngryForSeconds()
    {
        angryVisual.SetActive(true);
        yield return new WaitForSeconds(angryForSeconds);
        GetComponent<Animator>().runtimeAnimatorController = notAngry;
        angryVisual.SetActive(false);


    }
    IEnumerator GetHappyForSeconds()
    {
        happyVisual.SetActive(true);
        yield return new WaitForSeconds(happyForSeconds);
        happyVisual.SetActive(false);
    }

}
