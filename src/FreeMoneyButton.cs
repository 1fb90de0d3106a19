/*
 * Gives the player 200 coins at most once every three hours, and the very first claim is allowed
 * at any time. Click compares the seconds since PlayerData.timelastGotFreeMoney against the
 * interval. FixedUpdate refreshes a countdown label and makes the claim available again once the
 * interval has passed. SetCanGet keeps canGet and the moneyFruit object in step, and all timing
 * state lives on PlayerData, which GetMoney saves.
 */
using System;
using UnityEngine;

public class FreeMoneyButton : MonoBehaviour {
	
	public UILabel timeLabel;
	public bool canGet;
	public GameObject moneyFruit;
	
	int		amountOfMoney = 200;
	/// <summary>
	/// In seconds: 60 × 60 × 3 = 10800, compared against differences of Util.convertDateTimeToInt
	/// values.
	/// </summary>
	int		timeInterval = (((60 * 60) *3) ); //three hours
	
	//Button function
	public	void Click(){
		// The first claim skips the timer entirely.
		if( !PlayerData.Instance.everGotMoney ){
			print("Player never got money before");
			GetMoney();
		}else{
			
			int closeTime = Util.convertDateTimeToInt( System.DateTime.Now );
			int startTime = Util.convertDateTimeToInt( PlayerData.Instance.timelastGotFreeMoney );
			int timePassed = closeTime - startTime;
			
			// Strictly greater, so a claim at exactly 10800 seconds is still refused.
			if( timePassed > timeInterval ){
				print("Enough time has passed");
				GetMoney();
			}else{
				print("Not enough time has passed. "+timePassed);
			}
		}
	}
	
	void GetMoney(){
		print("Get Money!");
		// AlterMoney clamps the balance to 99999 and saves through SaveManager; the timestamp and
		// flag set next are written by PlayerData.Save.
		PlayerData.Instance.AlterMoney( amountOfMoney );
		PlayerData.Instance.timelastGotFreeMoney = System.DateTime.Now;
		
		PlayerData.Instance.everGotMoney = true;
		
		PlayerData.Instance.Save();
		
		SetCanGet(false);
	}
	
	void Enable(){
		//enable if everyting is set
		if( PlayerData.Instance.everGotMoney ){
			print( "" );
			
			int closeTime = Util.convertDateTimeToInt( System.DateTime.Now );
			int startTime = Util.convertDateTimeToInt( PlayerData.Instance.timelastGotFreeMoney );
			int timePassed = closeTime - startTime;
			
			SetCanGet( timePassed > timeInterval );
		}
	}
	
	void UpdateTime(){
		
		// The label is blank when there is nothing to count down: before any claim, or while a
		// claim is ready.
		if( !PlayerData.Instance.everGotMoney || canGet ){
			timeLabel.text = string.Empty;
		}else{
			
			// Hours, minutes and seconds are shown, so a remaining 2h05m03s shows as "2:05:03".
			TimeSpan timePassed = PlayerData.Instance.timelastGotFreeMoney.Add( new TimeSpan(0,0,timeInterval) ).Subtract( System.DateTime.Now );
			string minutes = string.Empty+timePassed.Minutes;
			
			if( timePassed.Minutes < 10 )
				minutes = "0"+minutes;
			
			string seconds = string.Empty+timePassed.Seconds;
			if( timePassed.Seconds < 10 )
				seconds = "0"+seconds;
			
			
			timeLabel.text = timePassed.Hours +":"+ minutes +":"+ seconds;
			
			//enable get the free Money button
			int closeTime = Util.convertDateTimeToInt( System.DateTime.Now );
			int startTime = Util.convertDateTimeToInt( PlayerData.Instance.timelastGotFreeMoney );
			int timePassed_ = closeTime - startTime;
			
			// Once more than 10800 seconds have passed, the claim becomes available and the next
			// step blanks the label.
			SetCanGet( timePassed_ > timeInterval );
			
		}
	}
	
	void FixedUpdate(){
		UpdateTime();
	}
	
	void SetCanGet( bool state ){
		canGet = state;
		// The fruit shows while a claim is ready, and also before the player has ever claimed.
		moneyFruit.SetActive( canGet || !PlayerData.Instance.everGotMoney );
	}
}
