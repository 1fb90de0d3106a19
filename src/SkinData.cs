/*
 * Scene singleton exposing a list of SkinInfo entries, set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinData : MonoBehaviour
{
	public List<SkinInfo> library;
	
	public static SkinData Instance;
	
	void Awake(){
		Instance = this;
	}
}
