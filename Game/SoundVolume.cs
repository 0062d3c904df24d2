/*
 * Sets AudioComp's volume from the saved music or sound-effect volume, chosen by Mode, each time
 * the object is enabled; either key that is missing is first saved as 1, full volume.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolume : MonoBehaviour 
{


	public AudioSource AudioComp;
	public AudioType Mode = AudioType.Music;
 

	public void OnEnable()
	{
		SetSoundVolume();
	}
 

	public void SetSoundVolume()
	{

		if ( !PlayerPrefs.HasKey("MusicVolume") ) PlayerPrefs.SetFloat("MusicVolume", 1f);
		if ( !PlayerPrefs.HasKey("SoundVolume") ) PlayerPrefs.SetFloat("SoundVolume", 1f);
		
		// Modes other than Music and SFX leave the volume unchanged.
		switch( Mode )
		{
			case AudioType.Music :
				AudioComp.volume = PlayerPrefs.GetFloat( "MusicVolume" );
				break;
				
			case AudioType.SFX :
				AudioComp.volume = PlayerPrefs.GetFloat( "SoundVolume" );
				break;
		}

	}

}
