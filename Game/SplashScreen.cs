/*
 * Shows a splash image fading from Solid to Alpha, then loads the title screen. Start begins the
 * fade on Image1, passing FadeTime and DisplayTime, and schedules Screen2 after their sum, e.g. 3
 * + 1 gives 4 seconds; Screen2 then loads TitleScreen. Screen3 fades Image3 the same way and
 * schedules LoadLevel, which does nothing. While the splash shows, Update turns the screen on
 * Android to whichever landscape side the device is held on.
 */
using UnityEngine;

[System.Serializable]
public class SplashScreen : MonoBehaviour 
{

	public GameObject Image1;
	public GameObject Image2;
	public GameObject Image3;
	
	public float DisplayTime;
	public float FadeTime;
	public Color Alpha;
	public Color Solid;
	
	
 	
	
	
	public void Start()
	{
		FadeMaterial.Do(Image1.renderer.material, EZAnimation.ANIM_MODE.FromTo, Solid, Alpha, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), FadeTime, DisplayTime, null, null );
		Invoke("Screen2", DisplayTime + FadeTime);
	}
	
	
	public void Screen2()
	{
		
		Application.LoadLevel("TitleScreen");
	}
	
	
	public void Screen3()
	{
		FadeMaterial.Do(Image3.renderer.material, EZAnimation.ANIM_MODE.FromTo, Solid, Alpha, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), FadeTime, DisplayTime, null, null );
		Invoke("LoadLevel", DisplayTime + FadeTime);
	}
	
	public void LoadLevel()
	{
	}
	
	
	
	public void Update()
	{
 		//Just a holdover from splash cards for multiple orientation modes
		
		//Ugly device orientation/screen orientation toggle bit to quash the conflict between cameras and modes on the RIG
 		if (Application.platform == RuntimePlatform.Android)
    	{
 			// The orientation is set only when it differs, so it isn't reassigned every frame
 			// while the device is held still.
 			if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
				Screen.orientation = ScreenOrientation.LandscapeLeft;

			if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
				Screen.orientation = ScreenOrientation.LandscapeRight;
    	}
	}
 
}
