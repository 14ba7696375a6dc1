/*
 * Drives whole scenes of the train game and checks the results. Each fact starts a scene with a
 * starting score through Load, then feeds the inherited Do helper commands such as slider moves,
 * button presses and waits. It then asserts on Control, Train, the lead trainCar, on-screen texts,
 * the saved score and the collected output. Until waits for a condition and returns a value that
 * one fact multiplies by Engine.Step to get seconds. ToStation is the shared way to come to rest
 * at the first station before the door, camera and animal checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Driving : Play
{
    /// <summary>
    /// Each property reads Instance again rather than keeping it, because a Load or ReplayButton
    /// brings up a new Control. PauseResumeReplayAndQuit asserts that the old and new Control are
    /// different objects.
    /// </summary>
    static Control Ctl { get { return Control.Instance; } }
    static Train Line { get { return Train.Instance; } }
    static trainCar Lead { get { return Train.Instance.trainCar; } }

    /// <summary>Full throttle for 20 s, then the stop: the train comes to rest at the first station.</summary>
    static void ToStation()
    {
        // ThrottleDrivesAlongTheLineAndTheStopBrakes shows what these steps do. Moving to 1.5
        // gives an accelerationT near -2. Moving to -2.5 sets Butt_stop, and 25 s later the speed
        // is 0.
        Do("slide AccelerationSlider 1.5", "wait 20", "slide AccelerationSlider -2.5", "wait 25");
        Assert.True(Control.Stantion);
    }

    [Fact]
    public void StartSetsWagonsCapacityDurabilityAndUpgrades()
    {
        // The saved upgrade values are written before the menu loads, so the game can read them
        // when the train starts. Only the capacity check below ties two of them to a visible sum.
        PlayerPrefs.SetFloat("Svalue00", 8);
        PlayerPrefs.SetFloat("Svalue01", 5);
        PlayerPrefs.SetFloat("Svalue02", 4);
        PlayerPrefs.SetFloat("Svalue03", 3);
        PlayerPrefs.SetFloat("Svalue04", 2);
        PlayerPrefs.SetInt("Trainlist10", 1);
        Load("Menu", 70);
        Do("press TrainSelect PlayButton", "wait 0.1");
        Assert.NotNull(Get("Wagon2"));
        Assert.Null(Get("Wagon3"));
        // 33 is the base 20 plus the saved 8 and 5. The label then shows 15 against it.
        Assert.Equal(20 + 8 + 5, Line.Capacity);
        Assert.Equal(120, Line.Durability);
        Assert.Equal("Capacity: 15 / 33", TextOf("Capacity"));
        Assert.Equal("Score: 70", TextOf("scoreText"));
        Assert.Equal(0.2f, Ctl.enginepower, 4);
        Assert.Equal(0.03f, Ctl.accelerationD, 4);
        Assert.Equal(0.6f, Ctl.breaker, 4);
        // Wagon1 is expected 15 units from the lead car, the same spacing EndCar keeps in the
        // throttle fact.
        Assert.Equal(15, Vector3.Distance(Get("Wagon1").transform.position, Lead.transform.position), 2);
        Assert.True(Lead.trains[0].activeSelf);
        Assert.False(Lead.trains[1].activeSelf);
    }

    [Fact]
    public void ThrottleDrivesAlongTheLineAndTheStopBrakes()
    {
        Load("Game", 0);
        Do("slide AccelerationSlider 1.5", "wait 1");
        // With precision 1, xUnit rounds both values to one decimal. The actual value must
        // therefore lie between -2.05 and -1.95.
        Assert.Equal(-2f, Ctl.accelerationT, 1);
        Do("wait 19");
        // The lead car must be over 100 from the origin. It must also be 250 from (0, 0, 250);
        // precision 0 accepts 249.5 to 250.5.
        Assert.True(Lead.transform.position.magnitude > 100);
        Assert.Equal(250, Vector3.Distance(Lead.transform.position, new Vector3(0, 0, 250)), 0);
        Assert.Equal(15, Vector3.Distance(Get("EndCar").transform.position, Lead.transform.position), 2);
        Assert.Equal("start", Lead.audiost.played.name);
        // The widened field of view is kept for later. At speed it must exceed the 60 the camera
        // starts with, and after braking it must fall below this value.
        float wide = Ctl.cam.fieldOfView;
        Assert.True(wide > 60);
        Do("slide AccelerationSlider -2.5", "wait 1");
        Assert.True(Control.Butt_stop);
        Assert.Equal(0.5f, Ctl.accelerationT, 1);
        Do("wait 25");
        Assert.Equal(0, Line.speed);
        Assert.Equal("brakes", Lead.audiobrakes.played.name);
        Assert.True(Ctl.cam.fieldOfView < wide);
        // The path index is set to its last point, and after 0.02 s it must have wrapped to 1.
        Lead.i = Lead.path.Length - 1;
        Do("wait 0.02");
        Assert.Equal(1, Lead.i);
    }

    [Fact]
    public void CameraButtonSwitchesViewsAndCyclesStationCameras()
    {
        Load("Game", 0);
        Do("press Control CameraButton");
        Assert.False(Ctl.Cabin.activeSelf);
        // Vector3 equality allows a tiny float error, so these local camera positions need not
        // match bit for bit.
        Assert.Equal(new Vector3(10.26f, 1.8f, 0.5f), Ctl.cam.transform.localPosition);
        Do("press Control CameraButton");
        Assert.True(Ctl.Cabin.activeSelf);
        Assert.Equal(new Vector3(5f, 1.2f, 0.2f), Ctl.cam.transform.localPosition);
        ToStation();
        Assert.Equal(0, Ctl.camN);
        // At the station, camN must go 1, 2, then back to 0. Each press must put the main camera
        // within 0.01 of the selected camST entry, so camST holds at least three cameras.
        foreach (int n in new[] { 1, 2, 0 })
        {
            Do("press Control CameraButton", "wait 0.02");
            Assert.Equal(n, Ctl.camN);
            Assert.True(Vector3.Distance(Ctl.camST[n].transform.position, Ctl.cam.transform.position) < 0.01f);
        }
    }

    [Fact]
    public void StationStopOpensDoorsAndPassengersGetOffAndOn()
    {
        Load("Game", 0);
        ToStation();
        Assert.True(Ctl.openDoor.enabled);
        Assert.Equal("camst", Ctl.camST[0].tag);
        Do("press Control OpenDoor");
        Assert.Equal("opendoor", Ctl.traindoor[0].playing);
        // Opening the doors must leave exactly two objects named peoples.
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "peoples"));
        // CurrCapacity must end between 0 and 11, that is, 15 - 4.
        Assert.InRange(Line.CurrCapacity, 0, 15 - 4);
        Assert.StartsWith(" out-", TextOf("CapacityChange"));
        int off = Line.CurrCapacity;
        Do("wait 5");
        // Within 5 s, exactly three are added to what remained after leaving. The label shows that
        // count over a capacity of 20.
        Assert.Equal(off + 3, Line.CurrCapacity);
        Assert.Equal("Capacity: " + (off + 3) + " / 20", TextOf("Capacity"));
        Do("press Control OpenDoor");
        Assert.Equal("closedoor", Ctl.traindoor[0].playing);
        // After moving off closes the stop, one more short wait lets the door button, cabin and
        // camera index settle. The score stays 0 because the doors were closed.
        Do("slide AccelerationSlider 1.5");
        Until(() => !Control.Stantion);
        Do("wait 0.02");
        Assert.False(Ctl.openDoor.enabled);
        Assert.True(Ctl.Cabin.activeSelf);
        Assert.Equal(1, Ctl.camN);
        Assert.Equal(0, Control.score);
    }

    [Fact]
    public void DoorPenaltyIsChargedOnceAStopAndSkippingAStationCosts1000()
    {
        Load("Game", 3000);
        ToStation();
        // Moving off with the doors still open must take exactly 500 once. The score is still 2500
        // after the station is left.
        Do("press Control OpenDoor", "slide AccelerationSlider 1.5");
        Until(() => Control.score < 3000);
        Assert.Equal(2500, Control.score);
        Assert.Equal("open door penalty", Ctl.scoreTextpenalty.text);
        Until(() => !Control.Stantion);
        Do("wait 0.02");
        Assert.Equal(2500, Control.score);
        Assert.False(Control.Butt_door);
        // A second run passes through the first station without stopping. It must cost 1000 and
        // show the skipped station message.
        Load("Game", 3000);
        Do("slide AccelerationSlider 1.5");
        Until(() => Control.Stantion);
        Until(() => !Control.Stantion);
        Do("wait 0.02");
        Assert.Equal(2000, Control.score);
        Assert.Equal("skipped station penalty", Ctl.scoreTextpenalty.text);
    }

    [Fact]
    public void CloseDoorHidesTheRepairOfferShowsAnAdAndClosesOpenDoors()
    {
        Load("Game", 0);
        ToStation();
        Do("press Control OpenDoor");
        // FixButtons is switched on directly so the fact can see CloseDoor hide it.
        Ctl.FixButtons.SetActive(true);
        Do("press Control CloseDoor");
        Assert.False(Ctl.FixButtons.activeSelf);
        // CloseDoor must also write the interstitial ad line to the collected output and clear
        // Butt_door.
        Assert.Contains("ad: interstitial ad shown", output.ToString());
        Assert.False(Control.Butt_door);
    }

    [Fact]
    public void HornSendsAnimalsOnTheLineToTheirTargets()
    {
        Load("Game", 0);
        AnimalbotOnLine cow = Object.FindObjectOfType<AnimalbotOnLine>();
        Do("press Control TootButton", "wait 0.02");
        Assert.Equal("Toot", Ctl.snd1.played.name);
        // Right after the horn, the horn collider must sit exactly on the lead car.
        Assert.Equal(Lead.transform.position, Ctl.GudokCollider.transform.position);
        Do("slide AccelerationSlider 1.5");
        // Once the cow starts running, it plays Run. When NeedRun clears, it must stand on its
        // Target and play Idle one 0.02 s wait later.
        Until(() => cow.NeedRun);
        Do("wait 0.02");
        Assert.Equal("Run", cow.anim.playing);
        Until(() => !cow.NeedRun);
        Assert.Equal(cow.Target.position, cow.transform.position);
        Do("wait 0.02");
        Assert.Equal("Idle", cow.anim.playing);
    }

    [Fact]
    public void HittingAnAnimalCostsAndSavingOneEarns()
    {
        Load("Game", 3000);
        GameObject cow = Object.FindObjectOfType<AnimalbotOnLine>().gameObject;
        Do("slide AccelerationSlider 1.5");
        Until(() => Control.score < 3000);
        // The score at its first fall below 3000 is the baseline. When the cow goes inactive the
        // score must be exactly 100 lower, and durability must have lost more than 20.
        int before = Control.score;
        Until(() => !cow.activeSelf);
        Assert.Equal(before - 100, Control.score);
        Assert.Equal("Discomfort Accident", Ctl.scoreTextpenalty.text);
        Assert.True(Line.Durability - Line.CurrDurability > 20);
        Assert.True(Lead.Effect.activeSelf);
        Load("Game", 3000);
        // The horn sounded first turns the hit into a save. 2000 + 100 is the start of 3000, less
        // 1000, plus 100 earned.
        Do("press Control TootButton", "slide AccelerationSlider 1.5");
        Until(() => Ctl.scoreTextpenalty.text == "You Save Animal");
        Assert.Equal(2000 + 100, Control.score);
    }

    [Fact]
    public void SignalTurnsRedAndGreenAndPassingRedCosts()
    {
        Load("Game", 3000);
        SemaforManager signal = SemaforManager.Instance;
        // The signal is followed through gray, green, red and green again so that its phase is
        // known before the train sets off.
        Until(() => signal.mat.mainTexture == signal.gray);
        Assert.True(signal.isGreen);
        Until(() => !signal.isGreen);
        Assert.Same(signal.red, signal.mat.mainTexture);
        // Waiting for green after red returns a value that, times Engine.Step, is taken as the red
        // span in seconds.
        float red = Until(() => signal.isGreen) * Engine.Step;
        Assert.Same(signal.green, signal.mat.mainTexture);
        // The next red lasts as long and comes 20 s after this green: arrive a few seconds into it.
        Engine.Run(red + 4);
        Do("slide AccelerationSlider 1.5");
        // SemaforAtt is enabled on the approach to the signal. When it switches off, the light
        // must still be red and exactly 100 must have been taken.
        Until(() => Ctl.SemaforAtt.enabled);
        int before = Control.score;
        Until(() => !Ctl.SemaforAtt.enabled);
        Assert.False(signal.isGreen);
        Assert.Equal(before - 100, Control.score);
        Assert.Equal("Semafor  Penalty", Ctl.scoreTextpenalty.text);
    }

    [Fact]
    public void WornTrainPausesForRepairPaidOrByRewardAd()
    {
        // 499 is too little for the paid repair. Later, 600 drops to 100, so that repair costs
        // 500. Here only the reward ad restores the train.
        Load("Game", 499);
        Do("wait 1");
        // One second of running must wear off 0.16, to two decimals. The fill bar must show the
        // remaining share.
        Assert.Equal(Line.Durability - 0.16f, Line.CurrDurability, 2);
        Assert.Equal(Line.CurrDurability / Line.Durability, Ctl.Durability.fillAmount, 3);
        // Forcing durability below zero must open the repair screen and set timeScale to 0 at the
        // next step.
        Line.CurrDurability = -1;
        Do("wait 0.02");
        Assert.True(Ctl.FixEarnScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Do("press Control FixDurability false");
        Assert.True(Ctl.FixEarnScreen.activeSelf);
        Assert.Equal(499, Control.score);
        Do("press GBNHZbtnReward OnClick", "wait 2");
        Assert.False(Ctl.FixEarnScreen.activeSelf);
        Assert.InRange(Line.CurrDurability, Line.Durability - 1, Line.Durability);
        Assert.Equal(1, Time.timeScale);
        Control.score = 600;
        Line.CurrDurability = -1;
        Do("wait 0.02", "press Control FixDurability false");
        Assert.False(Ctl.FixEarnScreen.activeSelf);
        Assert.Equal(100, Control.score);
        Assert.Equal("Repair", Ctl.scoreTextpenalty.text);
    }

    [Fact]
    public void AddScoreShowsChangesClampsAtZeroAndOpensTheMoneyScreen()
    {
        Load("Game", 100);
        // The score goes 100, then 150, then 120, and Saved follows it. A change of -500 then
        // leaves 0, not a negative score.
        Do("press Control AddScorePublic 50");
        Assert.Equal("+50", Ctl.scoreTextadd.text);
        Assert.Equal("Win", Ctl.snd1.played.name);
        Assert.Equal("Score: 150", TextOf("scoreText"));
        Do("press Control AddScorePublic -30");
        Assert.Equal("-30", Ctl.scoreTextadd.text);
        Assert.Equal("Error", Ctl.snd1.played.name);
        Assert.Equal("penalty", Ctl.scoreTextpenalty.text);
        Assert.Equal(120, Saved);
        Do("press Control AddScorePublic -500");
        Assert.Equal(0, Saved);
        while (!Ctl.MoneyEarnScreen.activeSelf) Do("press Control AddScorePublic -1");
        Ctl.MoneyEarnScreen.SetActive(false);
        Do("press Control Resume", "press Control AddScorePublic -1", "press Control AddScorePublic -1", "press Control AddScorePublic -1");
        Assert.False(Ctl.MoneyEarnScreen.activeSelf);
        Do("press Control AddScorePublic -1");
        Assert.True(Ctl.MoneyEarnScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The reward ad must set the saved score to 500 and write the analytics line.
        Do("press GBNHZbtnReward OnClick", "wait 2");
        Assert.Equal(500, Saved);
        Assert.Contains("analytics: Get Money in Game", output.ToString());
    }

    [Fact]
    public void CapacityChangeIsLabelledAndClampedAtZero()
    {
        Load("Game", 0);
        // From 0, a change of -100 leaves capacity at 0, yet the label still reads " out-100". A
        // gain is labelled with a plus sign.
        Do("press Control ChangeCapacity -100");
        Assert.Equal(" out-100", TextOf("CapacityChange"));
        Assert.Equal("Capacity: 0 / 20", TextOf("Capacity"));
        Do("press Control ChangeCapacity 2");
        Assert.Equal("+2", TextOf("CapacityChange"));
        Assert.Equal("Capacity: 2 / 20", TextOf("Capacity"));
    }

    [Fact]
    public void PauseResumeReplayAndQuit()
    {
        Load("Game", 0);
        Do("press Control PauseCall");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Ctl.PauseScreen.activeSelf);
        Assert.False(Ctl.GameScreen.activeSelf);
        Assert.False(Line.GetComponent<AudioSource>().enabled);
        Do("press Control Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Ctl.PauseScreen.activeSelf);
        Assert.True(Line.GetComponent<AudioSource>().enabled);
        // The Control from before the replay is kept so the fact can show that ReplayButton loads
        // Game again with a new instance.
        Control first = Ctl;
        Do("press Control ReplayButton");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.NotSame(first, Ctl);
        // Quitting from the pause screen must load Menu and put timeScale back to 1.
        Do("press Control PauseCall", "press Control QuitButton");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TouchingTheStarShowsTheStarImage()
    {
        Load("Game", 5000);
        Star star = Object.FindObjectOfType<Star>();
        Do("wait 1");
        // After a second, the star's yaw must read 30 degrees to the nearest whole degree.
        Assert.Equal(30, star.transform.eulerAngles.y, 0);
        Do("slide AccelerationSlider 1.5");
        Until(() => Ctl.Star.activeSelf);
        Assert.True(Vector3.Distance(star.transform.position, Lead.transform.position) < 5);
        // The star image's scale is sampled once and must differ 0.1 s later.
        float scale = Ctl.Star.GetComponent<RectTransform>().localScale.x;
        Do("wait 0.1");
        Assert.NotEqual(scale, Ctl.Star.GetComponent<RectTransform>().localScale.x);
    }

    [Fact]
    public void MapMarkersTurnTheStationMap()
    {
        Load("Game", 5000);
        Do("slide AccelerationSlider 1.5");
        Until(() => !Control.forward);
        // StationMap names the two stations in order. The order must swap when forward turns
        // false, and swap back when it turns true again.
        Assert.Equal("Green Hill\nBay Port", TextOf("StationMap"));
        Until(() => Control.forward);
        Assert.Equal("Bay Port\nGreen Hill", TextOf("StationMap"));
    }

    [Fact]
    public void JunctionsSetTheSideInvertedWhileReversing()
    {
        Load("Game", 5000);
        // reverse is set directly. With it on, right must first come true near BOOLL. With it off,
        // and right reset, it must come true near BOOLR, each within 5 of the lead car.
        Global.reverse = true;
        Do("slide AccelerationSlider 1.5");
        Until(() => Global.right);
        Assert.True(Vector3.Distance(Get("BOOLL").transform.position, Lead.transform.position) < 5);
        Global.reverse = false;
        Global.right = false;
        Until(() => Global.right);
        Assert.True(Vector3.Distance(Get("BOOLR").transform.position, Lead.transform.position) < 5);
    }

    [Fact]
    public void RidingAnimalLeavesAtItsStation()
    {
        Load("Game", 0);
        AnimalStOut dog = Object.FindObjectOfType<AnimalStOut>();
        // After one short wait, the animal rider has StPass 1 and the Animal icon is on. StPass
        // reaches 0 at the stop. Opening the doors must then remove the dog, empty
        // AnimalCurrCapacity and hide the icon.
        Do("wait 0.02");
        Assert.True(Ctl.Animal.enabled);
        Assert.Equal(1, dog.StPass);
        ToStation();
        Assert.Equal(0, dog.StPass);
        Assert.True(dog);
        Do("press Control OpenDoor");
        Until(() => !dog, 60);
        Assert.Equal(0, Line.AnimalCurrCapacity);
        Assert.False(Ctl.Animal.enabled);
    }

    [Fact]
    public void BotTrainRunsAlongItsOwnPath()
    {
        Load("Game", 0);
        trainCar bot = Get("BotTrain").GetComponent<trainCar>();
        // The bot train has 20 path points. After 20 s it must have moved over 10 and sit at z =
        // -100 to one decimal.
        Assert.Equal(20, bot.path.Length);
        Vector3 start = bot.transform.position;
        Do("slide AccelerationSlider 1.5", "wait 20");
        Assert.True(Vector3.Distance(start, bot.transform.position) > 10);
        Assert.Equal(-100, bot.transform.position.z, 1);
    }

    [Fact]
    public void StationPeopleAreSwitchedOffOnAndRespawned()
    {
        Load("Game", 5000);
        PeopleSpawn[] spawns = Object.FindObjectsOfType<PeopleSpawn>();
        // People under spawns[1] start inactive. After 0.04 s those under spawns[0] are destroyed,
        // three AI remain and Updater.station is a new array. Driving on must bring the AI count
        // to 6.
        Assert.All(spawns[1].peopleScr, p => Assert.False(p.gameObject.activeSelf));
        GameObject[] stations = Object.FindObjectOfType<Updater>().station;
        Do("wait 0.04");
        Assert.All(spawns[0].peopleScr, p => Assert.False(p));
        Assert.Equal(3, Object.FindObjectsOfType<AI>().Length);
        Assert.NotSame(stations, Object.FindObjectOfType<Updater>().station);
        Do("slide AccelerationSlider 1.5");
        Until(() => Object.FindObjectsOfType<AI>().Length == 6);
    }

    [Fact]
    public void TreesFarFromTheCameraAreHidden()
    {
        Load("Game", 0);
        Do("wait 0.5");
        // Tree3 starts hidden while Tree0 is shown. When Tree3 is first enabled, the camera must
        // be between 250 and 320 from it.
        Renderer far = Get("Tree3").GetComponent<Renderer>();
        Assert.True(Get("Tree0").GetComponent<Renderer>().enabled);
        Assert.False(far.enabled);
        Do("slide AccelerationSlider 1.5");
        Until(() => far.enabled);
        Assert.InRange(Vector3.Distance(Ctl.cam.transform.position, far.transform.position), 250, 320);
    }

    [Fact]
    public void EmitterPlaysAndPausesForRandomSpans()
    {
        Load("Game", 0);
        ParticleSystem smoke = Get("Smoke").GetComponent<ParticleSystem>();
        // The smoke starts playing. It must stop before Until's limit of 12 and start again before
        // the limit of 13.
        Assert.True(smoke.isPlaying);
        Until(() => !smoke.isPlaying, 12);
        Until(() => smoke.isPlaying, 13);
    }
}
