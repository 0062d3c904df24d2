/*
 * Shows one level button on a level-select panel, using saved progress. On each enable it reads
 * the level's star total from PlayerPrefs under a key built from the world and level numbers. It
 * unlocks the button and shows the earned stars only when that total is positive. A click sends
 * the level number upward to whichever parent handles SelectLevel.
 */
using UnityEngine;

[System.Serializable]
public class HelperLevel : MonoBehaviour {
	public int LevelNumber;
	public int WorldNumber = 1;
	public UIButton Button;
	public SpriteText ProfileName;
	public GameObject BackGround;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
		
	public virtual void OnEnable(){
		UpdateButton();
	}
	
	public virtual void UpdateButton(){
		ProfileName.Text = ""+LevelNumber;
		print(ProfileName.Text);
		// For world 1, level 3 the key is "Level_1-3". A missing key reads as 0, so an unplayed
		// level stays locked.
		int TotalStars = PlayerPrefs.GetInt("Level_"+WorldNumber+"-"+LevelNumber);
		print("Level_"+WorldNumber+"-"+LevelNumber);
		print(TotalStars);
		if(TotalStars>0){
			Button.controlIsEnabled = true;
			BackGround.active = true;
			int HasStar1 =PlayerPrefs.GetInt("Level_"+WorldNumber+"-"+LevelNumber+" Star1");
			int HasStar2 =PlayerPrefs.GetInt("Level_"+WorldNumber+"-"+LevelNumber+" Star2");
			int HasStar3 =PlayerPrefs.GetInt("Level_"+WorldNumber+"-"+LevelNumber+" Star3");
			
			if(HasStar1>0){ Star1.active = true;}else{ Star1.active = false;}
			if(HasStar2>0){ Star2.active = true;}else{ Star2.active = false;}
			if(HasStar3>0){ Star3.active = true;}else{ Star3.active = false;}
		}
		else
		{
			Button.controlIsEnabled = false;
			Star1.active = false;
			Star2.active = false;
			Star3.active = false;
			BackGround.active = false;
		}
	}
	
	public virtual void LoadLevel(){
		gameObject.SendMessageUpwards("SelectLevel",LevelNumber);
	}
}
