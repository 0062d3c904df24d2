/*
 * Shows one number from the shared activity configuration in a SpriteText. Start uses ActivityType
 * to pick the LaserActivity or BallActivity entry of XML_ActivityConfig.Data, then reads the
 * member named like ActivityField. It writes the value once, so later changes to Data are not
 * shown. It relies on XML_ActivityConfig.Awake having filled Data before this Start runs.
 */
using UnityEngine;

[System.Serializable]
public class XML_DynamicText : MonoBehaviour {
	
	public SpriteText TextObject;
	/// <summary>
	/// Stays 0 when no branch below matches, and the label then shows "0".
	/// </summary>
	int Amount;
	public Activity ActivityType		= Activity.Laser; 
	public Field ActivityField			= Field.CoinCost;
	
	/// <summary>
	/// Each Field value maps to the GameConfigData member of the same name; for example, Ball with
	/// CrystalReward reads BallActivity.CrystalReward, and a stored value of 5 becomes the text
	/// "5".
	/// </summary>
	public virtual void  Start (){
		if( ActivityType == Activity.Laser ){
			if( ActivityField == Field.CoinCost ){
				Amount = XML_ActivityConfig.Data.LaserActivity.CoinCost;
			}
			if( ActivityField == Field.CoinReward ){
				Amount = XML_ActivityConfig.Data.LaserActivity.CoinReward;
			}
			if( ActivityField == Field.CrystalCost ){
				Amount = XML_ActivityConfig.Data.LaserActivity.CrystalCost;
			}
			if( ActivityField == Field.CrystalReward ){
				Amount = XML_ActivityConfig.Data.LaserActivity.CrystalReward;
			}
			if( ActivityField == Field.ExperienceRequirement ){
				Amount = XML_ActivityConfig.Data.LaserActivity.ExperienceRequirement;
			}
			if( ActivityField == Field.ExperienceReward ){
				Amount = XML_ActivityConfig.Data.LaserActivity.ExperienceReward;
			}
			if( ActivityField == Field.HealthRequirement ){
				Amount = XML_ActivityConfig.Data.LaserActivity.HealthRequirement;
			}
			if( ActivityField == Field.HealthReward ){
				Amount = XML_ActivityConfig.Data.LaserActivity.HealthReward;
			}
			if( ActivityField == Field.EnergyRequirement ){
				Amount = XML_ActivityConfig.Data.LaserActivity.EnergyRequirement;
			}
			if( ActivityField == Field.EnergyReward ){
				Amount = XML_ActivityConfig.Data.LaserActivity.EnergyReward;
			}
		}
		else if ( ActivityType == Activity.Ball ){
			if( ActivityField == Field.CoinCost ){
				Amount = XML_ActivityConfig.Data.BallActivity.CoinCost;
			}
			if( ActivityField == Field.CoinReward ){
				Amount = XML_ActivityConfig.Data.BallActivity.CoinReward;
			}
			if( ActivityField == Field.CrystalCost ){
				Amount = XML_ActivityConfig.Data.BallActivity.CrystalCost;
			}
			if( ActivityField == Field.CrystalReward ){
				Amount = XML_ActivityConfig.Data.BallActivity.CrystalReward;
			}
			if( ActivityField == Field.ExperienceRequirement ){
				Amount = XML_ActivityConfig.Data.BallActivity.ExperienceRequirement;
			}
			if( ActivityField == Field.ExperienceReward ){
				Amount = XML_ActivityConfig.Data.BallActivity.ExperienceReward;
			}
			if( ActivityField == Field.HealthRequirement ){
				Amount = XML_ActivityConfig.Data.BallActivity.HealthRequirement;
			}
			if( ActivityField == Field.HealthReward ){
				Amount = XML_ActivityConfig.Data.BallActivity.HealthReward;
			}
			if( ActivityField == Field.EnergyRequirement ){
				Amount = XML_ActivityConfig.Data.BallActivity.EnergyRequirement;
			}
			if( ActivityField == Field.EnergyReward ){
				Amount = XML_ActivityConfig.Data.BallActivity.EnergyReward;
			}
		
		}
		
		// Concatenating with an empty string turns the int into its decimal text, with a leading
		// minus sign for negative values.
		TextObject.Text = "" + Amount;
	}
}
