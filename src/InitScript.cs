/*
 * Sets up the scene on load: spawns the first line prefab, enables extra train cars while adding
 * their capacity, then sets durability and fills it.
 */
using UnityEngine;

public class InitScript : MonoBehaviour
{
    public GameObject[] Lines;
    public GameObject[] Trains;
    public Train MainTrain;
    public trainCar MainCar;
    private int line = 0;
    private int level = 0;
    private int train = 0;
    public int[,] LinesLevelsStarts;
    void Awake()
    {
        Instantiate(Lines[0]);
        // Starts at 1, so a vagoncount of 3 enables cars 1 and 2.
        for(int x = 1;x<Global.train[Global.TrainSelect].vagoncount;x++)
        {
            Trains[x].SetActive(true);
           Train.Instance.Capacity += 5 + 3* PlayerPrefs.GetInt("Trainlist" + x + Global.TrainSelect, 0);
        }
        // A durability level of 2 gives 120.
        Train.Instance.Durability = 100 + Global.train[Global.TrainSelect].durability * 10;
        Train.Instance.CurrDurability = Train.Instance.Durability;
    }
}
