/*
 * Holds a smash meter for one object: hits add damage, the meter drains at lossPerSecond each
 * frame, and Update draws the unbroken fraction on the bar's shader. PlayerController reads that
 * shader level to decide when to call Break, which swaps the object for its broken version and
 * scores the last hitter.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 

public class BreakableObject : MonoBehaviour 
{

    private float lossPerSecond = 2;
    [HideInInspector] public float actualBreak;
    [SerializeField] public float totalBreak;
    public GameObject destroyed;
    [SerializeField] private GameObject destructionPrefab;
    public GameObject bar;
    [SerializeField] public string buttonToSmash;

    [SerializeField] private int points = 1;


    private int lastHitPlayerNumber = 1;

    public bool IsBroken { get; private set; }

    // Use this for initialization
    void Start()
    {
        actualBreak = 0;

    }

    // Update is called once per frame
    void Update()
    {

       
		// _Level is the unbroken fraction: with totalBreak 10 and actualBreak 4 it is 0.6, and
		// PlayerController breaks the object at 0.16 or below.
		bar.GetComponent<SpriteRenderer>().material.SetFloat("_Level", 1 - actualBreak/totalBreak);

        if (actualBreak > 0)
        {
            actualBreak -= lossPerSecond * Time.deltaTime;
        }

    }

   
    // hit
    public void Hit(float damage, int playerNumber)
    {
        lastHitPlayerNumber = playerNumber;
        actualBreak += damage;
    }

    public void Break()
    {
        IsBroken = true;
        Destroy(Instantiate(destructionPrefab, transform.position, Quaternion.identity), 3);
        Destroy(gameObject);
        Instantiate(destroyed, transform.position, Quaternion.identity, transform.parent);
        ScoreManager.Instance.IncreaseScore(lastHitPlayerNumber, points);
    }


}
