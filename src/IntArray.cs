using System;

using UnityEngine;

[Serializable]
public class IntArray{
    [Serializable]
    public struct rowData{
        public int[] row;
		
		//Criar uma linha com a largura especificada
		public rowData(int width) {
		    row = new int[width];
		}
		
    }
	
	//Essa é a array das arrays, representando a matriz dos integers
	public rowData[] rows;
	
	//essa função cria a Array de Arrays, fazendo com que seja onde eu posso guardar os dados
	public IntArray( int width, int height ){
		rows = new rowData[height];
		for (int i = 0; i < rows.Length; i++) {
		    rows[i] = new rowData(width);
		}
	}
	
	//setta int nas posições
	public void setInt( int x, int y, int value  ){
		
		// Out-of-range writes are logged and ignored.
		if( y < rows.Length  &&  y > -1  &&  x < rows[y].row.Length  &&  x > -1 ){
			rows[y].row[x] = value;
			
		}else{
			Debug.Log("["+x+","+y+"] is an invalid position");
		}
	}
	
	//retorna o valor do int que está nessas posições
    public int getInt( int x, int y  ){
        if( y < rows.Length  &&  y > -1  &&  x < rows[y].row.Length  &&  x > -1 ){
            return( rows[y].row[x] );

        }else{
            Debug.Log("["+x+","+y+"] is an invalid position");
        }
		
		// Returns -1 for an invalid position, so -1 cannot be told apart from a stored -1.
		return( -1 );
	}
}
