/*
 * Runs a traffic light on a shared material by counting physics ticks. The light turns green when
 * the tick counter reaches targTime1 and blinks gray/green during the last 200 ticks before
 * targTime2. At targTime2 it turns red again and the counter is reset. Other code reads isGreen,
 * reaching the component through the lazily found Instance.
 */
using UnityEngine;

public class SemaforManager : MonoBehaviour {

    static SemaforManager _instance;
    public Material mat;
    public Texture red;
    public Texture green;
    public Texture gray;
    public int timer;
    int tickSignGreen;
    public int targTime1 = 500, targTime2 = 1000;
    public bool isGreen = false;
    public static SemaforManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SemaforManager>();
            }
            return _instance;
        }
    }

    void Start()
    {
		// Integer Random.Range excludes 800. For example, 600 gives green at tick 600, blinking
		// from tick 1401 to 1599, and red at tick 1600.
		targTime1 = Random.Range (500, 800);
		targTime2 = targTime1 + 1000;
    }

    void FixedUpdate()
    {
        if (timer == targTime1)
        {
            mat.mainTexture = green;
            isGreen = true;
        } 
        if (timer > targTime2 - 200 && timer< targTime2)
        {
            tickSignGreen++;
            if (tickSignGreen < 25)
            {
                mat.mainTexture = gray;
            } 
            if (tickSignGreen > 25)
            {
                mat.mainTexture = green;
            } 
            if (tickSignGreen > 50)
            {
                tickSignGreen = 0;
            }
        }
        if (timer >= targTime2)
        {
            mat.mainTexture = red;
            isGreen = false;
            timer = 0;
            tickSignGreen = 0;
        }
        timer++;
    }
}
