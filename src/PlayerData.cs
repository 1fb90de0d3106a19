/*
 * Keeps the player's persistent progress in a scene singleton: coins, skins, unlocked levels and
 * scores, energy, items, chapter popup counters, the free-money timer and language. Awake sets
 * defaults, Start sizes the item and chapter arrays from ItemData and LevelManager, and Load
 * rebuilds the level arrays through InitializeUnlockedLevels before copying saved values over
 * them, so Start must run before Load. Save writes each field to its own Easy Save (ES2) key
 * prefixed with SaveManager.identifier, while SaveEnergy uses unprefixed keys. FixedUpdate
 * regenerates energy over time and expires limited-time items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Firebase.Analytics;


public class PlayerData : MonoBehaviour
{
	public static PlayerData Instance;
	
	public int pongoCurrentSkin;
	/// <summary>
	/// One flag per skin index; Awake starts with nine entries and only index 0 owned.
	/// </summary>
	public bool[] boughtSkins;
	
	//visto que a variável estática do nivel renova sempre ao antrar e sair nas cenas, é preciso guarda-la num objeto persistente
	public int[] unlockedLevels;
	/// <summary>
	/// One score array per chapter with one entry per level, built by InitializeUnlockedLevels and
	/// saved under _levelScores_ plus the chapter index.
	/// </summary>
	public List<int[]> levelScores;
	public bool[] completedChapters;
	
	
	/// <summary>
	/// Coin balance, kept within 0 to 99999 by AlterMoney.
	/// </summary>
	public int dinheiro;	
	
	public int maxEnergy, currentEnergy;
	private int startingMaxEnergy=20;
	public DateTime lastEnergyUpdateTime;
	/// <summary>
	/// Seconds needed to regain one energy point; defaults to 120.
	/// </summary>
	public int recoverEnergyTime;
	private int defaultRecoverEnergyTime = 120;
	/// <summary>
	/// Gates UpdateEnergy, so regeneration waits until InitializeUnlockedLevels or Load has set the
	/// energy values.
	/// </summary>
	private bool	energyInitialized = false;

	// Helps with the progression of the max possible energy
	public int maxEnergyTotalIncrement;
	
	//idioma
	public int languageIndex;
	
	//Power up time control
	public int itemDurationTime;
	public bool[] items;
	/// <summary>
	/// Purchase time per item, parallel to items; UpdateItems uses it to expire limited-time items,
	/// and Save stores it as DateTime.ToBinary longs.
	/// </summary>
	public DateTime[] timeBoughtItems;

	// Player has bought any item with real money
	public bool hasBoughtRealMoneyItem;

	// Can be used to consume or not, if needed
	public bool[] everBoughtItems;
	/// <summary>
	/// Count per item; SpendItem lowers it and switches the matching items flag off when it reaches
	/// 0.
	/// </summary>
	public int[] ownedItems;
	
	// Make Pongo Trap events
	public int[] pongoTrappedEvents;
	/// <summary>
	/// Per-chapter popup counters read by GetPoupEvent: only a value of exactly 1 triggers a popup,
	/// which then bumps it to 2.
	/// </summary>
	public int[] pongoReleasedEvents;
	
	//pongo2 events
	public int[] pongo2TrappedEvents;
	public int[] pongo2ReleasedEvents;
	
	public bool randomPongo = true;
	
	//money giveaway
	public bool everGotMoney = false;
	/// <summary>
	/// When free coins were last claimed; FreeMoneyButton measures its three-hour wait from this
	/// time.
	/// </summary>
	public DateTime timelastGotFreeMoney;

	//Skip chapter
	public int _chapterToUnlock = 0;
	
	/// <summary>
	/// Defaults before any load: zero coins, the default skin only, 20 max energy and 120-second
	/// recovery.
	/// </summary>
	void Awake(){
		Instance = this;
		
		dinheiro = 0;
		boughtSkins = new bool[]{ true, false, false, false, false, false, false, false, false};
		
		maxEnergy = startingMaxEnergy;
		recoverEnergyTime = defaultRecoverEnergyTime;
		
		//Default Randomize Pongo Skins
		randomPongo = true;
	}
	/// <summary>
	/// Relies on ItemData and LevelManager instances already being set; each item array gets one
	/// slot per library entry, and each event array and completedChapters get one per chapter.
	/// </summary>
	void Start()
	{
		items=new bool[ItemData.Instance.ItemLibrary.Length];
		completedChapters = new bool[ LevelManager.Instance.chapters.Length ];
		
		timeBoughtItems=new DateTime[ItemData.Instance.ItemLibrary.Length];
		
		everBoughtItems = new bool[ ItemData.Instance.ItemLibrary.Length];
		ownedItems = new int[ ItemData.Instance.ItemLibrary.Length ];
		
		pongoTrappedEvents = new int[ LevelManager.Instance.chapters.Length ];
		pongoReleasedEvents = new int[ LevelManager.Instance.chapters.Length ];
		
		pongo2TrappedEvents = new int[ LevelManager.Instance.chapters.Length ];
		pongo2ReleasedEvents = new int[ LevelManager.Instance.chapters.Length ];
	}
	/// <summary>
	/// Rebuilds the level arrays, then restores energy from its saved keys. On a first run it
	/// instead fills energy to 20 through SetEnergy, which also stamps the time and saves.
	/// </summary>
	public void InitializeUnlockedLevels( int numChapters ){
		unlockedLevels = new int[numChapters];
		// Entries count unlocked levels per chapter, as UnlockAllChapters sets each one to the
		// chapter's level total; numChapters must be at least 1 because index 0 is written.
		unlockedLevels[0] = 1;
		
		levelScores = new List<int[]>();
		for( int i=0; i<numChapters; i++ )
			levelScores.Add(  new int[ LevelManager.Instance.chapters[i].levels.Length ] );
			
			// Runs once after the loop, since the for statement covers only the Add above.
			if( ES2.Exists( "lastEnergyUpdateTime" ) ){
				lastEnergyUpdateTime = ES2.Load<DateTime>( "lastEnergyUpdateTime");
				currentEnergy = ES2.Load<int>( "currentEnergy");
				energyInitialized = true;
				if( ES2.Exists( "maxEnergy" ) )
					maxEnergy = ES2.Load<int>( "maxEnergy");
				if( ES2.Exists( "maxEnergyTotalIncrement" ) )
					maxEnergyTotalIncrement = ES2.Load<int>( "maxEnergyTotalIncrement");
			}else {
				energyInitialized = true;
				
				maxEnergy = startingMaxEnergy;
				SetEnergy( maxEnergy );
			}
	}
	/// <summary>
	/// Clamps to 0..99999, e.g. 99900 + 200 gives 99999 and 50 - 200 gives 0, then saves through
	/// SaveManager.
	/// </summary>
	public void AlterMoney(int value){
		dinheiro= Mathf.Clamp( dinheiro+value, 0 ,99999);
		SaveManager.Instance.Save();
			
	}
	public int GetMoney(){
		return(dinheiro);
	}
	
	/// <summary>
	/// Energy keys carry no SaveManager.identifier prefix, unlike the rest of the save.
	/// </summary>
	public void SaveEnergy(){
		ES2.Save( lastEnergyUpdateTime,  "lastEnergyUpdateTime");
		ES2.Save(  currentEnergy,  "currentEnergy");
		ES2.Save(  maxEnergy,  "maxEnergy");
		
		ES2.Save(  maxEnergyTotalIncrement,  "maxEnergyTotalIncrement");
	}
	/// <summary>
	/// Clamps to 0..maxEnergy and restarts the regeneration clock at now, so recovery is counted
	/// from this call.
	/// </summary>
	public void SetEnergy( int value ){
		currentEnergy = Mathf.Clamp( value, 0, maxEnergy );
		lastEnergyUpdateTime = DateTime.Now;
		SaveEnergy();
		Header.Instance.UpdateEnergyLabel();
	}
	/// <summary>
	/// Unlike SetEnergy, this leaves lastEnergyUpdateTime alone, so time already accrued toward the
	/// next point still counts.
	/// </summary>
	public void AddEnergyNoUpdate( int value ){
		
		currentEnergy = Mathf.Clamp( currentEnergy + value, 0, maxEnergy );
		
		SaveEnergy();
		Header.Instance.UpdateEnergyLabel();
	}
	public void UpdateEnergy(){
		int secondsPassed = Util.convertDateTimeToInt( System.DateTime.Now ) - Util.convertDateTimeToInt( lastEnergyUpdateTime );
		
		// Nothing happens until more than one full recovery period has passed, and only once
		// energy is initialized.
		if( secondsPassed > recoverEnergyTime &&  energyInitialized ){
			if( secondsPassed < 0 ){
				print(secondsPassed);
				secondsPassed = Mathf.Abs( secondsPassed );
			}
			// Integer division gives whole points: with recoverEnergyTime 120, 250 seconds adds 2,
			// and SetEnergy then restarts the clock from now.
			SetEnergy( currentEnergy + (int)(secondsPassed/recoverEnergyTime) );
			Header.Instance.UpdateEnergyLabel();
		}
	}
	
	//If it correspond to a limited time item, update the timer.
	public void UpdateItems(){
		for(int i=0; i<items.Length; i++){
			// Only active limited-time items are checked; their owned counts are not touched when
			// they expire.
			if( items[i] && ItemData.Instance.ItemLibrary[i].limitedTime ){
				int seconds = Util.convertDateTimeToInt( System.DateTime.Now ) - Util.convertDateTimeToInt( timeBoughtItems[i] );
				
				if( seconds > itemDurationTime ){
					items[i] = false;
				}
			}
		}
	}
	/// <summary>
	/// Clamps at 0 and saves, without resetting the regeneration clock or refreshing the header
	/// label.
	/// </summary>
	public void DecrementEnergy( int decrement ){
		currentEnergy = Mathf.Clamp( currentEnergy-decrement, 0, maxEnergy );
		
		//save
		SaveEnergy();
	}
	
	public void SaveLanguage(){
		SaveManager.Instance.RelentlessSave( new int[]{ languageIndex}, SaveManager.identifier+"_languageIndex");
	}
	
	/// <summary>
	/// Single values are wrapped in one-element arrays, which Load reads back at index 0.
	/// </summary>
	public void Save(){
		SaveManager.Instance.RelentlessSave( new int[]{ dinheiro}, SaveManager.identifier+"_money" );
		
		SaveManager.Instance.RelentlessSave( new int[]{ pongoCurrentSkin}, SaveManager.identifier+"_pongoSkinCode");
		
		
		SaveManager.Instance.RelentlessSave( boughtSkins, SaveManager.identifier+"_boughtSkins");
		SaveManager.Instance.RelentlessSave( unlockedLevels, SaveManager.identifier+"_unlockedLevels");
				
		SaveManager.Instance.RelentlessSave( items, SaveManager.identifier+"_powerUps");		
		SaveManager.Instance.RelentlessSave( completedChapters, SaveManager.identifier+"_completedChapters");		
		SaveManager.Instance.RelentlessSave( new bool[]{ hasBoughtRealMoneyItem}, SaveManager.identifier+"_hasBoughtRealMoneyItem");		
		
		SaveLanguage();
		
		// DateTime values are stored as ToBinary longs and rebuilt with FromBinary in Load.
		long[] binaryArray=new long[timeBoughtItems.Length];
		for( int i=0;i<timeBoughtItems.Length;i++){
			binaryArray[i]=timeBoughtItems[i].ToBinary();
		}
		
		SaveManager.Instance.RelentlessSave( binaryArray, SaveManager.identifier+"_powerUpsTime");		
		
		// One key per chapter index, matching the keys that Load and Delete walk.
		for( int i=0; i<levelScores.Count; i++ )
			SaveManager.Instance.RelentlessSave( levelScores[i], SaveManager.identifier+"_levelScores_"+i);
		
		SaveManager.Instance.RelentlessSave( everBoughtItems, SaveManager.identifier+"_everBought");
		SaveManager.Instance.RelentlessSave( ownedItems, SaveManager.identifier+"_ownedItems");
		
		SaveManager.Instance.RelentlessSave( pongoTrappedEvents, SaveManager.identifier+"_pongoTrappedEvents");
		SaveManager.Instance.RelentlessSave( pongoReleasedEvents, SaveManager.identifier+"_pongoReleasedEvents");
		
		SaveManager.Instance.RelentlessSave( pongo2TrappedEvents, SaveManager.identifier+"_pongo2TrappedEvents");
		SaveManager.Instance.RelentlessSave( pongo2ReleasedEvents, SaveManager.identifier+"_pongo2ReleasedEvents");
		
		SaveManager.Instance.RelentlessSave( new bool[]{randomPongo}, SaveManager.identifier+"_randomSkin");
		
		SaveManager.Instance.RelentlessSave( new bool[]{everGotMoney}, SaveManager.identifier+"_everGotMoney");
		SaveManager.Instance.RelentlessSave( new long[]{timelastGotFreeMoney.ToBinary() }, SaveManager.identifier+"_timelastGotFreeMoney");
		
		SaveEnergy();
	}
	
	/// <summary>
	/// Expects a previous Save to exist: money, skin, unlocked levels, level scores and bought
	/// skins are read without an existence check, while the other keys are read only when present
	/// and otherwise keep their earlier values.
	/// </summary>
	public void Load(){
		energyInitialized = true;
		
		dinheiro=ES2.Load<int>( SaveManager.identifier+"_money");
		
		pongoCurrentSkin = ES2.Load<int>( SaveManager.identifier+"_pongoSkinCode");
		
		// Must come before the copies below, which write into the arrays it allocates; saved
		// entries beyond the current chapter or level count are skipped and logged.
		InitializeUnlockedLevels( LevelManager.Instance.chapters.Length );
		
		
		int[] numbers = ES2.LoadArray<int>( SaveManager.identifier+"_unlockedLevels");
		for( int i=0; i<numbers.Length; i++){
			if( unlockedLevels.Length > i )
				unlockedLevels[i] = numbers[i];
			else
				Debug.Log("Erro: há menos capítulos do que antes");						
		}
		
		//Real Money Item
		if( ES2.Exists( SaveManager.identifier+"_hasBoughtRealMoneyItem" ) )
			hasBoughtRealMoneyItem = ES2.LoadArray<bool>( SaveManager.identifier+"_hasBoughtRealMoneyItem")[0];
		
		
		for( int j=0; j< levelScores.Count; j++ ){
			numbers = ES2.LoadArray<int>( SaveManager.identifier+"_levelScores_"+j);
			for( int i=0; i<numbers.Length; i++){
				if( levelScores[j].Length > i )
					levelScores[j][i] = numbers[i];
				else
					Debug.Log("Erro: há menos capítulos do que antes");						
			}
		}
		
		if( ES2.Exists("lastEnergyUpdateTime" ) ){
			
			lastEnergyUpdateTime = ES2.Load<DateTime>( "lastEnergyUpdateTime");
			
			currentEnergy = ES2.Load<int>( "currentEnergy");
			
			if( ES2.Exists( "maxEnergy" ) )
				maxEnergy = ES2.Load<int>( "maxEnergy");
			
			if( ES2.Exists( "maxEnergyTotalIncrement" ) )
				maxEnergyTotalIncrement = ES2.Load<int>( "maxEnergyTotalIncrement");
		}
		
		//if item exists after this point
		if( ES2.Exists( SaveManager.identifier+"_powerUps" ))
			items = ES2.LoadArray<bool>( SaveManager.identifier+"_powerUps" );
		
		if( ES2.Exists( SaveManager.identifier+"_powerUpsTime" )){
			long[] binaryArray = ES2.LoadArray<long>( SaveManager.identifier+"_powerUpsTime" );
			timeBoughtItems = new DateTime[binaryArray.Length];
			for(int i=0;i<binaryArray.Length;i++){
				timeBoughtItems[i]=DateTime.FromBinary( binaryArray[i]);
			}
		}
		if( ES2.Exists( SaveManager.identifier+"_everBought" ))
			everBoughtItems = ES2.LoadArray<bool>( SaveManager.identifier+"_everBought" );
		if( ES2.Exists( SaveManager.identifier+"_ownedItems" ))
			ownedItems = ES2.LoadArray<int>( SaveManager.identifier+"_ownedItems" );
		// Saves from before the item library grew hold shorter arrays; new items start unbought.
		Array.Resize( ref items, ItemData.Instance.ItemLibrary.Length );
		// Array.Resize pads with default values and drops entries past the new length; e.g. a
		// saved length of 5 with a library of 7 adds two empty slots.
		Array.Resize( ref timeBoughtItems, ItemData.Instance.ItemLibrary.Length );
		Array.Resize( ref everBoughtItems, ItemData.Instance.ItemLibrary.Length );
		Array.Resize( ref ownedItems, ItemData.Instance.ItemLibrary.Length );
		
		// Saved skin flags overwrite Awake's nine defaults only as far as both lengths allow.
		bool[] skinBools = ES2.LoadArray<bool>( SaveManager.identifier+"_boughtSkins");
		for( int i=0; i<skinBools.Length; i++){
			if( boughtSkins.Length > i )
				boughtSkins[i] = skinBools[i];
			else
				Debug.Log("Erro: há menos capítulos do que antes");						
		}
		
		if( ES2.Exists( SaveManager.identifier+"_completedChapters" ))
		{
			// completedChapters keeps its Start size, and saved flags fill it from index 0.
			skinBools = ES2.LoadArray<bool>( SaveManager.identifier+"_completedChapters");
			for( int i=0; i<skinBools.Length; i++){
				if( completedChapters.Length > i )
					completedChapters[i] = skinBools[i];
				else
					Debug.Log("Erro: há menos capítulos do que antes");						
			}
		}
		
		if( ES2.Exists(  SaveManager.identifier+"_pongoTrappedEvents" ) ){
			numbers = ES2.LoadArray<int>( SaveManager.identifier+"_pongoTrappedEvents");
			// Each event array is reallocated to the current chapter count before the copy, so
			// chapters added since the save start at 0.
			pongoTrappedEvents = new int[ LevelManager.Instance.chapters.Length ];
			for( int i=0; i<numbers.Length; i++){
				if( pongoTrappedEvents.Length > i )
					pongoTrappedEvents[i] = numbers[i];
				else
					Debug.Log("Erro: há menos capítulos do que antes");						
			}
		}
		if( ES2.Exists(  SaveManager.identifier+"_pongoReleasedEvents" ) ){
			numbers = ES2.LoadArray<int>( SaveManager.identifier+"_pongoReleasedEvents");
			pongoReleasedEvents = new int[ LevelManager.Instance.chapters.Length ];
			for( int i=0; i<numbers.Length; i++){
				if( pongoReleasedEvents.Length > i )
					pongoReleasedEvents[i] = numbers[i];
				else
					Debug.Log("Erro: há menos capítulos do que antes");						
			}
		}
		if( ES2.Exists(  SaveManager.identifier+"_pongo2TrappedEvents" ) ){
			numbers = ES2.LoadArray<int>( SaveManager.identifier+"_pongo2TrappedEvents");
			pongo2TrappedEvents = new int[ LevelManager.Instance.chapters.Length ];
			for( int i=0; i<numbers.Length; i++){
				if( pongo2TrappedEvents.Length > i )
					pongo2TrappedEvents[i] = numbers[i];
				else
					Debug.Log("Erro: há menos capítulos do que antes");						
			}
		}
		if( ES2.Exists(  SaveManager.identifier+"_pongo2ReleasedEvents" ) ){
			numbers = ES2.LoadArray<int>( SaveManager.identifier+"_pongo2ReleasedEvents");
			pongo2ReleasedEvents = new int[ LevelManager.Instance.chapters.Length ];
			for( int i=0; i<numbers.Length; i++){
				if( pongo2ReleasedEvents.Length > i )
					pongo2ReleasedEvents[i] = numbers[i];
				else
					Debug.Log("Erro: há menos capítulos do que antes");						
			}
		}
		
		// Single-element arrays written by Save; index 0 holds the value.
		if( ES2.Exists( SaveManager.identifier+"_randomSkin" ))
			randomPongo = ES2.LoadArray<bool>( SaveManager.identifier+"_randomSkin")[0];
				
		if( ES2.Exists( SaveManager.identifier+"_everGotMoney" ))
			everGotMoney = ES2.LoadArray<bool>( SaveManager.identifier+"_everGotMoney")[0];
		
		if( ES2.Exists( SaveManager.identifier+"_timelastGotFreeMoney" ))
			timelastGotFreeMoney = DateTime.FromBinary( ES2.LoadArray<long>( SaveManager.identifier+"_timelastGotFreeMoney")[0] );
					
	}
	
	/// <summary>
	/// Removes the stored keys that Save and SaveEnergy write; in-memory fields keep their values,
	/// and the score keys are found from levelScores.Count.
	/// </summary>
	public void Delete(){
		ES2.Delete( SaveManager.identifier+"_money" );
		ES2.Delete( SaveManager.identifier+"_pongoSkinCode" );
		ES2.Delete( SaveManager.identifier+"_boughtSkins" );
		ES2.Delete( SaveManager.identifier+"_unlockedLevels" );
		for( int i=0; i< levelScores.Count; i++ ){
			ES2.Delete( SaveManager.identifier+"_levelScores_"+i );
		}
		ES2.Delete( SaveManager.identifier+"_powerUps" );
		ES2.Delete( SaveManager.identifier+"_powerUpsTime" );		
		ES2.Delete( SaveManager.identifier+"_everBought" );
		ES2.Delete( SaveManager.identifier+"_ownedItems" );
		ES2.Delete( SaveManager.identifier+"_randomSkin" );
		
		ES2.Delete( SaveManager.identifier+"_everGotMoney" );
		ES2.Delete( SaveManager.identifier+"_timelastGotFreeMoney" );
		
		ES2.Delete( SaveManager.identifier+"_languageIndex" );
		
		ES2.Delete( SaveManager.identifier+"_pongoTrappedEvents" );
		ES2.Delete( SaveManager.identifier+"_pongoReleasedEvents" );
		ES2.Delete( SaveManager.identifier+"_pongo2TrappedEvents" );
		ES2.Delete( SaveManager.identifier+"_pongo2ReleasedEvents" );
		ES2.Delete( SaveManager.identifier+"_completedChapters" );
		
		ES2.Delete( SaveManager.identifier+"_hasBoughtRealMoneyItem" );
		
		ES2.Delete( "lastEnergyUpdateTime" );
		ES2.Delete(  "currentEnergy");
		ES2.Delete(  "maxEnergy");
		// Reports whether the maxEnergy key is still present after the delete.
		if( ES2.Exists( "maxEnergy") ){
			print("delete maxEnergy failed");
		}else{
			print("delete maxEnergy SUCCEDED");
		}
		ES2.Delete( "maxEnergyTotalIncrement" );	//Helps with the progression of the max possible energy
	}
	
	
	/// <summary>
	/// Runs every physics step, so regeneration and item expiry follow the fixed timestep.
	/// </summary>
	void FixedUpdate(){
		UpdateEnergy();
		UpdateItems();
	}
	
	public void NotEnoughEnergy(){
		ScreenManager.Instance.energyPopupScreen.Show();
	}
	
	public void NotEnoughGold(){
		ScreenManager.Instance.goldPopupScreen.Show();
	}
	
	//Return true if there is any skin locked yet
	public bool AreThereSkinsLeftToBuy(){
		for( int i=0; i<boughtSkins.Length; i++ ){
			if( !boughtSkins[i] )
				return( true );
		}
		return( false );
	}
	
	public int totalBoughtSkins(){
		int j = 0;
		for( int i=0; i<boughtSkins.Length; i++ ){
			if( boughtSkins[i] )
				j++;
		}
		return( j );
	}
	//return the index of a skin which is ready to be bought
	public int BuyRandomSkin(){
		// Call only when AreThereSkinsLeftToBuy is true; with no unbought skins the list is empty
		// and indexing it throws.
		List<int> skinsToBuy = new List<int>();
		for( int j=0; j<boughtSkins.Length; j++ ){
			if( !boughtSkins[j] )
				skinsToBuy.Add( j );
		}
		
		// Integer Random.Range excludes the upper bound, so each unbought index is equally likely.
		int i = skinsToBuy[  UnityEngine.Random.Range(0,skinsToBuy.Count) ];
		boughtSkins[i] = true;
		
		SaveManager.Instance.Save();
		
		return( i );
	}
	
	public void SpendItem(int index ){
		// Floors the count at 0: 1 becomes 0 and clears the items flag, and 0 stays 0.
		ownedItems[index] = (int)Mathf.Clamp( ownedItems[index]-1, 0, Mathf.Infinity );
		if( ownedItems[index] == 0 )
			items[index] = false;
	}
	
	public void BuySomethingWithRealMoney(){
		// Saves the flag, then asks MonetizationManager to remove the banner.
		hasBoughtRealMoneyItem = true;
		Save();
		MonetizationManager.Instance.DestroyBanner();
	}
	
	public void ClearEasyLevelsFromAChapter( int chapterID ){
		print("Completed all EASY levels from Chapter "+chapterID+"!");
		try{
			// Failures from Firebase are printed, not rethrown, here and in the two methods below.
			FirebaseAnalytics.LogEvent("Clear all easy levels", "chapter", chapterID);
		}catch{
			print("Firebase problems");
		}
	}
	
	public void ClearAllLevelsFromAChapter( int chapterID ){
		// chapterID must be a valid chapter index. The first clear takes the trapped counter from
		// 0 to 1, so GetPoupEvent shows the normal rescue popup once.
		completedChapters[ chapterID ] = true;
		
		print("COMPLETED 100% Chapter "+chapterID);
		try{
			FirebaseAnalytics.LogEvent("Clear challenge levels", "chapter", chapterID);
		}catch{
			print("Firebase problems");
		}
		
		
		pongoTrappedEvents[ chapterID ]++;
	}
	
	public void GetAllStarsFromAChapter( int chapterID ){
		print("Got ALL stars from Chapter "+chapterID+"!");
		try{
			FirebaseAnalytics.LogEvent("All stars", "chapter", chapterID);
		}catch{
			print("Firebase problems");
		}
		pongo2TrappedEvents[ chapterID ]++;
	}
	
	/// <summary>
	/// Scans chapters in order, checking the trapped counter before the released one. The first
	/// counter equal to 1 is advanced to 2 so its popup fires only once, and null means nothing is
	/// pending. A released event passes i + 1, so chapter index 0 is sent as 1.
	/// </summary>
	public PopupEvent GetPoupEvent(){
		//priority to completed chapters
		for( int i=0; i<pongoTrappedEvents.Length; i++ ){
			if( pongoTrappedEvents[i] == 1 ){
				pongoTrappedEvents[i]++;
				return( new PopupEvent( PopupEvent.PongoRescueMethodType.normal ) );
			}
			if( pongoReleasedEvents[i] == 1 ){
				pongoReleasedEvents[i]++;
				return( new PopupEvent( i+1 ) );
			}
		}
		return( null );
	}
	
	/// <summary>
	/// These money and energy setters write the field directly without saving, except AllMoney,
	/// which goes through AlterMoney and so is capped at 99999 and saved.
	/// </summary>
	public void NoMoney(){
		dinheiro=0;
	}
	public void AllMoney(){
		AlterMoney( 999999 );
	}
	
	public void NoEnergy(){
		currentEnergy=0;
	}
	public void AllEnergy(){
		currentEnergy=maxEnergy;
	}
	
	public void UnlockAllChapters(){
		// unlockedLevels must be no longer than LevelManager's chapter list, as each index reads
		// that chapter's level count.
		for( int i=0; i<unlockedLevels.Length; i++ )
			unlockedLevels[i] = LevelManager.Instance.chapters[i].levels.Length;
	}
	
	public void UnlockJustEnoughLevelsToBeAbleToUnlockAChapter(){
		// Gives the chapter 9 unlocked levels and a score of 3 on its first eight; the chapter
		// needs at least eight levels.
		unlockedLevels[ _chapterToUnlock ] = 9;
		for( int i=0; i<8; i++ )
			levelScores[ _chapterToUnlock ][i] = 3;
	}
	
	public void UnlockAlmostAllLevelsFromFirstChapter(){
		// Unlocks every level of the chapter and scores all but the last with 3; e.g. with 10
		// levels, index 9 keeps its old score.
		unlockedLevels[ _chapterToUnlock ] = levelScores[ _chapterToUnlock ].Length;
		for( int i=0; i<levelScores[ _chapterToUnlock ].Length-1; i++ )
			levelScores[ _chapterToUnlock ][i] = 3;
	}
}
