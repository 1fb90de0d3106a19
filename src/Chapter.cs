/*
 * Serializable data for one chapter: its id, display name and the levels it contains.
 */
using UnityEngine;

[System.Serializable]
public class Chapter
{
    public int id;
    public string chapterName;
    public Level[] levels;
}
