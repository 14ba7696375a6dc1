/*
 * Register hands the engine the two scene builders and the prefabs it serves by name, and the
 * engine calls a builder each time that scene loads. Both builders create objects through Make,
 * Part and Trigger, set script fields by hand and then call Fill, which fills only the fields
 * still empty. Game places everything on a round line of radius Radius through OnLine, so
 * positions are given as arc distances from the start.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes "Menu" and "Game" in code, with the objects, tags, parts and fields that the
/// engine's editor would have set. Art is a blank placeholder object named after its field.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One lap of the round line is 2π·250 ≈ 1570.8 arc units, so the stations and markers, at arcs
    /// up to 1350, all lie on the first lap.
    /// </summary>
    const float Radius = 250;
    static readonly string[] Stats = { "Speed", "Engine", "Brakes", "Wagons", "Durability" };

    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Game;
        // Prefab takes these out of the live objects, so they get no frames and serve only as
        // templates to copy.
        Engine.resources["peoples"] = Engine.Prefab(Make("peoples"));
        GameObject person = Engine.Prefab(Make("Person"));
        person.AddComponent<AI>();
        person.AddComponent<NavMeshAgent>();
        Engine.resources["Person"] = person;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 at = default(Vector3), string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.position = at;
        return g;
    }

    static T Part<T>(string name, Transform parent, Vector3 at = default(Vector3), string tag = "Untagged") where T : Component, new()
    {
        return Make(name, parent, at, tag).AddComponent<T>();
    }

    static Collider Trigger(string name, Vector3 at, float radius, string tag = "Untagged", Transform parent = null)
    {
        Collider c = Part<Collider>(name, parent, at, tag);
        // The engine's trigger check compares the distance between centres with the sum of both
        // radii, so a car of radius 1.5 meets a marker of radius 3 within 4.5 units.
        c.radius = radius;
        return c;
    }

    /// <summary>Gives each empty public field a fresh part named after it: texts and images under the Canvas.</summary>
    static T Fill<T>(T c, Transform canvas, Transform others) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Fields already set are kept, which is why each builder assigns by hand first and
            // calls Fill last. Value-type fields box to non-null and are always skipped.
            if (f.GetValue(c) != null) continue;
            // A GameObject field gets a bare object under others, while a Text or Image field gets
            // an object under canvas with that component added.
            if (t == typeof(GameObject)) f.SetValue(c, Make(f.Name, others));
            else if (t == typeof(Text) || t == typeof(Image)) f.SetValue(c, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(Make(f.Name, canvas), null));
            else if (t.IsSubclassOf(typeof(UnityEngine.Object)) && !t.IsSubclassOf(typeof(Component)))
            {
                // Engine objects that are not components, such as clips, are created directly and
                // named after the field; arrays become empty and generic types get a new instance.
                UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(t);
                art.name = f.Name;
                f.SetValue(c, art);
            }
            else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (t.IsGenericType) f.SetValue(c, Activator.CreateInstance(t));
        }
        return c;
    }

    static GameObject Hidden(GameObject g)
    {
        // The engine loop gives an inactive object's scripts no Awake, Start or Update until
        // something activates it.
        g.SetActive(false);
        return g;
    }

    static void Menu()
    {
        Transform canvas = Make("Canvas").transform;
        TrainSelect shop = Part<TrainSelect>("TrainSelect", null);
        shop.trains = new GameObject[6];
        for (int i = 0; i < 6; i++) shop.trains[i] = Hidden(Make("Model" + i, canvas));
        shop.buttonPrev = Hidden(Make("Prev", canvas));
        shop.buttonNext = Make("Next", canvas);
        shop.sliders = new Slider[5];
        shop.money = new Text[5];
        shop.buybutton = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            shop.sliders[i] = Part<Slider>(Stats[i] + "Level", canvas);
            // Wagons, at index 3, runs from 1 to 4; the other stats run from 0 to 10.
            shop.sliders[i].maxValue = i == 3 ? 4 : 10;
            shop.sliders[i].minValue = i == 3 ? 1 : 0;
            shop.money[i] = Part<Text>(Stats[i] + "Price", canvas);
            shop.buybutton[i] = Hidden(Make(Stats[i] + "Up", canvas));
        }
        // The row's Count, Cost and BuyWagon children leave the live scene with it, and a copy
        // made from it has its Col, Cost and Buybtn pointing at its own children.
        GameObject row = Engine.Prefab(Make("WagonRow"));
        TrainList list = row.AddComponent<TrainList>();
        list.Col = Part<Text>("Count", row.transform);
        list.Cost = Part<Text>("Cost", row.transform);
        list.Buybtn = Make("BuyWagon", row.transform);
        shop.TVagonPrefab = row;
        shop.Tartgetparent = Make("Wagons", canvas).transform;
        Fill(shop, canvas, canvas);
        Part<GBNHZbtnReward>("CoinsButton", canvas).loading = Hidden(Make("Loading", canvas));
    }

    /// <summary>A point on the round line, arc units from the start; offset moves it outward.</summary>
    static Vector3 OnLine(float arc, float offset = 0)
    {
        // The line is a circle of radius Radius around (0, 0, Radius) that starts at the origin
        // heading along x. Arc 392.7, a quarter lap, gives (250, 0, 250), and a positive offset
        // pushes the point away from the centre.
        double a = arc / Radius;
        return new Vector3((float)((Radius + offset) * Math.Sin(a)), 0, (float)(Radius - (Radius + offset) * Math.Cos(a)));
    }

    static void Game()
    {
        Transform canvas = Make("Canvas").transform;
        Transform[] path = new Transform[49];
        // Waypoints are 2πR/48 ≈ 32.7 units apart, and the 49th, at a full lap, lands on Waypoint0
        // and closes the loop.
        for (int i = 0; i < path.Length; i++) path[i] = Make("Waypoint" + i, null, OnLine(i * 2 * (float)Math.PI * Radius / 48)).transform;

        Train train = Part<Train>("Train", null);
        train.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "TrainSound" };
        train.path = path;
        train.Capacity = 20;
        // 15 of 20 seats are taken; AI counts a boarding person only while CurrCapacity is below
        // Capacity.
        train.CurrCapacity = 15;
        train.AnimalCapacity = 5;
        train.AnimalCurrCapacity = 1;
        train.Durability = train.CurrDurability = 100;

        // AI and Commands.Show find the lead car by the name PLAYER.
        trainCar player = Car("PLAYER", train, null, 0);
        train.trainCar = player;
        player.MainEngine = player.engine = true;
        Transform p = player.transform;
        player.trains = new GameObject[6];
        for (int i = 0; i < 6; i++) player.trains[i] = Make("Model" + i, p);
        player.audiobrakes = Part<AudioSource>("Brakes", p);
        player.audiobrakes.clip = new AudioClip { name = "brakes" };
        player.audiost = Part<AudioSource>("StartSound", p);
        player.audiost.clip = new AudioClip { name = "start" };
        player.Effect = Hidden(Make("Effect", p));
        Camera cam = Part<Camera>("Main Camera", p, default(Vector3), "MainCamera");
        Make("spawn", p, new Vector3(2, 0, 0), "spawn");
        Make("spawn", p, new Vector3(-2, 0, 0), "spawn");
        AnimalStOut dog = Part<AnimalStOut>("Dog", p);
        dog.gameObject.AddComponent<NavMeshAgent>().speed = 10;
        dog.gameObject.AddComponent<Collider>().radius = 0.5f;
        dog.Animal = new[] { Hidden(Make("DogModel", dog.transform)) };
        dog.Animal[0].AddComponent<Animation>();
        Fill(dog, canvas, dog.transform);

        InitScript init = Part<InitScript>("InitScript", null);
        init.Lines = new[] { Engine.Prefab(Make("Line")) };
        init.Trains = new GameObject[4];
        init.Trains[0] = player.gameObject;
        for (int i = 1; i < 4; i++) init.Trains[i] = Hidden(Car("Wagon" + i, train, init.Trains[i - 1], i).gameObject);
        // EndCar follows the lead car rather than the last wagon, and Car gives it the wider
        // trigger radius of 6 instead of 1.5.
        Car("EndCar", train, player.gameObject, 0).end = true;
        init.MainTrain = train;
        init.MainCar = player;

        Control control = Part<Control>("Control", null);
        control.gameObject.AddComponent<AudioSource>();
        control.snd1 = Part<AudioSource>("Announcer", control.transform);
        control.AccelerationSlider = Part<Slider>("AccelerationSlider", canvas);
        control.AccelerationSlider.minValue = -2.5f;
        control.AccelerationSlider.maxValue = 1.5f;
        control.AccelerationSlider.value = -2.5f;
        control.cam = cam;
        control.trainCar = player;
        control.Cabin = Make("Cabin", canvas);
        control.GameScreen = Make("GameScreen", canvas);
        control.PauseScreen = Hidden(Make("PauseScreen", canvas));
        control.FixButtons = Hidden(Make("FixButtons", canvas));
        control.FixEarnScreen = Hidden(Make("FixEarnScreen", canvas));
        control.MoneyEarnScreen = Hidden(Make("MoneyEarnScreen", canvas));
        GBNHZbtnReward repair = Part<GBNHZbtnReward>("FreeRepairButton", control.FixEarnScreen.transform);
        // The two reward buttons differ only in rewardType, 1 here and 2 for money, and each has
        // its own hidden loading sign.
        repair.rewardType = 1;
        repair.loading = Hidden(Make("Loading", canvas));
        GBNHZbtnReward money = Part<GBNHZbtnReward>("MoneyButton", control.MoneyEarnScreen.transform);
        money.rewardType = 2;
        money.loading = Hidden(Make("Loading", canvas));
        control.GbnhZshow = Part<GBNHZshow>("Ads", null);
        control.Star = Hidden(Make("StarImage", canvas));
        control.Star.AddComponent<RectTransform>();
        control.Star.AddComponent<StarImage>();
        // This trigger has radius 60 at the origin and stays hidden until something activates it.
        control.GudokCollider = Hidden(Trigger("GudokCollider", default(Vector3), 60).gameObject);
        control.GudokCollider.AddComponent<AnimalOut>();
        control.openDoor = Part<Image>("DoorButton", canvas);
        // Commands.Show skips disabled images and texts, so the door button and the signal notice
        // print only once they are enabled.
        control.openDoor.enabled = false;
        control.SemaforAtt = Part<Text>("SemaforAtt", canvas);
        control.SemaforAtt.text = "Signal ahead";
        control.SemaforAtt.enabled = false;
        Fill(control, canvas, control.transform);
        control.center = Make("center", null, OnLine(280, 20));

        Part<Updater>("Updater", null);
        // Green Hill at arc 280 is marked as the first station; Bay Port lies at 800.
        Station("Green Hill", 280, true);
        Station("Bay Port", 800, false);

        AnimalbotOnLine cow = Part<AnimalbotOnLine>("Cow", null, OnLine(450), "AnimalOnLine");
        cow.gameObject.AddComponent<Collider>();
        cow.Animal = new[] { Hidden(Make("CowModel", cow.transform)) };
        cow.Animal[0].AddComponent<Animation>();
        cow.Target = Make("CowTarget", null, OnLine(450, 5)).transform;

        SemaforManager signal = Part<SemaforManager>("Semafor", null, OnLine(560, 4));
        Fill(signal, canvas, signal.transform);
        // Warning markers sit 40 arc units before and after the signal at 560, with one more at
        // the signal itself.
        Trigger("SemaforAtt", OnLine(520), 3, "SemaforAtt");
        Trigger("SemaforPref", OnLine(560), 3);
        Trigger("SemaforAtt", OnLine(600), 3, "SemaforAtt");
        Trigger("Star", OnLine(950), 3, "Star").gameObject.AddComponent<Star>();
        Part<MapStation>("Map", null).stations = Part<Text>("StationMap", canvas);
        Trigger("MapInvertBack", OnLine(1050), 3);
        Trigger("BOOLL", OnLine(1150), 3);
        Trigger("MapInvertForw", OnLine(1250), 3);
        Trigger("BOOLR", OnLine(1350), 3);

        Transform botLine = Make("WayPointGroupBot", null, new Vector3(0, 0, -100)).transform;
        // The bot line is straight and off the round line: 20 points 30 units apart along x at z =
        // -100.
        for (int i = 0; i < 20; i++) Make("BotWaypoint" + i, botLine, new Vector3(i * 30, 0, -100));
        // With no Train, Car adds no doors, and the car follows itself.
        trainCar bot = Car("BotTrain", null, null, 0);
        bot.bot = bot.engine = true;

        Transform trees = Part<TreeOptimizator>("Trees", null).transform;
        for (int i = 0; i < 4; i++) Part<Renderer>("Tree" + i, trees, OnLine(i * 200, 15));
        Part<REmitter>("Smoke", null, OnLine(100, 30)).gameObject.AddComponent<ParticleSystem>();
    }

    /// <summary>A car of the train: a trainCar following target, with its doors and a trigger.</summary>
    static trainCar Car(string name, Train train, GameObject target, int indexer)
    {
        trainCar car = Trigger(name, default(Vector3), name == "EndCar" ? 6 : 1.5f).gameObject.AddComponent<trainCar>();
        car.trainScr = train;
        car.target = target ?? car.gameObject;
        car.TrainObj = car.gameObject;
        car.indexer = indexer;
        car.trainDistCorrector = 15;
        // A null train converts to false, so only cars of a train get the tagged Doors animator.
        if (train) Part<Animator>("Doors", car.transform, default(Vector3), "VagonAnimator");
        // With a null canvas, Text and Image fields get their parts at the root.
        return Fill(car, null, car.transform);
    }

    static void Station(string title, float arc, bool first)
    {
        StationInfo info = Part<StationInfo>("Station " + title, null, OnLine(arc), "Station");
        info.nameStation = title;
        info.nameSt2 = string.Empty;
        Transform s = info.transform;
        for (int i = 0; i < 3; i++)
        {
            // Each station gets three front and three back camera points at x offsets -10, 0 and
            // 10, placed 5 up and 20 ahead or behind along the world axes.
            Make("camst", s, s.position + new Vector3(i * 10 - 10, 5, 20), "camst");
            Make("camstback", s, s.position + new Vector3(i * 10 - 10, 5, -20), "camstback");
        }
        Trigger("botout", OnLine(arc - 5, 10), 1, "botout", s);
        Trigger("botout", OnLine(arc + 5, 10), 1, "botout", s);
        // Exit stays at the root, 3 units outward from the station, and every person at the
        // station walks to it.
        Transform exit = Make("Exit", null, OnLine(arc, 3)).transform;
        PeopleSpawn people = Part<PeopleSpawn>("People", s);
        people.firstStation = first;
        for (int i = 0; i < 3; i++)
        {
            // People stand at arc-4, arc and arc+4, 8 units outward; for Green Hill that is 276,
            // 280 and 284.
            Vector3 at = OnLine(arc + i * 4 - 4, 8);
            GameObject person = Make("Person", people.transform, at);
            person.AddComponent<AI>().exitObj = exit.gameObject;
            person.AddComponent<NavMeshAgent>();
            Respavn again = person.AddComponent<Respavn>();
            again.objname = "Person";
            again.reP = at;
            again.tempExitObj = exit;
        }
        // TriggerPeople sits 150 arc units before the station, at 130 for Green Hill, and points
        // at that station's PeopleSpawn.
        Trigger("TriggerPeople", OnLine(arc - 150), 3).gameObject.AddComponent<TriggerPeople>().pS = people;
    }
}
