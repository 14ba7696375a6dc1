/*
 * Builds a station's display name, adding nameSt2 on a second line when it differs from the empty
 * string.
 */
using UnityEngine;

public class StationInfo : MonoBehaviour {

    public string nameStation;
	public string nameSt2;

    public string GetName()
    {
		
		if(nameSt2 != string.Empty)
		{
			return nameStation + "\n" + nameSt2;
		}
        return nameStation;
    }
}
