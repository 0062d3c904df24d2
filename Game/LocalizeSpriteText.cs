/*
 * Sets a SpriteText to the localized string for TextField on every enable and tightens the spacing
 * for long strings. For Russian it blanks its own text and writes into a copy of the RU_SpriteText
 * resource placed beside it, sized and anchored from the original.
 */
using UnityEngine;

[System.Serializable]
public class LocalizeSpriteText : MonoBehaviour 
{
	public string TextField;	
	string NewText;
	SpriteText SpriteTextComp;
	
	TextAsset RU_Text;
	Material RU_Material;
	GameObject RU_SpriteText;
	GameObject RU_Copy;
	
	public virtual void OnEnable(){
	NewText = Language.Get(TextField);
	print(NewText);
	SpriteTextComp = (SpriteText) gameObject.GetComponent(typeof(SpriteText));
	
	if(NewText.Length > 25){
		SpriteTextComp.characterSpacing = 0.8f;	
		}
	if(Language.CurrentLanguage()==LanguageCode.RU)
		{
		RU_SpriteText = (GameObject) Resources.Load("RU_SpriteText", typeof(GameObject));
		SpriteTextComp.Text = "";
		// The copy is spawned on the first enable only and reused when the object is enabled again.
		if(RU_Copy == null){
		RU_Copy =(GameObject) Instantiate(RU_SpriteText, transform.position, transform.rotation);
		}
		GameObject spawnedSprite = RU_Copy;
		spawnedSprite.transform.parent = transform.parent;
		spawnedSprite.transform.localScale = transform.localScale;
		SpriteTextComp = (SpriteText) spawnedSprite.GetComponent(typeof(SpriteText));
		// The copy uses 65% of the original's character size, so an original size of 10 gives 6.5.
		SpriteTextComp.characterSize = ((SpriteText) gameObject.GetComponent(typeof(SpriteText))).characterSize*0.65f;
		SpriteTextComp.Anchor = ((SpriteText) gameObject.GetComponent(typeof(SpriteText))).Anchor;
		if(NewText.Length > 16){
			SpriteTextComp.characterSpacing = 0.7f;	
		}

		spawnedSprite.SetActive(true);
		}
	// After the Russian branch SpriteTextComp refers to the copy, so the text lands there.
	SpriteTextComp.Text = NewText;
	}
}
