using UnityEngine;

public class Updater : MonoBehaviour {
    int i = 0;
    public GameObject[] station;
    public GameObject train;
    public GameObject[] trainbot;
    
    void Start()
    {
       
        station = GameObject.FindGameObjectsWithTag("Station");

    }
    void Update()
    {
        // When respawn.update is set, the Station list is rebuilt once and the flag is cleared.
        if (respawn.update)
        {

            station = GameObject.FindGameObjectsWithTag("Station");
            respawn.update = false;
        }
    }
}
