using UnityEngine;

public class spawnPoint : MonoBehaviour
{
    public GameObject pickablePrefab;
    // Start is called before the first frame update
    void Start()
    {
        SpawnPickable();
    }

    public void SpawnPickable()
    {
        Instantiate(pickablePrefab, transform.position, Quaternion.identity, transform.parent);
    }

}
