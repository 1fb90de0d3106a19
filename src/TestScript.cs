/*
 * Holds one ArrayLayout value for the inspector.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	public ArrayLayout data;



}
