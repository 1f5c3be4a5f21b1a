/*
 * Controls one player, numbered by Giocatore, which selects that pad's input axes and rumble.
 * Update moves and flips the player and starts a smash when the A axis is fully pressed near an
 * interactible object; trigger callbacks show prompts and, during physics steps, handle door use,
 * item pickup and the button hits that fill a BreakableObject's meter until it breaks. Button
 * presses flow from ReadPresses through FixedUpdate into OnTriggerStay2D. Stuns from MomController
 * or PlayerStunner freeze the player for a while.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private float speed = 5;
    [HideInInspector] public Item ItemColl;
    [SerializeField] public RuntimeAnimatorController run;
    public RuntimeAnimatorController idle;
    public RuntimeAnimatorController breaking;
    public RuntimeAnimatorController stunn;
    [SerializeField] RuntimeAnimatorController buttonA;
    [SerializeField] RuntimeAnimatorController buttonB;
    [SerializeField] RuntimeAnimatorController buttonX;
    [SerializeField] RuntimeAnimatorController buttonY;
    [SerializeField] RuntimeAnimatorController smash;
    public SpriteRenderer visual;
    public GameObject particlePrefab;
    public Room LastVisitedRoom { get; set; }
    public bool isInteracting;
    public GameObject interactionMarker;
    public GameObject elevatorMarker;
    public GameObject pickUp;
    [SerializeField] public int Giocatore;
    [SerializeField] private Transform spawnPoint;

    /// <summary>
    /// Mathf.Sign returns 1 for zero, so this is always +1 or -1, taken from the flipped visual.
    /// </summary>
    public int Direction => (int)Mathf.Sign(visual.transform.localScale.x);

    bool isStunned;
    Coroutine stunCoroutine;

    // Physics steps run none or several times a frame, so the frame's button presses are read once,
    // kept until a step takes them, and OnTriggerStay2D sees each press in one step only.
    HashSet<string> pressedButtons = new HashSet<string>();
    HashSet<string> stepButtons = new HashSet<string>();
    int pressesReadFrame = -1;

    void Start()
    {
        Time.timeScale = 1;

        isInteracting = false;
        interactionMarker.SetActive(false);
        elevatorMarker.SetActive(false);
        pickUp.SetActive(false);

        Respawn();


    }

    void Update()
    {
        // While stunned nothing else runs here, so the stun animation isn't replaced by idle or
        // run.
        if (isStunned)
        {
            return;
        }

        // Reading here too catches presses made in frames that have no physics step; they wait in
        // pressedButtons for the next FixedUpdate.
        ReadPresses();

        // The marker is only active while touching an interactible, so leaving it or having it
        // hidden cancels a smash.
        if (!interactionMarker.activeSelf){
            isInteracting = false;
            interactionMarker.GetComponent<Animator>().runtimeAnimatorController = smash;
        }

        if (!isInteracting)
        {
            var axis = Input.GetAxis("Horizontal" + Giocatore);
            var direction = Mathf.Sign(axis);
            if (axis != 0)
            {
                visual.transform.localScale = new Vector3(direction, transform.localScale.y, 1);
            }

            // With speed 5, a half-tilted stick (0.5) moves 2.5 units per second; movement stops
            // entirely while smashing.
            transform.position += Vector3.right * axis * speed * Time.deltaTime;

            if (axis == 0)
            {
                visual.GetComponent<Animator>().runtimeAnimatorController = idle;
            }
            else
            {
                visual.GetComponent<Animator>().runtimeAnimatorController = run;
            }
        }
        
        // A is read as an axis and must equal exactly 1; smashing then locks movement until the
        // marker goes away, a stun, or a door use clears isInteracting.
        if (interactionMarker.activeSelf && !isInteracting  && Input.GetAxis("A" + Giocatore) == 1)
            {
                visual.GetComponent<Animator>().runtimeAnimatorController = breaking;
                isInteracting = true;
               
            }
        

    }

    void ReadPresses()
    {
        // Without the frame check, Update would re-add a press FixedUpdate already handed over,
        // and the next physics step would see it a second time.
        if (pressesReadFrame == Time.frameCount)
        {
            return;
        }
        pressesReadFrame = Time.frameCount;
        foreach (var button in new[] { "A", "B", "X", "Y" })
        {
            if (Input.GetButtonDown(button + Giocatore))
            {
                pressedButtons.Add(button);
            }
        }
    }

    void FixedUpdate()
    {
        ReadPresses();
        // Swapping rather than clearing lets stepButtons keep its presses through this step's
        // trigger callbacks while new ones collect separately.
        stepButtons = pressedButtons;
        pressedButtons = new HashSet<string>();
    }

    /// <summary>
    /// Stuns for the given seconds: one second of full rumble, the stun animation, a restarted
    /// timer, and any smash in progress cancelled with its marker hidden.
    /// </summary>
    public void StunForSeconds(float duration)
    {
        startVibration(1);
        Invoke("stopVibration", 1);

        visual.GetComponent<Animator>().runtimeAnimatorController = stunn;
        if (stunCoroutine != null)
        {
            StopCoroutine(stunCoroutine);
        }
        stunCoroutine = StartCoroutine(DoStunForSeconds(duration));
        interactionMarker.GetComponent<Animator>().runtimeAnimatorController = smash;
        interactionMarker.SetActive(false);
        isInteracting = false;
    }

    /// <summary>
    /// A second stun before this ends stops this one, so the stun lasts from the latest.
    /// </summary>
    IEnumerator DoStunForSeconds(float duration)
    {
        isStunned = true;
        yield return new WaitForSeconds(duration);
        isStunned = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        

        if (collision.CompareTag("broken"))
        { 
            interactionMarker.SetActive(false);
        }

        if (collision.CompareTag("Door"))
        {
            elevatorMarker.SetActive(true);
           
        }

        if (collision.CompareTag("pickableItem"))
        {
            pickUp.SetActive(true);

        }

       

        if (collision.CompareTag("Interactible"))
        {
            interactionMarker.SetActive(true);
        }




    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Interactible"))
        {     
            interactionMarker.SetActive(false);
        }

        if (collision.CompareTag("pickableItem"))
        {
            pickUp.SetActive(false);
        }

        if (collision.CompareTag("Door"))
        {
            elevatorMarker.SetActive(false);
        }




    }

    /// <summary>
    /// Runs every physics step while overlapping; presses come from the step's buttons.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {

        // Stunned players can't use doors, pick up items or hit objects, and presses made during a
        // stun are dropped at the next step's swap.
        if (isStunned)
        {
            return;
        }
        if (collision.CompareTag("Door"))
        {
            if (stepButtons.Contains("A"))
            {

                Debug.Log(Giocatore);
                var door = collision.GetComponent<DoorController>();
                door.Teleport(transform);
                // The target is read after Teleport because a random door picks it during the
                // call; MyRoom was set by that room's Awake.
                isInteracting = false;
                LastVisitedRoom = door.TeleportDoorTarget.MyRoom;
             
            }


        }

        if (collision.CompareTag("pickableItem")){
            if (stepButtons.Contains("X")){
                pickUp.SetActive(false);
                ItemColl = collision.GetComponent<PickableItemController>().item;
                // The delay keeps the X press that picks the item up from also using it through
                // InventoryController, which only sees that press in its own frame.
                Invoke("pickItem", 0.2f);
                Destroy(collision.gameObject);


            }
        }

        // Can be null for other colliders; Interactible objects are expected to carry a
        // BreakableObject, as it's used below without a check.
        var breakableObject = collision.GetComponent<BreakableObject>();

        if (isInteracting)
        {
           

            if (collision.CompareTag("Interactible"))
            {
                if(breakableObject.buttonToSmash == "A")
                {
                    interactionMarker.GetComponent<Animator>().runtimeAnimatorController = buttonA;
                }
                if (breakableObject.buttonToSmash == "B")
                {
                    interactionMarker.GetComponent<Animator>().runtimeAnimatorController = buttonB;
                }
                if (breakableObject.buttonToSmash == "Y")
                {
                    interactionMarker.GetComponent<Animator>().runtimeAnimatorController = buttonY;
                }
                if (breakableObject.buttonToSmash == "X")
                {
                    interactionMarker.GetComponent<Animator>().runtimeAnimatorController = buttonX;
                }

                if(breakableObject.actualBreak < 0.1){
                    Invoke("stopVibration", 0.2f);
                }

                if (stepButtons.Contains(breakableObject.buttonToSmash)){
                   
                    // Each correct press adds 1 to the meter and credits this player as the last
                    // hitter for scoring.
                    breakableObject.Hit(1, Giocatore);
                    GetComponent<AudioSource>().Play();
                    startVibration(0.5f);
                    Destroy(Instantiate(particlePrefab, transform.position, Quaternion.identity), 3);

                }

               
                    // Level 0.16 or below means at least 84% of totalBreak, e.g. 8.4 of 10;
                    // IsBroken blocks a second Break from another step before Destroy takes effect
                    // at frame end.
                    if (breakableObject.bar.GetComponent<SpriteRenderer>().material.GetFloat("_Level") <= 0.16 && !breakableObject.IsBroken)
                    {
                        Invoke("stopVibration", 0.2f);
                        breakableObject.Break();
                        interactionMarker.GetComponent<Animator>().runtimeAnimatorController = smash;
                        interactionMarker.SetActive(false);
                    }
              
                

            }


        }

    }

    /// <summary>
    /// Invoked by name from MomController one second into a stun; resets every prompt and moves the
    /// player to the spawn point.
    /// </summary>
    public void Respawn()
    {

        interactionMarker.GetComponent<Animator>().runtimeAnimatorController = smash;
        interactionMarker.SetActive(false);
        elevatorMarker.SetActive(false);
        pickUp.SetActive(false);
        transform.position = spawnPoint.position;
        startVibration(1);
        Invoke("stopVibration", 1);
    }

    public void startVibration(float power)
    {
        // Giocatore 1 drives pad one; any other number drives pad two.
        if (Giocatore == 1)
        {
            XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, power, power);
        }
        else
        {
            XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.Two, power, power);
        }
    }

    public void stopVibration()
    {
        if (Giocatore == 1)
        {
            XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0, 0);
        }
        else
        {
            XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.Two, 0, 0);
        }
    }

    public void pickItem()
    {
        GetComponent<InventoryController>().actualItem = ItemColl;
    }

}
