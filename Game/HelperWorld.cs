/*
 * Disables a world button on enable when its "World" plus number pref is 0 or missing;
 * UpdateButton never re-enables it.
 */
using UnityEngine;

[System.Serializable]
public class HelperWorld : MonoBehaviour {
	public string WorldNumber;
	UIButton Button;
	
	public virtual void OnEnable(){
		Button = (UIButton) GetComponent(typeof(UIButton));
		UpdateButton();
	}
	
	public virtual void UpdateButton(){
		int Completed = PlayerPrefs.GetInt("World"+WorldNumber);
		if(Completed == 0){
			Button.controlIsEnabled = false;
		}
	}
}
