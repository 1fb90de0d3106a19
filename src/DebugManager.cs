/*
 * Writes text to one label through the static Instance set in Awake, replacing, clearing or
 * appending a line.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour {

    public UILabel debugLabel;

    public static DebugManager Instance;


    void Awake()
    {
       Instance = this;
    }

	
	public void print(string text) {

        debugLabel.text = text;
	}
	public void Clear() {
        debugLabel.text = string.Empty;
	}

	public void Add(string text) {
        debugLabel.text += "\n" + text;
	}
}
