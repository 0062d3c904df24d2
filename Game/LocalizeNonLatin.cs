/*
 * Shows a localized texture on this object only when the language is Russian; otherwise it
 * deactivates the object at Awake.
 */
using UnityEngine;

[System.Serializable]
public class LocalizeNonLatin : MonoBehaviour 
{
	public Texture LocalzedTexture;
	
	public virtual void Awake()
	{
		if(Language.CurrentLanguage()==LanguageCode.RU)
		{
			renderer.enabled = true;
			print("Russian");
			renderer.material.mainTexture = LocalzedTexture;
		}
		else
		{
			gameObject.SetActive(false);
		}

	}
}
