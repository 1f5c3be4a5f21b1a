/*
 * Holds one item per player and publishes the sprite the inventory image should show, the item's
 * or a default. Pressing the player's X while not smashing uses a held item: items not marked as
 * thrown spawn beside the player, and a spawned Pillow is given the player's facing direction.
 */
using UnityEngine;

public class InventoryController : MonoBehaviour
{


    [HideInInspector] public Item actualItem;
    [HideInInspector] public Sprite spriteTouse;
    public Sprite standardSprite;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (actualItem != null)
        {
            spriteTouse = actualItem.spriteToDraw;
        }
        else
        {
            spriteTouse = standardSprite;
        }

        if (Input.GetButtonDown("X" + GetComponent<PlayerController>().Giocatore))
        {
            if (!GetComponent<PlayerController>().isInteracting)
            {
                if (actualItem != null)
                {
                    UseItem(actualItem);
                }
            }

        }


    }

    void UseItem(Item item)
    {
        if (!item.isThrown)
        {

            // Direction is +1 or -1, so the prefab appears 3 units on the side the player faces.
            var instance = Instantiate(item.prefabToInstatiate, transform.position + Vector3.right * 3 * GetComponent<PlayerController>().Direction, Quaternion.identity);
            actualItem = null;

            if (instance.GetComponent<Pillow>())
            {
                instance.GetComponent<Pillow>().Direction = GetComponent<PlayerController>().Direction;
            }
        }

    }

}
