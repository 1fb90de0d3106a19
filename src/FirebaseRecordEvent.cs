/*
 * Logs Firebase Analytics events from a scene singleton whose Instance is set in Awake. Each
 * FirebaseRecord overload starts a coroutine that logs the event with no parameter, a string
 * parameter or an int parameter. The coroutine logs at once and then waits for the end of the
 * frame. Any exception from the SDK is caught and printed instead of being thrown.
 */
using UnityEngine;
using System.Collections;
using Firebase.Analytics;

public class FirebaseRecordEvent : MonoBehaviour
{
	public static FirebaseRecordEvent Instance;
	
	void Awake(){
		Instance = this;
	}
	
	public void FirebaseRecord( string name ){
		StartCoroutine( firebaseEvent( name ) );
	}
	
	IEnumerator firebaseEvent( string name ){
		// A failed log only prints to the console, so the caller never sees the error.
		try{
			FirebaseAnalytics.LogEvent( name );
		}catch{
			print("Firebase problems");
		}
		yield return new WaitForEndOfFrame();
	}
	
	public void FirebaseRecord( string name, string parameterName, string parameterValue ){
		StartCoroutine( firebaseEvent( name, parameterName, parameterValue ) );
	}
	
	IEnumerator firebaseEvent( string name, string parameterName, string parameterValue ){
		try{
			FirebaseAnalytics.LogEvent( name, parameterName, parameterValue  );
		}catch{
			print("Firebase problems");
		}
		yield return new WaitForEndOfFrame();
	}
	
	public void FirebaseRecord( string name, string parameterName, int parameterValue ){
		StartCoroutine( firebaseEvent( name, parameterName, parameterValue ) );
	}
	
	IEnumerator firebaseEvent( string name, string parameterName, int parameterValue ){
		try{
			FirebaseAnalytics.LogEvent( name, parameterName, parameterValue  );
		}catch{
			print("Firebase problems");
		}
		yield return new WaitForEndOfFrame();
	}
}
