/*
 * Gathers every AI component under this object on Awake and shows or hides them as a group; unless
 * firstStation is set, the group is hidden at once.
 */
using UnityEngine;

public class PeopleSpawn : MonoBehaviour {
    public AI[] peopleScr;
    Transform camTr;
    public bool firstStation;
    private void Awake()
    {
        camTr = Camera.main.transform;
        peopleScr = GetComponentsInChildren<AI>();
        if (!firstStation)
        {
            Off();
        }
    }

    public void On()
    {
        for (int i = 0; i < peopleScr.Length; i++)
        {
            peopleScr[i].gameObject.SetActive(true);
        }
    }

    public void Off()
    {
        for (int i = 0; i < peopleScr.Length; i++)
        {
            peopleScr[i].DeActivate();
        }
    }
}
