/*
 * Every 0.2 seconds, destroys its own GameObject once it has no parent transform, then stops
 * polling.
 */
using UnityEngine;

public class WhenParentlessDestroySelf : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Check", 0.2f, 0.2f);
    }
    void Check()
    {
        if (transform.parent == null)
        {
            CancelInvoke();
            Destroy(gameObject);
        }
    }

}
