/*
 * Pulses this UI element's scale between about 0.9 and 1.1, growing or shrinking it by 1% each
 * frame, with Up tracking the direction.
 */
using UnityEngine;

public class StarImage : MonoBehaviour {

    private RectTransform tr;
    private bool Up = false;

    // Use this for initialization
    void Start()
    {
        tr = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Up)
        {
            if (tr.localScale.x <= 1.1f)
            {
                // At 1.01 times per frame, going from 0.9 to past 1.1 takes about 21 frames.
                tr.localScale += tr.localScale * 0.01f;
            }
            else
            {
                Up = true;
            }
        }
        else
        {
            if (tr.localScale.x >= 0.9f)
            {
                tr.localScale -= tr.localScale * 0.01f;
            }
            else
            {
                Up = false;
            }
        }
    }
}
