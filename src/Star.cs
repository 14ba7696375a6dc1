using UnityEngine;

public class Star : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Spins about the Y axis at 30 degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(0, 1f, 0) * Time.deltaTime * 30);
	}
}
