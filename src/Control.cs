/*
 * Runs the train HUD and the station stops for one level scene. Start reads saved upgrades and the
 * score from PlayerPrefs, then collects the door animators and passenger spawn points. The slider
 * sets a target acceleration, and FixedUpdate ramps toward it. On each unpaused frame, Update
 * wears down durability and uses the static Stantion flag either to run the per-frame station
 * logic or to close the station once the train leaves. The static score and capacity helpers go
 * through the static control reference, which only Start assigns, so they need Start to have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Control : MonoBehaviour
{
    private static Control _instance = null;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and then cached; this is separate from
    /// the static control field, which is only set in Start.
    /// </summary>
    public static Control Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Control>();
            }
            return _instance;
        }
    }

    public GameObject GOURL;

    public AudioClip sound_door, Butt, ad, ad1, Toot, doorclose, Error, Win;

    public Camera GUICam;

    public bool Pause;
    bool Quit;

    private int doorpenalty = 500;

    public ScreenFader screenFader;
    public GameObject resume, replay, quit;

    bool Butt_acceleration;
    public float acceleration;
    public float accelerationT;
    public GameObject Icon_acceleration;
    public GameObject Cabin;
    public GameObject spriteLevelCompl;
    public GameObject TrainObj;
    public Camera cam;
    public static bool Butt_stop;
    public int camN;
    public Text scoreText, scoreText1, Speed;
    public static int score;
    public static bool Butt_door, Stantion;
    public Image openDoor;
    public static Control control;
    private float trainengine, trainbrakes;
    private AudioSource snd;
    public AudioSource snd1;
    public Sprite sprite_open, sprite_close;
    public GameObject center;
    public Animator[] traindoor;
    public float distance;
    public GameObject dist;
    public GameObject[] camST;
    bool playsnd;
    public bool doorb;
    public GameObject[] spawn;
    public bool spawnp;
    public static bool forward;
    public bool oneshot;

    public Text scoreTextpenalty, scoreTextadd, scoreTextadd2, Capacity, CapacityA, CapacityChange, SemaforAtt, SpeedLimit;
    public float enginepower, accelerationD, capacity, breaker;
    public static float timeradd, timerchange;

    private bool _doorPenaltyGet;

    private bool ADSBoolStation;

    public Slider AccelerationSlider;

    public GameObject PauseScreen;
    public GameObject GameScreen;

    public int semCount = 0;

    private bool _onStation;
    private bool _doorsBeenOpened;

    public GameObject GudokCollider;
    public GameObject Star;

    public GameObject MoneyEarnScreen;
    public GameObject FixEarnScreen;
    public GameObject FixButtons;
    private static int moneyZeroCount = 0;

    public Image Durability;
    public Image Animal;

    public GBNHZshow GbnhZshow;

    public trainCar trainCar;

    void Start()
    {
        AccelerationSlider.onValueChanged.AddListener((float a) => 
        {
            ValueChangeCheck();
        });

        trainengine = PlayerPrefs.GetInt("TrainEngine", 0) * 0.001f;
        trainbrakes = PlayerPrefs.GetInt("TrainBrakes", 0) * 0.001f;

        // Each stat is read from a key built from "Svalue", the selected train and the index 0, 1
        // or 2; a saved value of 8 gives enginepower 0.1 + 8/80 = 0.2.
        enginepower = 0.1f + PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + 0) / 80f;
        accelerationD = 0.01f + PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + 1) / 250f;
        breaker = 0.4f + PlayerPrefs.GetFloat("Svalue" + Global.TrainSelect + 2) / 20f;

        forward = true;
        control = this;
        Stantion = false;
        Butt_door = false;
        score = PlayerPrefs.GetInt("Score");
        control.scoreText.text = "" + score;
        control.scoreText1.text = "" + score;
        camN = 1;
        // Both accelerations start at -2.5, the lowest value ValueChangeCheck allows, and the
        // camera takes the same pose that CameraButton pairs with camN 1.
        acceleration = -2.5f;
        accelerationT = -2.5f;
        Cabin.SetActive(false);
        cam.transform.localPosition = new Vector3(5f, 1.2f, 0.2f);
        cam.transform.localEulerAngles = new Vector3(10f, 90f, 0f);
        Butt_stop = false;
        Butt_acceleration = false;
        GameObject[] Vagon = GameObject.FindGameObjectsWithTag("VagonAnimator");
        traindoor = new Animator[Vagon.Length];
        for (int i = 0; i < traindoor.Length; i++)
        {
            traindoor[i] = Vagon[i].GetComponent<Animator>();
        }

        snd = GetComponent<AudioSource>();
        spawn = GameObject.FindGameObjectsWithTag("spawn");
        // A zero change refreshes the score and capacity labels; AddScore(0) also counts as a
        // gain, so it plays the Win clip and shows "+0".
        AddScore(0);
        ChangeCapacity(0);

    }

    /// <summary>
    /// Called from Update only while not paused. The below-zero check runs before this frame's
    /// wear, so the repair screen appears on the frame after durability crosses zero.
    /// </summary>
    public void UpdateDurability()
    {
        if(Train.Instance.AnimalCurrCapacity > 0)
        {
            Animal.enabled = true;
        }
        else
        {
            Animal.enabled = false;
        }

        if(Train.Instance.CurrDurability < 0)
        {
            Instance.PauseCall();
            Instance.FixEarnScreen.SetActive(true);
            Instance.PauseScreen.SetActive(false);
        }

        // Wear scales with load: with 9 passengers it is 0.01 × 10 = 0.1 per second of scaled
        // time.
        Train.Instance.CurrDurability -= Time.deltaTime * 0.01f * (Train.Instance.CurrCapacity + 1);
        Durability.fillAmount = Train.Instance.CurrDurability / Train.Instance.Durability;
    }

    /// <summary>
    /// A paid repair needs at least 500 score; below that it does nothing, and the game stays
    /// paused on the repair screen. The free path restores durability at no cost, and both paths
    /// refill it to full and resume.
    /// </summary>
    public void FixDurability(bool free)
    {
        if(free == false)
        {
            if (score >= 500)
            {
                Train.Instance.CurrDurability = Train.Instance.Durability;
                AddScore(-500);
                control.scoreTextpenalty.text = "Repair";

                Instance.Resume();
                Instance.FixEarnScreen.SetActive(false);
            }
        }
        else
        {
            Train.Instance.CurrDurability = Train.Instance.Durability;
            control.scoreTextpenalty.text = "Repair";

            Instance.Resume();
            Instance.FixEarnScreen.SetActive(false);
        }
    }

    /// <summary>
    /// Clamps the slider reading to -2.5..1.5. Reaching the bottom engages the stop, which then
    /// sets the target to the slider's minValue; any higher value releases it.
    /// </summary>
    public void ValueChangeCheck()
    {
        acceleration = AccelerationSlider.value;

        if (acceleration <= -2.5f)
        {
            acceleration = -2.5f;
            StopButton(true);
        }
        else
        {
            StopButton(false);
        }

        if(acceleration >= 1.5f)
        {
            acceleration = 1.5f;
        }

    }

    void FixedUpdate()
    {
        // Moves accelerationT toward the target by accelerationD per physics step, without passing
        // it, at double rate while stopping. Going from -2.5 to 1.5 at 0.01 takes 400 steps.
        if (Butt_stop == false)
        {
            if (accelerationT == acceleration)
            {

            }
            else if (accelerationT < acceleration)
            {
                accelerationT = Mathf.Min(accelerationT + accelerationD, acceleration);
            }
            else if (accelerationT > acceleration)
            {
                accelerationT = Mathf.Max(accelerationT - accelerationD, acceleration);
            }

        }
        else
        {
            if (accelerationT == acceleration)
            {

            }
            else if (accelerationT < acceleration)
            {
                accelerationT = Mathf.Min(accelerationT + accelerationD*2f, acceleration);
            }
            else if (accelerationT > acceleration)
            {
                accelerationT = Mathf.Max(accelerationT - accelerationD*2f, acceleration);
            }
        }
    }
    /// <summary>
    /// Plays the door sound and clears the open flag only when the doors were flagged open; it does
    /// not drive the door animators or swap the button sprite as OpenDoor does.
    /// </summary>
    public static void CloseDoor()
    {
        Instance.FixButtons.SetActive(false);
        Instance.GbnhZshow.Show();

        if (Butt_door == true)
        {
            control.GetComponent<AudioSource>().PlayOneShot(control.sound_door);
            Butt_door = false;
        }
        
    }

    public void AddScorePublic(int sc)
    {
        AddScore(sc);
    }

    /// <summary>
    /// Any negative change plays the Error clip and shows "penalty", while zero or positive plays
    /// Win. Both labels are made opaque, and timeradd starts a 3-second fade that Update runs.
    /// </summary>
    public static void AddScore(int sc)
    {
        score = score + sc;

        if (sc < 0)
        {
            control.snd1.clip = control.Error;
            control.snd1.Play();
            control.scoreTextpenalty.text = "penalty";
        }

        if (sc < 0)
        {
            control.scoreTextadd.text = "" + sc;
        }
        else
        {
            control.scoreTextadd.text = "+" + sc;
            control.snd1.clip = control.Win;
            control.snd1.Play();
        }
        control.scoreTextadd.color = new Color(1f, 1f, 1f, 1f);
        control.scoreTextpenalty.color = new Color(1f, 1f, 1f, 1f);
        timeradd = 3;

        // Score is floored at 0. Each change that would go negative increments a static counter
        // that survives scene reloads, and the fourth such time opens the earn-money screen and
        // resets the counter. Example: a score of 300 with a -500 penalty saves 0 and counts once.
        if (score < 0)
        {
            score = 0;
            moneyZeroCount++;
            if(moneyZeroCount > 3)
            {
                Instance.MoneyEarnScreen.SetActive(true);
                Instance.PauseCall();
                Instance.PauseScreen.SetActive(false);
                moneyZeroCount = 0;
            }
        }
        PlayerPrefs.SetInt("Score", score);
        control.scoreText.text = "Score: " + score;
        control.scoreText1.text = "Score: " + score;
    }

    /// <summary>
    /// The delta is applied before clamping, so the label shows the requested change, for example "
    /// out-7", even when fewer passengers were aboard.
    /// </summary>
    public static void ChangeCapacity(int sc)
    {
        Train.Instance.CurrCapacity += sc;

        if (sc < 0)
        {
            control.CapacityChange.text = " out" + sc;
        }
        else
        {
            control.CapacityChange.text = "+" + sc;
        }
        control.CapacityChange.color = new Color(1f, 1f, 1f, 1f);
        timerchange= 3;


        if (Train.Instance.CurrCapacity < 0)
        {
            Train.Instance.CurrCapacity = 0;
        }
        control.Capacity.text = "Capacity: " + Train.Instance.CurrCapacity + " / " + Train.Instance.Capacity;
        control.CapacityA.text = "Animal: " + Train.Instance.AnimalCurrCapacity + " / " + Train.Instance.AnimalCapacity;
    }

    /// <summary>
    /// A timeScale of zero stops FixedUpdate and makes Time.deltaTime 0, so the fade timers and
    /// durability wear freeze until Resume sets it back to 1.
    /// </summary>
    public void PauseCall()
    {
        Pause = true;
        PauseScreen.SetActive(true);
        GameScreen.SetActive(false);
        FindObjectOfType<Train>().GetComponent<AudioSource>().enabled = false;
        Time.timeScale = 0.0f;
    }

    void Update()
    {
        // Alpha equals the seconds left, so the text only drops below full opacity during the last
        // second of the 3-second timer.
        if(timeradd > 0)
        {
            timeradd -= Time.deltaTime;
            control.scoreTextadd.color = new Color(1f, 1f, 1f, timeradd * 1f);
            control.scoreTextpenalty.color = new Color(1f, 1f, 1f, timeradd * 1f);
        }
        else
        {
            control.scoreTextpenalty.text = null;
        }

        if(timerchange > 0)
        {
            timerchange -= Time.deltaTime;
            control.CapacityChange.color = new Color(1f, 1f, 1f, timerchange * 1f);
        }
        else
        {
            control.CapacityChange.text = null;
        }

        if(Pause == false)
        {
            UpdateDurability();
            // Stantion stays true for the whole stop, so StationActive runs every frame.
            // StationActive enables the door icon and DeactivateStation disables it, so the else
            // branch calls DeactivateStation once after the train leaves.
            if (Stantion)
            {
                StationActive();
            }
            else
            {
                if (openDoor.enabled)
                {
                    DeactivateStation();
                }
                else
                {
                    // The open-door penalty flag is cleared only here, between stations, so that
                    // penalty is charged at most once per stop.
                    _doorPenaltyGet = false;
                }
            }
        }

    }

    /// <summary>
    /// Away from a station, each press toggles between the cabin view (camN 1) and the outside view
    /// (camN 0). At a station it cycles camN through 0, 1 and 2, which StationActive uses each
    /// frame to index camST.
    /// </summary>
    public void CameraButton()
    {
        if (!Stantion)
        {
            snd.clip = Butt;
            snd.Play();
            if (camN == 0)//close
            {
                Cabin.SetActive(true);
                cam.transform.localPosition = new Vector3(5f, 1.2f, 0.2f);
                cam.transform.localEulerAngles = new Vector3(10f, 90f, 0f);
                cam.nearClipPlane = 0.3f;
                camN = 1;
            }
            else
            {
                if (camN == 1)//medium
                {
                    Cabin.SetActive(false);
                    cam.transform.localPosition = new Vector3(10.26f, 1.8f, 0.5f);
                    cam.transform.localEulerAngles = new Vector3(10f, 270f, 0f);
                    cam.nearClipPlane = 0.3f;
                    camN = 0;
                }
            }
        }
        else
        {
            snd.clip = Butt;
            snd.Play();
            camN++;
            if (camN > 2)
            {
                camN = 0;
            }
        }

    }
    /// <summary>
    /// Toggles the doors open or closed. Passengers spawn only while spawnp is false, and it is
    /// then set, so later openings do not unload again until spawnp is cleared.
    /// </summary>
    public void OpenDoor()
    {
        if (Butt_door == false)
        {
            openDoor.sprite = sprite_open;
            snd.clip = sound_door;
            snd.Play();
            Butt_door = true;
            doorb = true;
            _doorsBeenOpened = true;
            for (int i = 0; i < traindoor.Length; i++)
            {
                traindoor[i].Play("opendoor");
            }
            if (spawnp == false)
            {
                for (int i = 0; i < spawn.Length; i++)
                {
                    Instantiate(Resources.Load("peoples"), spawn[i].transform.position, Quaternion.identity);
                    // Integer Random.Range excludes its upper bound, so each spawn point removes 2
                    // to 9 passengers; three points remove 6 to 27, clamped at zero.
                    ChangeCapacity(-1 * Random.Range(2, 10));
                }
                spawnp = true;
            }
        }
        else
        {
            doorb = false;
            for (int i = 0; i < traindoor.Length; i++)
            {
                traindoor[i].Play("closedoor");
            }
            snd1.clip = doorclose;
            snd1.Play();
            openDoor.sprite = sprite_close;
            snd.clip = sound_door;
            snd.Play();
            Butt_door = false;
        }
    }
    public void TootButton()
    {
        snd.clip = Butt;
        snd.Play();
        snd1.clip = Toot;
        snd1.Play();

        GudokCollider.SetActive(true);
    }
    /// <summary>
    /// While the stop is on, FixedUpdate moves accelerationT at twice the normal rate.
    /// </summary>
    public void StopButton(bool on)
    {
        Butt_stop = on;

        if(Butt_stop)
        {
            acceleration = AccelerationSlider.minValue;
        }
    }
    /// <summary>
    /// The oneshot block runs once per stop: a 10% chance to offer repairs, a reset of the
    /// doors-opened flag, camN set to 0, and camera points chosen by travel direction.
    /// Random.Range(0, 100) &gt; 60 passes for 39 of the 100 values.
    /// </summary>
    public void StationActive()//статнция
    {
        if (!oneshot)
        {
            if (Random.Range(0, 100) < 10)
            {
                FixButtons.SetActive(true);
            }
            _onStation = true;
            _doorsBeenOpened = false;
            camN = 0;
            oneshot = true;
            if (!playsnd)
            {
                if (Random.Range(0, 100) > 60)
                {
                    snd1.clip = ad;
                    snd1.Play();
                    playsnd = true;
                }
                else
                {
                    if (Random.Range(0, 100) > 60)
                    {
                        snd1.clip = ad1;
                        snd1.Play();
                        playsnd = true;
                    }
                }
            }
            if (forward)
            {
                camST = GameObject.FindGameObjectsWithTag("camst");
            }
            else
            {
                camST = GameObject.FindGameObjectsWithTag("camstback");
            }

            openDoor.enabled = true;
            Cabin.SetActive(false);
        }

        // After the first frame, each frame without an announcement retries each clip with a 19%
        // chance until one plays.
        oneshot = true;
        if (!playsnd)
        {
            if (Random.Range(0, 100) > 80)
            {
                snd1.clip = ad;
                snd1.Play();
                playsnd = true;
            }
            else
            {
                if (Random.Range(0, 100) > 80)
                {
                    snd1.clip = ad1;
                    snd1.Play();
                    playsnd = true;
                }
            }
        }

        // camST must hold at least three points, because camN can reach 2 at a station.
        cam.transform.position = camST[camN].transform.position;
        cam.transform.LookAt(center.transform.position);
        cam.nearClipPlane = 0.3f;

        // Since -2.5 is the lowest target, any ramped speed above -2.4 counts as moving, and
        // having the doors open while moving costs doorpenalty once per stop.
        if (trainCar.speedLerpN > -2.4f){
            if (doorb)
            {
                if (!_doorPenaltyGet)
                {
                    AddScore(-1 * doorpenalty);
                    scoreTextpenalty.text = "open door penalty";
                }
                _doorPenaltyGet = true;
            }
        }
    }

    public void Resume()
    {
        snd.clip = Butt;
        snd.Play();
        PauseScreen.SetActive(false);
        GameScreen.SetActive(true);
        FindObjectOfType<Train>().GetComponent<AudioSource>().enabled = true;
        Pause = false;

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// timeScale is restored before loading so the next scene does not start frozen from a pause.
    /// </summary>
    public void QuitButton()
    {
        snd.clip = Butt;
        snd.Play();
        Quit = true;
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
    }

    public void ReplayButton()
    {
        snd.clip = Butt;
        snd.Play();
        Quit = true;
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Closes any open doors, charges 1000 if the stop ended without the doors ever being opened,
    /// and returns the camera to the cabin pose.
    /// </summary>
    public void DeactivateStation()
    {
        oneshot = false;
        if (Butt_door == true)
        {
            doorb = false;
            for (int i = 0; i < traindoor.Length; i++)
            {
                traindoor[i].Play("closedoor");
            }
            snd1.clip = doorclose;
            snd1.Play();
            openDoor.sprite = sprite_close;
            snd.clip = sound_door;
            snd.Play();
            Butt_door = false;
        }
        openDoor.enabled = false;
        Cabin.SetActive(true);
        if (!_doorsBeenOpened && _onStation)
        {
            AddScore(-1000);
            control.scoreTextpenalty.text = "skipped station penalty";
        }
        _doorsBeenOpened = false;
        _onStation = true;
        cam.transform.localPosition = new Vector3(5f, 1.2f, 0.2f);
        cam.transform.localEulerAngles = new Vector3(10f, 90f, 0f);
        cam.nearClipPlane = 0.3f;
        camN = 1;
        playsnd = false;
        ADSBoolStation = true;
    }

    /// <summary>
    /// Returns the element nearest to ob among those within 100 units (squared distance 10000). If
    /// none is that close, it returns a randomly picked element, and it returns null for an empty
    /// array.
    /// </summary>
    public GameObject closedbot(GameObject[] obj, GameObject ob)
    {
        float minSqrDistance = 10000f;
        if (obj.Length > 0)
        {
            GameObject nearest = obj[Random.Range(0, obj.Length)];

            for (int i = 0; i < obj.Length; i++)
            {
                if ((ob.transform.position - obj[i].transform.position).sqrMagnitude < minSqrDistance)
                {
                    minSqrDistance = (ob.transform.position - obj[i].transform.position).sqrMagnitude;
                    nearest = obj[i];
                }
            }

            return nearest;
        }
        return null;
    }

}
