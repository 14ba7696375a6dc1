/*
 * Inspector data holder for a point; it defines no behaviour.
 */
using UnityEngine;

public class PointEdit : MonoBehaviour {
	public bool start;
	public int currIndex;
	public GameObject point;
	public GameObject pointParent;
}
