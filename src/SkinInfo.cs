/*
 * A serializable name and description for a skin.
 */
using UnityEngine;

[System.Serializable]
public class SkinInfo {

    public string name;
    public string description;

	public SkinInfo () {	
	}
}
