/*
 * Puts the portrait of the saved character on a shared material's main texture, read again on
 * every enable.
 */
using UnityEngine;

[System.Serializable]
public class HelperPlayerIcon : MonoBehaviour {
	public Material IconMaterial;
	public Texture2D[] IconTexture;
	
	public virtual void OnEnable(){
		UpdateButton();
	}
	
	public virtual void UpdateButton(){
		int setcharacter=	PlayerPrefs.GetInt("Character");
		IconMaterial.SetTexture("_MainTex", IconTexture[setcharacter]);
	}
}
