/*
 * Builds a fixed list of four cutscenes on Awake and exposes it through a static instance. Each
 * cutscene is an ordered list of dialog entries, and each entry gets a text key and an integer.
 * Awake replaces the list, so any inspector-assigned entries are discarded. A cutscene's index is
 * its position in FillLibrary.
 */
using UnityEngine;
using System.Collections.Generic;


public class CutsceneData : MonoBehaviour {


	public List<Cutscene> cutsceneLibrary;

	public static CutsceneData Instance;

	void Awake()
	{
		Instance = this;

		cutsceneLibrary = new List<Cutscene>();
		FillLibrary ();
	}

	void FillLibrary()
	{
		Cutscene c = new Cutscene ();
		c.dialogs = new List<DialogCutscene> ();
		c.dialogs.Add (new DialogCutscene ("intro1_1", 1));
		c.dialogs.Add (new DialogCutscene ("intro1_2", 0));
		cutsceneLibrary.Add (c);

		c = new Cutscene ();
		c.dialogs = new List<DialogCutscene> ();
		c.dialogs.Add (new DialogCutscene ("intro2_1", 0));
		c.dialogs.Add (new DialogCutscene ("intro2_2", 1));
		cutsceneLibrary.Add (c);

		c = new Cutscene ();
		c.dialogs = new List<DialogCutscene> ();
		c.dialogs.Add (new DialogCutscene ("intro3_1", 1));
		c.dialogs.Add (new DialogCutscene ("intro3_2", 0));
		c.dialogs.Add (new DialogCutscene ("intro3_3", 1));
		cutsceneLibrary.Add (c);

		c = new Cutscene ();
		c.dialogs = new List<DialogCutscene> ();
		c.dialogs.Add (new DialogCutscene ("intro4_1", 1));
		cutsceneLibrary.Add (c);
	}
}
