using UnityEngine;

/// <summary>
/// A person waiting on a platform. Once the doors of a train within 100 units are open, it walks
/// to exitObj and boards there while the train has room.
/// </summary>
public class AI : MonoBehaviour
{
    public GameObject exitObj;
    NavMeshAgent agent;
    GameObject player;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.Find("PLAYER");
    }

    void Update()
    {
        if (Control.Instance.doorb && Vector3.Distance(player.transform.position, transform.position) < 100)
        {
            agent.SetDestination(exitObj.transform.position);
            if (Vector3.Distance(transform.position, exitObj.transform.position) < 1f)
            {
                if (Train.Instance.CurrCapacity < Train.Instance.Capacity)
                {
                    Control.ChangeCapacity(1);
                }
                DeActivate();
            }
        }
    }

    public void DeActivate()
    {
        gameObject.SetActive(false);
    }
}
