/*
 * Floating hit-number popup. On spawn it schedules its own destruction after LifeTime, shrinks
 * from double size to normal scale, fades its text out, and gets a random sideways, mostly upward
 * push from its rigidbody.
 */
using UnityEngine;

[System.Serializable]
public class HitTextController : MonoBehaviour 
{
	public SpriteText SpriteTextObj;
	public float LifeTime =2;
	float Speed = 2;
	
	public virtual void Start ()
	{		
		Destroy(gameObject,LifeTime);	
		
		Color prevColor = SpriteTextObj.color;
		Color color = prevColor;
		// Only the target colour's alpha is zeroed, so the text keeps its hue while it fades.
		color.a = 0;
	  	AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, new Vector3(2, 2, 2), new Vector3(1, 1, 1), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), LifeTime*0.3f, 0, null, null);
		// The fade to transparent starts at half of LifeTime and takes the other half.
		FadeText.Do(SpriteTextObj, EZAnimation.ANIM_MODE.FromTo, prevColor, color, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), LifeTime*0.5f, LifeTime*0.5f, null, null);
		
		rigidbody.AddForce(Random.Range(-10f,10f),80,Random.Range(-10f,10f));
	}
	
	public virtual void SetTextAmount(string damageAmount){
		SpriteTextObj.Text = ""+damageAmount;
	}
}
