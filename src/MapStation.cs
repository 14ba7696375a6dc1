using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The station map: the stations' names in the order of their object names, reversed going back.
/// </summary>
public class MapStation : MonoBehaviour
{
    public Text stations;

    public void Forw()
    {
        ShowStations(false);
    }

    public void Back()
    {
        ShowStations(true);
    }

    void ShowStations(bool back)
    {
        GameObject[] found = GameObject.FindGameObjectsWithTag("Station");
        System.Array.Sort(found, new MyComparer());
        if (back)
        {
            System.Array.Reverse(found);
        }
        stations.text = string.Join("\n", System.Array.ConvertAll(found, s => s.GetComponent<StationInfo>().GetName()));
    }
}
