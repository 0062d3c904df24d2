/*
 * Labels a profile slot with its saved player name. When selected, it asks the RunTime_Scripts
 * object to start a new profile or continue an existing one.
 */
using UnityEngine;

[System.Serializable]
public class HelperProfile : MonoBehaviour {
	public SpriteText ProfileName;
	public int ProfileNumber;
		
	GameObject RunTimeScripts;
	public virtual void Start(){
			RunTimeScripts= GameObject.Find("RunTime_Scripts");	
	}
	
	public virtual void OnEnable(){
		ProfileName.Text =PlayerPrefs.GetString("PlayerName_"+ProfileNumber);
	}
	
	public virtual void ProfileSelected(){
		// A missing continue flag reads as 0, so an unused slot starts a new profile.
		if(PlayerPrefs.GetInt("PlayerContinue_"+ProfileNumber)==0){
		RunTimeScripts.SendMessage("NewProfile",ProfileNumber);
		}
		else
		{
		RunTimeScripts.SendMessage("ContinueProfile",ProfileNumber);	
		}
	}
}
