/*
 * Fills a SpriteText on enable from one of four sources, checked by flag in the order Name,
 * Colossus, AdventureUI, then plain Pref. The Colossus case writes no text and hides the whole
 * object once its pref equals 1.
 */
using UnityEngine;

[System.Serializable]
public class HelperPref : MonoBehaviour {
	public string Pref;
	public bool Colossus;
	public bool AdventureUI;
	public bool Name;
	SpriteText ProfileText;
	string PrefName;
	
	public virtual void OnEnable(){
		if(Name){
			ProfileText = (SpriteText) GetComponent(typeof(SpriteText));
			ProfileText.Text = ""+PetController.CharacterName;
		}
		else if (Colossus){
			if(PlayerPrefs.GetInt (Pref)==1){
			gameObject.SetActiveRecursively(false);
			}	
		}
		else if (AdventureUI){
			// Pref is a suffix joined to the current character name, so each character keeps a
			// separate value.
			PrefName = PetController.CharacterName+Pref;
			print (PrefName);
			ProfileText = (SpriteText) GetComponent(typeof(SpriteText));
			ProfileText.Text = ""+PlayerPrefs.GetInt (PrefName);
			
		}
		else
		{
			ProfileText = (SpriteText) GetComponent(typeof(SpriteText));
			ProfileText.Text = ""+PlayerPrefs.GetInt (Pref);
		}
	}
}
