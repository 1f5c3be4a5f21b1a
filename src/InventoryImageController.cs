using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// HUD image that mirrors one player's held-item sprite.
/// </summary>
public class InventoryImageController : MonoBehaviour
{
    public GameObject player;
    Image image;
    // Start is called before the first frame update
    void Start()
    {

        image = GetComponent<Image>();

    }

    // Update is called once per frame
    void Update()
    {
        // Reads the sprite picked in that player's InventoryController each frame; player must be
        // set in the inspector.
        image.sprite = player.GetComponent<InventoryController>().spriteTouse;
    }
}
