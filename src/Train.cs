using UnityEngine;

/// <summary>
/// The player's train: its line, lead car, load and wear. Each frame it tells Control whether the
/// lead car is within stationRadius of the nearest station, and each arrival counts down the
/// stops of the animals riding.
/// </summary>
public class Train : MonoBehaviour
{
    private static Train _instance = null;
    public static Train Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Train>();
            }
            return _instance;
        }
    }

    public Transform[] path;
    public trainCar trainCar;
    public int Capacity, CurrCapacity, AnimalCapacity, AnimalCurrCapacity;
    public float Durability, CurrDurability;
    public float speed;
    public float stationRadius = 40;
    private Vector3 lastPosition;
    private Updater updater;

    void Start()
    {
        updater = FindObjectOfType<Updater>();
        lastPosition = trainCar.transform.position;
    }

    void FixedUpdate()
    {
        // Units per second, from how far the lead car moved in this physics step.
        speed = (trainCar.transform.position - lastPosition).magnitude / Time.deltaTime;
        lastPosition = trainCar.transform.position;
    }

    void Update()
    {
        GameObject station = Control.Instance.closedbot(updater.station, trainCar.gameObject);
        if (station == null)
        {
            return;
        }
        Control.Instance.distance = (station.transform.position - trainCar.transform.position).magnitude;
        bool atStation = Control.Instance.distance < stationRadius;
        if (atStation && !Control.Stantion)
        {
            foreach (AnimalStOut animal in FindObjectsOfType<AnimalStOut>())
            {
                animal.StPass--;
            }
        }
        Control.Stantion = atStation;
    }
}
