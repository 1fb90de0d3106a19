using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads character sprites and maps a skin index to its slices of one sorted sheet.
/// </summary>
public class PongoSkinsSprites : MonoBehaviour
{
	public static PongoSkinsSprites Instance;
	// Sprite indexes passed to GetSprite; 9 is the skin portrait.
	public static class Sprites { public const int skins = 9; }
	
	
	//define how many sprites per skin's file in skins file
	public static int[] NumberOfSpritesInFiles = new int[]{
	16, 16, 36, 32
	};
	/// <summary>
	/// 16+16+36+32 = 100 sprites per non-default skin.
	/// </summary>
	public static int SpritesPerSkins = NumberOfSpritesInFiles[0] + NumberOfSpritesInFiles[1] + NumberOfSpritesInFiles[2] + NumberOfSpritesInFiles[3];
	
	public Sprite[] skinDefaultRegular;
	public Sprite[] skinDefaultExtra;
	public Sprite[] skinDefaultLookAround;
	public Sprite[] skinDefaultNewWalk;
	
	public Sprite[] skins;
	public int[] skinPrices;
	
	void Awake(){
		Instance = this;
		
		skinDefaultRegular = Resources.LoadAll<Sprite>( "pongo" );
		skinDefaultExtra = Resources.LoadAll<Sprite>( "pongo_extra" );
		skinDefaultLookAround = Resources.LoadAll<Sprite>( "pongo_lookaround" );
		skinDefaultNewWalk = Resources.LoadAll<Sprite>( "pongo_new_walk_everything" );
		
		//images are already sorted
		skins = Resources.LoadAll<Sprite>( "Extra characters" );
		
		// Index 0 is the free default skin.
		skinPrices = new int[]{ 0, 500, 500, 500, 500, 500 };
	}
	
	/// <summary>
	/// Skin 0 uses the separate default sheets; others come from "Extra characters".
	/// </summary>
	public void SetSkin( UnitAppearance appearance, int skinIndex ){
		if( skinIndex == 0 ){  //default skin
			appearance.setSkin( skinDefaultRegular, skinDefaultExtra, skinDefaultLookAround, skinDefaultNewWalk );
		}else{
			//organizes sprites images into its respective columns
			appearance.setSkin( GetSkinFiles( skinIndex ) );
		}
	}
	
	//get all sprites from a skin and order them into one big list
	public List<Sprite[]> GetSkinFiles( int skinIndex ){
		// Skins from 1 up map to block 0 of the extra sheet; for example, skin 2 starts at sprite
		// 100.
		skinIndex--;
		int index = 0;
		
		List<Sprite[]> result = new List<Sprite[]>();
		
		for( int i=0; i< PongoSkinsSprites.NumberOfSpritesInFiles.Length; i++ ){
			Sprite[] column = new Sprite[ PongoSkinsSprites.NumberOfSpritesInFiles[i] ];
			
			for( int j=0; j< column.Length; j++ )
				column[j] = skins[ index + skinIndex*SpritesPerSkins + j ];
			
			result.Add( column );
			
			index += column.Length;
		}
		
		return( result );
	}
	
	//get the sprite of a given pongo type
	public Sprite GetSprite( int index, int skinIndex ){
		if( skinIndex > 0 ){
			skinIndex--;
			return( skins[ skinIndex * SpritesPerSkins + index ] );
		}
		return( skinDefaultRegular[ index ] );
	}
}
