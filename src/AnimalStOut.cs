/*
 * Drives an animal leaving the train. While StPass is above zero, its NavMeshAgent stays off. Once
 * StPass is zero or below, and the door flag is set while train speed is under 1, it switches the
 * agent on and sends it to a random botout waypoint. It plays Run until a botout trigger is
 * touched, then destroys itself.
 */
using UnityEngine;

public class AnimalStOut : MonoBehaviour
{
    NavMeshAgent agent;
    Animation animator;
    GameObject[] Wp;
    public GameObject[] Animal;
    public Material[] matRands;
    bool stay;
    public int a;
    public int StPass;
    void Start()
    {
        Animal[a].SetActive(true);
        agent = GetComponent<NavMeshAgent>();
        Wp = GameObject.FindGameObjectsWithTag("botout");
        animator = Animal[a].GetComponent<Animation>();
        // Integer Random.Range excludes the upper bound, so StPass always starts at 1.
        StPass = Random.Range(1, 2);
    }
    void Update()
    {
        if (StPass <= 0)
        {
            if (Control.Instance.doorb == true && Train.Instance.speed < 1f)
            {

                // The agent is switched on inside this block, so on later frames, while it stays
                // on, the capacity decrement and waypoint choice are not repeated.
                if (agent.enabled == false)
                {
                    Wp = GameObject.FindGameObjectsWithTag("botout");
                    agent.enabled = true;

                    Train.Instance.AnimalCurrCapacity--;
                    agent.SetDestination(Wp[Random.Range(0, Wp.Length)].transform.position);
                }

                if (stay == false)
                {
                    animator.Play("Run");
                }
                else
                {
                    animator.Play("Idle");
                }

            }

        }
        else
        {
            if (agent.enabled == true)
            {
                agent.enabled = false;
            }
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "botout")
        {
            stay = true;

            Destroy(this.gameObject);
        }
        if (other.name == "botout")
        {
            stay = true;
            Destroy(this.gameObject);
        }
    }
}
