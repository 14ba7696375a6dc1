/*
 * One wagon row in the shop. OnClick spends the saved Score on one level, then sets cost to 250 ×
 * (1 + lvl) and the count text to 4 + 2 × lvl (level 2 gives 750 and 8). It saves the level under
 * the wagon index plus the selected train, and hides the buy button from level 5 on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainList : MonoBehaviour
{
    public Text Col;
    public Text Cost;
    public float cost;
    public int lvl;
    public int index;
    public GameObject Buybtn;
    
    public void Load()
    {
    }

    public void OnClick()
    {
        if(PlayerPrefs.GetInt("Score", 0) >= cost)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0) - (int)cost);
            TrainSelect.Instance.scoreadd = PlayerPrefs.GetInt("Score");
            TrainSelect.Instance.Score.text = TrainSelect.Instance.scoreadd.ToString();
            lvl++;
            cost = 250 * (1 + lvl);
            PlayerPrefs.SetInt("Trainlist" + index + Global.TrainSelect, lvl);
            Col.text = (4 + 2 * lvl).ToString();
            Cost.text = cost.ToString();
            if(lvl >= 5)
            {
                Buybtn.SetActive(false);
            }
        }
    }
}
