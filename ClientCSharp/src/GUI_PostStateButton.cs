/*
 * Removes its GameObject as soon as it wakes, so it never stays in the scene.
 */
using UnityEngine;

public class GUI_PostStateButton : MonoBehaviour {

    public int UserType;

    void Awake()
    {
        Object.Destroy(this.gameObject);
    }
}
