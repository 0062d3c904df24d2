/*
 * Makes the eyes blink by swapping the main texture on material slot EyeMaterial between
 * eyeTexture[0] (state 0) and eyeTexture[1] (state 1). Each texture swap sets a new deadline for
 * the next one.
 */
using UnityEngine;

[System.Serializable]
public class MaterialSwap : MonoBehaviour {
	public Renderer RenderObj;
	public int EyeMaterial;
	public Texture[] eyeTexture;
	
	private float blinkTimer;
	private float blinkIntervalRate;
	private int blinkState;
	
	public virtual void Start () {
		blinkIntervalRate = 0.5f;
		blinkTimer = Time.time + blinkIntervalRate;
	}
	
	public virtual void Update () {
		Blink();
	}
	
	public virtual void Blink () {
		if(Time.time > blinkTimer) {
			if(blinkState > 0)
				blinkState = 0;
			else
				blinkState = 1;
			
			RenderObj.materials[EyeMaterial].SetTexture("_MainTex", eyeTexture[blinkState]);
			
			// The closed state lasts 0.15 seconds, and the open state lasts a random 0.5 to 2.5
			// seconds.
			if(blinkState == 1)
				blinkIntervalRate = 0.15f;
			else
				blinkIntervalRate = Random.Range(0.5f,2.5f);
			
			blinkTimer = Time.time + blinkIntervalRate;
		}
	}
}
