using UnityEngine;

/// <summary>
/// Takes the profile choice that HelperProfile sends: the chosen profile becomes
/// TitleScreen.profileNumber, and a new one is marked so that it continues next time.
/// </summary>
[System.Serializable]
public class RunTime_Scripts : MonoBehaviour {

	public virtual void NewProfile(int profile){
		PlayerPrefs.SetInt("PlayerContinue_"+profile, 1);
		ContinueProfile(profile);
	}

	public virtual void ContinueProfile(int profile){
		print("---PROFILE "+profile+"---");
		TitleScreen.profileNumber = profile;
	}
}
