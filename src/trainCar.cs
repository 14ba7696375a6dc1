/*
 * Moves a train car along a waypoint loop and applies the player train's track triggers. Engine
 * cars head for waypoint i, ease speedLerpN toward Control's throttle and step forward by
 * enginepower × (speedLerpN + 2.5), so -2.5 means standstill. Other cars trail their target at a
 * fixed gap. Start places the car on trainScr's path with per-wagon offsets, or for bots at a
 * random point of the WayPointGroupBot chain, then turns each waypoint but the last toward the
 * next. Penalties, score and route flags apply only to the car named PLAYER, apart from an end
 * car's animal bonus.
 */
using UnityEngine;

public class trainCar : MonoBehaviour {

    /// <summary>
    /// Non-engine cars trail this object, and engine cars copy its position onto TrainObj each
    /// tick.
    /// </summary>
    public GameObject target;
    public float smoothRot = 2;
    public float rotCorrector = 1;
    /// <summary>
    /// Gap, in units along this car's forward axis, that non-engine cars keep behind target.
    /// </summary>
    public float trainDistCorrector = 3;
    public Train trainScr;
    public bool engine = false;
	public bool MainEngine;
	bool oneshot;
	public float distanceMin;
	public GameObject TrainObj;
	public AudioSource audiobrakes;
	public AudioSource audiost;
	int timesnd;
	bool sndbrk;
	bool playsndst = true;
    /// <summary>
    /// Index of the waypoint being approached; its inspector value picks a wagon's starting
    /// waypoint before Start sets it to 2, or to the random start for bots.
    /// </summary>
    public int i = 1;

    public float enginepower;
    public float acceleration;
    public float capacity;
    public float breaker;
    public float disctance;
	public GameObject[] trains;
    public bool bot = false;
    /// <summary>
    /// Wagon position in the train, used only to compute its starting offset.
    /// </summary>
    public int indexer = 0;
    public bool end;
    Transform myTr;

    SemaforManager semofManager;
    ControlAddon contrAddon;

    public float wantedangle;
    public Transform[] path;
    Component[] path4train;
	/// <summary>
	/// Eased speed value: -2.5 is standstill, and each tick moves the car by enginepower ×
	/// (speedLerpN + 2.5).
	/// </summary>
	public float speedLerpN = -2.5f;
	public float timeLerp = 0.2f;

    public GameObject Effect;

    /// <summary>
    /// Score lost for passing a red signal or hitting an animal; an end car gains animpenalty when
    /// an animal reaches it.
    /// </summary>
    int sempenalty = 100;
    int animpenalty = 100;
    static trainCar tc;

