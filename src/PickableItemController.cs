using UnityEngine;


/// <summary>
/// Pickup in the world; its sprite comes from the Item asset.
/// </summary>
public class PickableItemController : MonoBehaviour
{
    public Item item;
    // Start is called before the first frame update
    void Start()
    {
        // item must be assigned before Start, or this throws.
        GetComponent<SpriteRenderer>().sprite = item.spriteToDraw;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
