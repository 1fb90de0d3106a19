/*
 * A serializable grid of sprites stored as rows; getSprite reads rows[y].row[x], and for
 * out-of-range coordinates it logs the pair and returns null.
 */
using UnityEngine;

[System.Serializable]
public class ArrayLayout
{

	[System.Serializable]
	public struct rowData
	{
		public Sprite[] row;
	}

	public rowData[] rows;

	//Grab the right sprite from the layout
	public Sprite getSprite (int x, int y)
	{
		if (y < rows.Length && y > -1 && x < rows [y].row.Length && x > -1)
		{
			return rows [y].row [x];
		} else
		{
			Debug.Log ("[" + x + "," + y + "] is an invalid sprite");

			return null;
		}
	}
}
