/*
 * Entering the trigger shows the linked PeopleSpawn group when on is set, and hides it otherwise.
 */
using UnityEngine;

public class TriggerPeople : MonoBehaviour {
    public PeopleSpawn pS;
    public bool on = true;
    void OnTriggerEnter()
    {
        if (on)
        {
            pS.On();
        }
        else
        {
            pS.Off();
        }
    }
}
