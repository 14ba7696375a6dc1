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
        // When Respavn.update is set, the Station list is rebuilt once and the flag is cleared.
        if (Respavn.update)
        {

            station = GameObject.FindGameObjectsWithTag("Station");
            Respavn.update = false;
        }
    }
}
