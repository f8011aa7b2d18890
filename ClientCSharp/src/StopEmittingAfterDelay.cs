/*
 * Stops the object's particle emitter from emitting once delay seconds pass after Start.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class StopEmittingAfterDelay : MonoBehaviour
{
    public float delay = 0.1f;

    private void Start()
    {
        StartCoroutine(Main());
    }

    public IEnumerator Main()
    {
        // The wait uses scaled game time, so timeScale stretches it.
        yield return new WaitForSeconds(delay);
        particleEmitter.emit = false;
    }
}