    void Start () {
        if (!bot)
        {
            path = trainScr.path;
            tc = this;
            myTr = transform;
            if (MainEngine == true)
            {
                transform.position = trainScr.path[0].position;
            }
            else
            {
                if (!end)
                {
                    // Wagons are pushed back along -z: indexer 0 and 1 get 0 and 15 units, and
                    // later ones get 15 plus 7 per step, so indexer 3 gets 29.
                    if (indexer < 2)
                    {
						transform.position = trainScr.path[i].position - new Vector3(0, 0, 15 * indexer);
                    }
                    else
                    {
						transform.position = trainScr.path[i].position - new Vector3(0, 0, 15) - new Vector3(0, 0, 7 * (indexer - 1));
                    }
                }
                else
                {
					// The end car sits 15 units behind its waypoint for each wagon of the selected
					// train.
					transform.position = trainScr.path[i].position - new Vector3(0, 0, 15 * Global.train[Global.TrainSelect].vagoncount);
                }
            }
            semofManager = FindObjectOfType<SemaforManager>(); // семафор
            contrAddon = FindObjectOfType<ControlAddon>(); // дополнение контроля
            
            speedLerpN = -2.5f;

            // wantedangle records the heading toward waypoint 1 before the car turns toward
            // waypoint 2, its first target.
            transform.LookAt(trainScr.path[1]);
            wantedangle = transform.eulerAngles.y;
            // The last waypoint faces the first, and the loop at the end of Start skips it, so
            // this heading closes the circuit.
            trainScr.path[trainScr.path.Length - 1].LookAt(trainScr.path[0]);
            i = 2;
            transform.LookAt(trainScr.path[2]);
            TrainObj.transform.position = transform.position;
            TrainObj.transform.rotation = transform.rotation;

            // Only the model at Global.TrainSelect stays active.
            for (int i = 0; i < trains.Length; i++)
            {

                if (i == Global.TrainSelect)
                {
                    trains[i].SetActive(true);
                }
                else
                {
                    trains[i].SetActive(false);
                }
            }
        }
        else
        {
            // GetComponentsInChildren lists the group's own Transform first, so it is skipped and
            // the rest shift down by one.
            path4train = GameObject.Find("WayPointGroupBot").GetComponentsInChildren<Transform>();
            path = new Transform[path4train.Length - 1];
            for(int j = 0; j < path4train.Length - 1; j++)
            {
                path[j] = path4train[j + 1].transform;
            }

            // The start comes from the first seven-eighths of the path: with 80 waypoints,
            // Random.Range(0, 70) gives 0 to 69, always leaving a next waypoint to face.
            int randpat = Random.Range(0, (path.Length - (path.Length / 8)));
            tc = this;
            myTr = transform;
            transform.position = path[randpat].position;
            i = randpat;
            wantedangle = transform.eulerAngles.y;
            transform.LookAt(path[randpat + 1]);
            TrainObj.transform.position = transform.position;
            TrainObj.transform.rotation = transform.rotation;
        }
        // Each waypoint turns toward its successor, so its rotation is the heading that moving
        // cars slerp to.
        for (int i = 0; i < path.Length - 1; i++)
        {
            path[i].LookAt(path[i + 1]);
        }
	}
    void FixedUpdate()
    {
        // Nothing moves while Control reports a pause.
        if (!Control.Instance.Pause)
        {
            if (engine == true)
            {
                // Counts down on every engine tick and gates the brake sound's 1000-tick cooldown.
                timesnd--;
                // At the last index the target wraps to waypoint 1, and this tick skips the
                // distance check and rotation.
                if (i == path.Length - 1)
                {
                    i = 1;
                }
                else
                {
					disctance = (this.transform.position - path[i].position).magnitude;
					transform.rotation = Quaternion.Slerp(transform.rotation, path[i].rotation,Time.deltaTime*1.5f);
                    // A waypoint counts as reached within 2 units, and the next one becomes the
                    // target.
                    if (disctance < 2f)
                    {
                        i += 1;
                    }
                }

                // While the stop button is held, the easing rate comes from
                // Control.control.breaker; otherwise it is 0.2.
                if (Control.Butt_stop == true)
                {
                    timeLerp = Control.control.breaker;
                }
                else
                {
                    timeLerp = 0.2f;
                }
                // Each tick closes 0.01 × timeLerp of the gap to the throttle: with timeLerp 0.2
                // and a gap of 1, speedLerpN moves 0.002.
                speedLerpN = Mathf.Lerp(speedLerpN, Control.control.accelerationT, 0.01f * timeLerp);

				// Near standstill with a stop target, the value is snapped to -2.5, so the speed
				// term becomes exactly zero.
				if(speedLerpN < -2.48f && Control.control.accelerationT < -2.4f)
				{
					speedLerpN = -2.5f;
				}

                // FOV narrows toward 60 under a negative throttle and widens toward 100 six times
                // faster under a positive one; each tick shifts it by accelerationT × deltaTime,
                // times 6 when widening.
                if (Control.control.cam.fieldOfView > 60 && Control.control.accelerationT < 0)
                {
                    Control.control.cam.fieldOfView = Mathf.Lerp(Control.control.cam.fieldOfView, Control.control.cam.fieldOfView + Control.control.accelerationT, Time.deltaTime);
                }
                if (Control.control.cam.fieldOfView < 100 && Control.control.accelerationT > 0)
                {
                    Control.control.cam.fieldOfView = Mathf.Lerp(Control.control.cam.fieldOfView, Control.control.cam.fieldOfView + Control.control.accelerationT, Time.deltaTime * 6);
                }
                TrainObj.transform.position = target.transform.position;
                {
                    // The brake sound plays when the car is slowing, nearly stopped (below -2.3),
                    // armed by the start sound and past its cooldown; playing it re-arms the start
                    // sound.
                    if (speedLerpN > Control.control.accelerationT && !bot && speedLerpN < -2.3f && sndbrk == true)
                    {
						if(timesnd < 0)
						{
							Debug.Log ("break");
							audiobrakes.Play();
							timesnd = 1000;
							sndbrk = false;
							playsndst = true;
						}
                    }
                    // The start sound plays when the car speeds up past -2.3 while armed; playing
                    // it arms the brake sound, so the two alternate.
                    if (!bot && speedLerpN < Control.control.accelerationT && playsndst == true)
                    {
						if(speedLerpN > -2.3f){
							sndbrk = true;
							audiost.Play();
							playsndst = false;
						}
                    }

                    // Below -2.44 the car stays put, a dead zone just above standstill. With
                    // enginepower 0.4 and speedLerpN -1.5, the car moves 0.4 units per tick toward
                    // waypoint i.
                    if (speedLerpN > -2.44f)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, path[i].position, Control.control.enginepower * (speedLerpN + 2.5f));

                        TrainObj.transform.localPosition = myTr.transform.localPosition;
                        TrainObj.transform.localRotation = myTr.transform.localRotation;
                    }
                }
            }
            else
            {
                // The turn rate scales with trainScr.trainCar's speed term, so at -2.5 a trailing
                // car does not turn.
                myTr.rotation = Quaternion.Slerp(myTr.rotation, target.transform.rotation, (trainScr.trainCar.speedLerpN + 2.5f) * smoothRot);
                // Placed trainDistCorrector units behind target along this car's own forward axis.
                myTr.position = target.transform.position - myTr.TransformDirection(Vector3.forward * trainDistCorrector);
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only the car named PLAYER reacts to track triggers; other cars handle just the end-car
        // animal bonus.
        if (gameObject.name == "PLAYER")
        {
            // MapInvertBack and MapInvertForw set Control.forward and, if a MapStation exists,
            // switch it to match.
            if (other.name == "MapInvertBack")
            {
                Control.forward = false;
                MapStation mapstation = FindObjectOfType<MapStation>();
                if (mapstation)
                {
                    mapstation.Back();
                }
            }
            // Switch markers: BOOLL sets Global.right to false going forward and true in reverse,
            // and BOOLR does the opposite.
            if (other.name == "BOOLL")
            {
                Debug.Log(other.tag);
                if (Global.reverse == false)
                {
                    Global.right = false;
                    Debug.Log("Лево и едем Вперед");
                }
                else
                {
                    Global.right = true;
                    Debug.Log("Лево и едем Назад");
                }
            }
            if (other.name == "BOOLR")
            {
                Debug.Log(other.tag);
                if (Global.reverse == false)
                {
                    Global.right = true;
                    Debug.Log("Right и едем Вперед");
                }
                else
                {
                    Global.right = false;
                    Debug.Log("Right и едем Назад");
                }
            }
            if (other.tag == "Star")
            {
                Control.Instance.Star.SetActive(true);
            }
            if (other.name == "MapInvertForw")
            {
                Control.forward = true;
                MapStation mapstation = FindObjectOfType<MapStation>();
                if (mapstation)
                {
                    mapstation.Forw();
                }
            }
            if (other.tag == "AnimalOnLine")
            {
                Effect.SetActive(true);
                // Hitting an animal costs 20 durability and animpenalty score, and deactivates the
                // animal so it counts once.
                Train.Instance.CurrDurability -= 20;
                Control.AddScore(-1 * animpenalty);
                Control.control.scoreTextpenalty.text = "Discomfort Accident";
                other.gameObject.SetActive(false);
            }
            if (other.name == "SemaforPref")
            {
                // Passing the signal turns off the approach indicator; the penalty applies only
                // when SemaforManager is not green.
                Control.Instance.SemaforAtt.enabled = false;
                if (!semofManager.isGreen)
                {
                    Control.AddScore(-1 * sempenalty);
                    Control.control.scoreTextpenalty.text = "Semafor  Penalty";
                }
            }
            if (other.tag == "SemaforAtt")
            {
                // semCount alternates between 1 and 0 on successive SemaforAtt triggers, and only
                // the steps to 1 switch the indicator on.
                Control.Instance.semCount++;
                if (Control.Instance.semCount > 1)
                {
                    Control.Instance.semCount = 0;
                }
                else if (Control.Instance.semCount == 1)
                {
                    Control.Instance.SemaforAtt.enabled = true;
                }
            }
        }
        else
        {
            // An end car touched by an animal adds animpenalty points.
            if (end)
            {
                if (other.tag == "AnimalOnLine")
                {
                    Control.AddScore(1 * animpenalty);
                    Control.control.scoreTextpenalty.text = "You Save Animal";
                }
            }
        }
    }
}
