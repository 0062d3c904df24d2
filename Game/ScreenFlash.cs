/*
 * Starts an EZAnimation fade of the object's material with StartColor and EndColor after Delay.
 * The object is destroyed one second after Duration plus Delay.
 */
using UnityEngine;

[System.Serializable]
public class ScreenFlash : MonoBehaviour {
	public Color StartColor;
	public Color EndColor;
	public float Duration = 0.0f;
	public float Delay;
	
	public virtual void Start () {
		FadeMaterial.Do(gameObject.renderer.material, EZAnimation.ANIM_MODE.By, StartColor, EndColor, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), Duration, Delay, null, null);
		Destroy(gameObject, Duration + Delay + 1);
	}
}
