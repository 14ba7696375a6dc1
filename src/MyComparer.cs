/*
 * Orders GameObjects by culture-sensitive comparison of their name strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyComparer : IComparer<GameObject> {

    public int Compare(GameObject x, GameObject y)
    {
        return x.name.CompareTo(y.name);
    }
}
