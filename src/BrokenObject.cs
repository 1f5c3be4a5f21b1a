/*
 * Turns a broken object back into its pristine prefab at the same spot and parent, then removes
 * itself.
 */
using UnityEngine;

public class BrokenObject : MonoBehaviour
{
    [SerializeField] private GameObject pristineObject;

    public void Repair()
    {
        Instantiate(pristineObject, transform.position, Quaternion.identity, transform.parent);
        Destroy(gameObject);
    }
}
