/*
 * Pairs a start time with the list of dialog lines shown in a cutscene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cutscene
{
    public float startTime;
    public List<DialogCutscene> dialogs;
}
