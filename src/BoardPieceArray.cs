/*
 * A serializable grid of board pieces stored as rows indexed by y, each row holding pieces indexed
 * by x. The constructor allocates height rows of width empty slots. setBoardPiece and
 * getBoardPiece check both coordinates against the real row lengths; out of range, they log and
 * either ignore the write or return null.
 */
using UnityEngine;

[System.Serializable]
public class BoardPieceArray {

	public BoardPieceArray(int width, int height)
	{
		rows = new rowData[height];
		for (int i = 0; i < rows.Length; i++) 
		{
			rows [i] = new rowData (width);
		}
	}

	[System.Serializable]
	public struct rowData
	{
		public BoardPiece[] row;

		public rowData(int width)
		{
			row = new BoardPiece[width];
		}
	}

	public rowData[] rows;

	public void setBoardPiece (int x, int y, BoardPiece bp)
	{
		if (y < rows.Length && y > -1 && x < rows [y].row.Length && x > -1)
		{
			rows [y].row [x] = bp;

		} else
		{
			Debug.Log ("[" + x + "," + y + "] is an invalid position");
		}
	}

	public BoardPiece getBoardPiece (int x, int y)
	{
		if (y < rows.Length && y > -1 && x < rows [y].row.Length && x > -1)
		{
			return rows [y].row [x];
		} else
		{
			Debug.Log ("[" + x + "," + y + "] is an invalid BoardPiece");

			return null;
		}
	}



}
