/*
 * Keeps this trigger on the train car each frame and tells animals tagged AnimalOnLine it touches
 * to run.
 */
using UnityEngine;

public class AnimalOut : MonoBehaviour
{
    void Update()
    {

        transform.position = Control.Instance.trainCar.transform.position;
    }

    private void OnTriggerEnter(Collider other)
    {
         if (other.tag == "AnimalOnLine")
        {
            other.GetComponent<AnimalbotOnLine>().NeedRun=true;
        }
    }
}
