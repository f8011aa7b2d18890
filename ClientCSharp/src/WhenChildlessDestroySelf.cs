/*
 * Every 0.2 seconds, destroys its own GameObject once it has no child transforms, then stops
 * polling.
 */
using UnityEngine;

public class WhenChildlessDestroySelf : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Check", 0.2f, 0.2f);
    }
    void Check()
    {
        if (transform.childCount == 0)
        {
            CancelInvoke();
            Destroy(gameObject);
        }
    }

}
