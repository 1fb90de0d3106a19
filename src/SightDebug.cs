/*
 * Only holds a direction, distance and lookID for the inspector.
 */
using UnityEngine;

public class SightDebug : MonoBehaviour {

    public Util.direction direction;
    public int distance, lookID;
}
