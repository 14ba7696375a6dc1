/*
 * Shows one random animal model. Once NeedRun is set, as AnimalOut does, it moves toward Target at
 * 5 units per second playing Run, then Idle.
 */
using UnityEngine;

public class AnimalbotOnLine : MonoBehaviour
{
    public Animation anim;
    public GameObject[] Animal;
    public bool NeedRun;
    public Transform Target;

    void Start()
    {
        int a = Random.Range(0, Animal.Length);
        Animal[a].SetActive(true);
        anim = Animal[a].GetComponent<Animation>();
    }

    void Update()
    {
        if (NeedRun == true)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, Target.position, Time.deltaTime * 5);
            // Exact equality holds because MoveTowards lands exactly on the target once it is
            // within reach.
            if (this.transform.position == Target.position)
            {
                NeedRun = false;
            }
            anim.Play("Run");
        }
        else
        {
            anim.Play("Idle");
        }

    }
}
