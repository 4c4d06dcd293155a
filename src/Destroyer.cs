/*
 * Removes its own game object timeToDestroy seconds after Start, using a coroutine wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public float timeToDestroy;
    void Start()
    {
        StartCoroutine(Destr());
    }

    IEnumerator Destr()
    {
        yield return new WaitForSeconds(timeToDestroy);
        Destroy(gameObject);
    }
}
