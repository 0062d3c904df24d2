/*
 * Each time the object is enabled, waits Delay seconds and then sends the named message to the
 * target object.
 */
using UnityEngine;

[System.Serializable]
public class HelperSlider : MonoBehaviour {
	public GameObject GameObjectWithScript;
	public string MethodToInvoke;
	public float Delay;
	
	public virtual void OnEnable(){
		Invoke("RunMethod",Delay);
	}
	
	public virtual void RunMethod(){
		GameObjectWithScript.SendMessage(MethodToInvoke);	
	}
}
