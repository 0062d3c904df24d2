using UnityEngine;

/// <summary>
/// Defines the options to display the timer value.
/// </summary>
[System.Serializable]
public enum DisplayType{
		Seconds,
		Tenths,
		Hundreths,
		MinutesWithSeconds,
		MinutesWithTenths,
		MinutesWithHundreths
	}

/// <summary>
/// Defines the options to measure the timer.
/// </summary>
[System.Serializable]
public enum TimerType{
		CountDown, 
		CountUp
	}

/// <summary>
/// Defines the options how to measure the resolution.
/// </summary>
[System.Serializable]
public enum FOVDeviceType {
		None, IPhone, iPad, Android, AndroidWide
	}

/// <summary>
/// Defines the options for where to get the anchor point for the HUD.
/// </summary>
[System.Serializable]
public enum BoundsType{
		Center,
		CenterRight,
		CenterLeft,
		TopRight,
		TopCenter,
		TopLeft,
		BottomRight,
		BottomCenter,
		BottomLeft
	}

/// <summary>
/// Defines the options for what type of audio source is playing.
/// </summary>
[System.Serializable]
public enum AudioType{
		Music,
		SFX
	}

/// <summary>
/// Defines the different types of textures.
/// </summary>
[System.Serializable]
public enum TextureType{
		_MainTex,
		_BumpMap,
		_LightMap,
		_Cube,
		_ParticleTexture
	}

/// <summary>
/// Defines the different types of Shara's combat.
/// </summary>
[System.Serializable]
public enum CombatModeEnum {
		Melee,
		Ranged,
		Ball
	}

/// <summary>
/// Defines the different types of Enemy's AI modes.
/// </summary>
[System.Serializable]
public enum EnemyMode{
		Pursue,
		Attack,
		Flee,
		Hit,
		Dead
	}

/// <summary>
/// Defines array types.
/// </summary>
[System.Serializable]
public enum ArrayType{
		Float,
		Int32,
		Bool,
		String,
		Vector2,
		Vector3,
		Quaternion,
		Color
	}

[System.Serializable]
public enum StoreItemEnum {
	PowerUp,
	Food,
	Brush,
	Training
}

/// <summary>
/// Each name matches a GameConfigData field; XML_DynamicText maps them one to one, and reordering
/// changes values saved in scenes.
/// </summary>
[System.Serializable]
public enum Field {
	CoinCost,
	CoinReward,
	CrystalCost,
	CrystalReward,
	ExperienceRequirement,
	ExperienceReward,
	HealthRequirement,
	HealthReward,
	EnergyRequirement,
	EnergyReward
}

/// <summary>
/// Must cover exactly the activities held in GameTableData, each read by XML_DynamicText.
/// </summary>
[System.Serializable]
public enum Activity {
	Laser,
	Ball

}

/// <summary>
/// Laser and Ball share names with Activity, but the two enums have different numeric values and
/// cannot be cast between each other.
/// </summary>
[System.Serializable]
public enum GameplayMode {
	Normal,
	Laser,
	Ball,
	Feed,
	Petting,
	Adventure,
	Combat,
	Cleaning,
	Special,
	Dead
}


[System.Serializable]
public enum PlayerType{
	Shara,
	Snubbs,
	Stig,
	Gongo,
	Tiko,
	Zira
}
