/*
 * Asset for one item: the prefab it spawns, its inventory sprite and whether it counts as thrown.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "newItem", menuName = "item", order = 0)]
public class Item : ScriptableObject
{


    public GameObject prefabToInstatiate;
    public Sprite spriteToDraw;
    public bool isThrown;
   

}
