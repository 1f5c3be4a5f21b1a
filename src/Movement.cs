using UnityEngine;

/// <summary>
/// Empty component that adds no behavior.
/// </summary>
public class Movement : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {

    }
}
