using UnityEngine;

public class Respavn : MonoBehaviour {
	public Vector3 reP;
	public Vector3 reR;
	public Transform tempExitObj;
	public string objname;
	public static bool update;
	
	// Given a 3D position and a distance, this script will recreate this object using:
	//   Resources.Load(objname)
	float distanceMin;
	GameObject target;
	
	void Start () {
		distanceMin = 100;
		target = GameObject.Find("PLAYER");
	}
	/// <summary>
	/// Once the object named PLAYER is over 100 units away, a fresh copy from Resources replaces
	/// this one.
	/// </summary>
	void Update () {
		if(Vector3.Distance(target.transform.position, transform.position) > distanceMin){
			// Recreate
			GameObject r = (GameObject)GameObject.Instantiate(Resources.Load(objname,typeof(GameObject)));
			r.transform.position = reP;
			r.transform.eulerAngles = reR;
			r.name = this.objname;
			// The loaded prefab needs an AI component, and tempExitObj must be set.
			r.GetComponent<AI>().exitObj = tempExitObj.gameObject;
			update = true;
			Destroy(this.gameObject);
		}
	}
}
