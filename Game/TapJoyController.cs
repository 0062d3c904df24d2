/*
 * Keeps a single Tapjoy bridge alive across scene loads. It sets up the Android plugin in Start,
 * asks for the tap-point balance whenever the app pauses or resumes, and passes reported points to
 * a new MessageAward.
 */
using UnityEngine;

[System.Serializable]
public class TapJoyController : MonoBehaviour {

	/// <summary>
	/// Static, so every instance shares it: the first Awake sets it and keeps its object, and any
	/// later copy destroys itself.
	/// </summary>
	[System.NonSerialized]
	public static bool created			= false;

	public virtual void  Awake (){
		if (!created) {
			DontDestroyOnLoad(gameObject);
			created = true;
		}
		else{
			Destroy(gameObject);
		}
	}

 	public virtual void  Start (){
		TapjoyAndroid.init( "YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", true );
		TapjoyAndroid.useScreenDensity( true );
		TapjoyAndroid.setVideoCacheCount( 4 );

	}
	
	/// <summary>
	/// Unity calls this both when the app pauses and when it resumes; the flag is ignored, so the
	/// balance is requested each time.
	/// </summary>
	public virtual void OnApplicationPause ( bool pause  ){
		print ("---App Paused---");
		TapjoyGetTapPoints();
	
	}
	
	
	public virtual void EarnedTapPoints ( int points  ) {
		print ("---GOT TAP POINTS: "+ points + " ---");
		new MessageAward( points , 3, string.Empty, string.Empty );
	}

	public virtual void TapjoyShowOfferWall (){
		print ("---TapJoy Show Offers---");
		TapjoyAndroid.showOffers();
	}

	public virtual void ClosedTapJoy (){
	
	
	}
	
	public virtual void TapjoyGetTapPoints (){
		TapjoyAndroid.getTapPoints();

	
	}
	public virtual void TapjoyAwardTapPoints ( int amount  ){
		TapjoyAndroid.awardTapPoints( amount );
	}

	public virtual void TapjoySpendPoints ( int amount  ){
		TapjoyAndroid.spendTapPoints( amount );
	}
}
