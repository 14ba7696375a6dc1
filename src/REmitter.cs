/*
 * Plays a particle system in random bursts. Timer plays it, then stops it, each for a random
 * number of whole seconds, and finally raises isReady; Holder runs every 1.5 s and restarts Timer
 * once that flag is set.
 */
using UnityEngine;
using System.Collections;

public class REmitter : MonoBehaviour {
    ParticleSystem pS;
    public int minSec = 1;
    public int maxSec = 12;
    bool isReady;
    void Start()
    {
        pS = GetComponent<ParticleSystem>();
        StartCoroutine(Timer());
        InvokeRepeating("Holder", 0, 1.5f);
    }

    IEnumerator Timer()
    {    
        isReady = false;
        pS.Play(true);
        // Integer Random.Range excludes maxSec, so with the defaults each span lasts 1 to 11
        // seconds.
        yield return new WaitForSeconds(Random.Range(minSec, maxSec));
        pS.Stop(true);
        yield return new WaitForSeconds(Random.Range(minSec, maxSec));
        isReady = true;
    }

    void Holder()
    {
        if (isReady)
        {
            StartCoroutine(Timer());
        }
    }
}
