/*
 * Runs the train shop: Next and Prev browse trains, BuyShip and buyUP spend the saved Score, and
 * PlayButton loads the game. Ownership is kept in PlayerPrefs as store flags, and upgrade levels
 * as Svalue floats keyed by train and stat. play rebuilds buttons, sliders and wagon rows from
 * these values and copies them into Global, while mag recomputes upgrade prices. BuyShip and buyUP
 * write PlayerPrefs first and then call play and mag, so the screen is redrawn from the stored
 * values. Global.TrainSelect is the index that all of these key on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrainSelect : MonoBehaviour
{
    static TrainSelect _instance;
    /// <summary>
    /// Found with FindObjectOfType on first access and then cached; TrainList rows use it to
    /// refresh the shown score.
    /// </summary>
    public static TrainSelect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<TrainSelect>();
            }
            return _instance;
        }
    }

    public Text Score;

    public GameObject[] trains;
    public GameObject[] panels;
    public GameObject[] title;
    public Text TrainNameText; 
    public Text TrainCost;
    public GameObject buttonNext;
    public GameObject buttonPrev;
    public GameObject Play;
    public GameObject Buy;

    /// <summary>
    /// Ownership flag per train, where 1 means owned; sized to trains in Start and filled by
    /// LoadData.
    /// </summary>
    public int[] trainmass;
    public Slider[] sliders;
    public Text[] money;
    /// <summary>
    /// Upgrade price per stat row, written by mag and spent by buyUP; sized to money in Start.
    /// </summary>
    public float[] cost;
    public GameObject[] buybutton;
    public int shipspent;
    public Slider Health;
    public Slider Speed;
    public Slider CountGun;
    public Slider Agility;

    [Header("Магазин вагонов")]
    public Transform Tartgetparent;
    public List<TrainList> TrainsList;
    public GameObject TVagonPrefab;

    /// <summary>
    /// Price and display name per train, indexed by the same train index as trains.
    /// </summary>
    private int[] trainCosts;
    private string[] trainNames;
    public bool IsAmazon = false;
    int indexTrain = 0;
    /// <summary>
    /// Display copy of the saved Score, read again from PlayerPrefs after each spend.
    /// </summary>
    public int scoreadd = 1000000;


    public void Start()
    {
        // With IsAmazon set, the first launch grants a Score of 30000; IsFirstLaunch then stays 1,
        // so the grant happens once.
        if (IsAmazon)
        {
            if (PlayerPrefs.GetInt("IsFirstLaunch") == 0)
            {
                PlayerPrefs.SetInt("IsFirstLaunch", 1);
                PlayerPrefs.SetInt("Score", 30000);
            }
        }
        trainCosts = new int[]
        {
            0,3000,8000,17000,25000,30000
        };
        trainNames = new string[]
        {
            "Standart Train",
            "Sky Train",
            "Green Train",
            "Pink Train",
            "Rainbow Train",
            "Miracle Train"
        };
        cost = new float[money.Length];
        trainmass = new int[trains.Length];
        // The Train pref is reset to 0 on each Start; the shown train comes from
        // Global.TrainSelect instead.
        PlayerPrefs.SetInt("Train", 0);
        scoreadd = PlayerPrefs.GetInt("Score", 0);
        Score.text = scoreadd.ToString();

        for (int i = 0; i < sliders.Length; i++)
        {
            sliders[i].onValueChanged.AddListener(
               delegate (float value)
               {
                   ValueChangeCheck();
               });
        }

        // indexTrain starts at the global selection, so Next and Prev step from the train last
        // chosen.
        indexTrain = Global.TrainSelect;
        trains[indexTrain].SetActive(true);
        TrainCost.text = trainCosts[indexTrain].ToString();
        TrainNameText.text = trainNames[indexTrain];

        // play loads ownership, slider levels and wagon rows, and mag then prices the upgrades for
        // those levels.
        play();
        mag();
    }

    public void SaveLocalData()
    {
        // Copies saved Svalue prefs into Global.levels, and the current sliders into every
        // Global.train entry, not just the selected one.
        for (int i = 0; i < Global.levels.Length; i++)
        {
            // Keys join the train and stat index as text, so stat 3 of train 2 is read from
            // Svalue23.
            Global.levels[i].speed = PlayerPrefs.GetFloat("Svalue" + (i) + (0), 0);
            Global.levels[i].engine = PlayerPrefs.GetFloat("Svalue" + (i) + (1), 0);
            Global.levels[i].breakes = PlayerPrefs.GetFloat("Svalue" + (i) + (2), 0);
            Global.levels[i].vagoncount = PlayerPrefs.GetFloat("Svalue" + (i) + (3), 0);
        }

        for (int i = 0; i < trainmass.Length; i++)
        {
            Global.train[i].speed = sliders[0].value;
            Global.train[i].engine = sliders[1].value;
            Global.train[i].breakes = sliders[2].value;
            Global.train[i].vagoncount = (int)sliders[3].value;
            Global.train[i].durability = (int)sliders[4].value;
        }
    }

    void LoadData()
    {
        // Загружаем из памяти инфу о том, каким из кораблей владееть игроку (а каким - нет).
        for (int i = 1; i < trainmass.Length; i++)
        {
            // Keys are store1, store2 and so on; a missing key reads as 0, meaning not owned.
            trainmass[i] = PlayerPrefs.GetInt("store" + i, 0);
        }
        // Train 0 always counts as owned, whatever is saved.
        trainmass[0] = 1;
    }

    public void BuyShip()
    {
        // The price uses indexTrain while ownership is saved under Global.TrainSelect; Start, Next
        // and Prev set both to the same value.
        if (PlayerPrefs.GetInt("Score", 0) >= trainCosts[indexTrain])
        {
            PlayerPrefs.SetInt("Score", (PlayerPrefs.GetInt("Score", 0) - trainCosts[indexTrain]));
            scoreadd = PlayerPrefs.GetInt("Score");
            Score.text = scoreadd.ToString();

            LANRIDORFlurry.Instance.pSetEventKeyVal("BuyTrain", indexTrain.ToString());

            PlayerPrefs.SetInt("store" + Global.TrainSelect, 1);
            // play reloads ownership, so Play replaces Buy for the train just bought.
            play();
            mag();
        }
    }

    public void play()
    {
        LoadData();
        // Этот кусок кода проною заботится о том, какую кнопку (покупки или выбрать) родитель показывать.
        for (int i = 0; i < trains.Length; i++)
        {
            if (trainmass[i] == 1)
            {
                if (i == Global.TrainSelect)
                {
                    Buy.SetActive(false);
                    Play.SetActive(true);
                    
                }
            }
            else
            {
                {
                    if (i == Global.TrainSelect)
                    {
                        for (int j = 0; j < sliders.Length; j++)
                        {
                            // Upgrade sliders of a train that is not owned cannot be dragged.
                            sliders[j].interactable = false;
                        }
                        Buy.SetActive(true);
                        Play.SetActive(false);
                    }
                }
            }
        }

        for (int i = 0; i < sliders.Length; i++)
        {
            // Sliders take the selected train's saved levels, or 0 where a stat was never
            // upgraded.
            sliders[i].value = PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + i, 0);
        }

        // Rows from a previous call are destroyed before the list is rebuilt, so repeated play
        // calls do not stack rows.
        if (TrainsList.Count > 0)
        {
            for (int i = 0; i < TrainsList.Count; i++)
            {
                Destroy(TrainsList[i].gameObject);
            }
        }

        TrainsList = new List<TrainList>();

        // The second-to-last slider sets the row count, since rows are numbered from 1 while below
        // its value. A value of 4 gives rows 1 to 3, at list positions 0 to 2.
        for (int i = 1; i < sliders[sliders.Length-2].value; i++)
        {
            TrainsList.Add(Instantiate(TVagonPrefab).GetComponent<TrainList>());
            // Assigning transform.parent keeps the world transform, which is why the scale is
            // reset to 1 at the end of the loop.
            TrainsList[i - 1].transform.parent = Tartgetparent;
            // The key joins Trainlist, the row number and the selected train, the same key
            // TrainList.OnClick writes; price and count use the same formulas as there.
            TrainsList[i - 1].lvl = PlayerPrefs.GetInt("Trainlist" + i + Global.TrainSelect, 0);
            TrainsList[i - 1].index = i;
            TrainsList[i - 1].cost = 250 * (1 + TrainsList[i - 1].lvl);
            TrainsList[i - 1].Cost.text = TrainsList[i - 1].cost.ToString();
            TrainsList[i - 1].Col.text = (4 + 2 * TrainsList[i - 1].lvl).ToString();
            if (TrainsList[i - 1].lvl >= 5)
            {
                TrainsList[i - 1].Buybtn.SetActive(false);
            }
            TrainsList[i - 1].gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        // Проверка на покупку корабля. Если покупки нет - прячем все кнопки покупок.
        if (trainmass[Global.TrainSelect] == 1)
        {
            // For an owned train, each stat still below its maximum shows its upgrade button; mag
            // later sets prices.
            for (int i = 0; i < sliders.Length; i++)
            {
                if (sliders[i].value < sliders[i].maxValue)
                {
                    buybutton[i].SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < sliders.Length; i++)
            {
                buybutton[i].SetActive(false);
                money[i].text = null;
            }
        }
        // Runs last so Global receives the levels just loaded into the sliders.
        SaveLocalData();
    }

    // Следующий корабль.
    public void Next()
    {
        // On reaching the last index buttonNext is hidden, and Prev shows it again.
        indexTrain++;
        TrainCost.text = trainCosts[indexTrain].ToString();
        TrainNameText.text = trainNames[indexTrain];
        PlayerPrefs.SetInt("Train", indexTrain);

        buttonPrev.SetActive(true);
        if (indexTrain == trains.Length - 1)
        {
            buttonNext.SetActive(false);
        }

        for (int i = 0; i < trains.Length; i++)
        {
            trains[i].SetActive(false);
        }
        trains[indexTrain].SetActive(true);

        // Buy is shown by default; the play call below swaps in Play when the train is owned.
        Play.SetActive(false);
        Buy.SetActive(true);

        // mag and play read Global.TrainSelect, so it must be set first, and mag prices from
        // the sliders, so they load this train's levels before it.
        Global.TrainSelect = indexTrain;
        Debug.Log(Global.TrainSelect);
        for (int i = 0; i < sliders.Length; i++)
        {
            sliders[i].value = PlayerPrefs.GetFloat("Svalue" + (indexTrain) + (i), 0);
        }
        mag();
        play();
    }

    // Улучшение корабля
    public void buyUP(int i)
    {
        // Uses the price mag last computed for this row, truncated to int.
        int price = (int)cost[i];
        if (PlayerPrefs.GetInt("Score", 0) >= price)
        {
            PlayerPrefs.SetInt("Score", (PlayerPrefs.GetInt("Score", 0) - price));
            // Saves the next level as the slider value plus one, so 2 becomes 3; play then reads
            // it back into the slider.
            PlayerPrefs.SetFloat("Svalue" + Global.TrainSelect + i, sliders[i].value + 1);
            scoreadd = PlayerPrefs.GetInt("Score");
            Score.text = scoreadd.ToString();

            play();
            mag();
            // Checked after play and mag reload the slider, so a stat just raised to its maximum
            // loses its button.
            if (sliders[i].value == sliders[i].maxValue)
            {
                buybutton[i].SetActive(false);
            }

            LANRIDORFlurry.Instance.pSetEventKeyVal("BuyUP", i.ToString());
        }
    }
    public void Prev()
    {
        // Mirrors Next: steps back, shows buttonNext, and hides buttonPrev at index 0.
        indexTrain--;
        TrainCost.text = trainCosts[indexTrain].ToString();
        TrainNameText.text = trainNames[indexTrain];
        PlayerPrefs.SetInt("Train", indexTrain);

        buttonNext.SetActive(true);
        if (indexTrain == 0)
        {
            buttonPrev.SetActive(false);
        }

        for (int i = 0; i < trains.Length; i++) 
        {
            trains[i].SetActive(false);
        }
        Debug.Log("indexTrain = " + indexTrain);
        trains[indexTrain].SetActive(true);

        Play.SetActive(false);
        Buy.SetActive(true);
        
        Global.TrainSelect = indexTrain;
        Debug.Log(Global.TrainSelect);
        for (int i = 0; i < sliders.Length; i++)
        {
            sliders[i].value = PlayerPrefs.GetFloat("Svalue" + (Global.TrainSelect) + (i), 0);
        }
        // GetInt returns 0 for a missing key, so mag runs unless store holds a negative value.
        if (PlayerPrefs.GetInt("store") >= 0)
        {
            mag();
        }
        play();
    }
    void Update()
    {

    }
    void mag()
    {
        for (int i = 0; i < sliders.Length; i++)
        {
            // A slider below the saved level is raised to it, never lowered.
            if (sliders[i].value < PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + (i), 0))
            {
                sliders[i].value = PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + (i), 0);
            }
        }
        for (int i = 0; i < money.Length; i++)
        {
            int nextLevel = (int)PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + i) + 1;
            // The price is round(n^(n/6) × 100) for the next level n: n = 1 costs 100, n = 3 costs
            // 173 and n = 6 costs 600.
            float price = Mathf.Round(Mathf.Pow(Mathf.Pow(nextLevel, 0.25f), nextLevel / 1.5f) * 100);
            cost[i] = price;
            if (sliders[i].value < sliders[i].maxValue)
            {
                buybutton[i].SetActive(true);
                money[i].text = price.ToString();
            }
            else
            {
                buybutton[i].SetActive(false);
                money[i].text = string.Empty;
            }
        }

    }
    public void ValueChangeCheck()
    {
    }

    public void PlayButton()
    {
        // timeScale is set back to 1 so the Game scene does not start frozen if it had been
        // stopped.
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }
}
